/*
 * Keeps the object this is on alive across scene loads, from Start.
 */
using UnityEngine;

public class DontDestroyHelper : MonoBehaviour 
{
	void Start()
	{
		DontDestroyOnLoad(this);
	}
}
