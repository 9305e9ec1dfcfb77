/*
 * Registers the child Main Camera in Globals and slowly spins the rig about world up.
 */
using UnityEngine;

public class FrontScreenCamera : MonoBehaviour 
{
	void Start () 
	{
		Globals.mainCamera = transform.FindChild("Main Camera");
	}

    void Update()
    {
        transform.RotateAround(Vector3.up, -Time.deltaTime * 0.5f);
    }
}
