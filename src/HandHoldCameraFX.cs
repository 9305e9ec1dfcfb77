/*
 * Makes the camera sway as if hand-held, easing its rotation and local position toward random
 * targets near the pose captured in Start. nextDir and nextPos each make a new target. Each one
 * briefly resets the transform to the original pose, applies a random offset within plus or minus
 * drunkRotation or drunkPosition, reads the result and puts the current pose back. LateUpdate
 * picks a new target whenever the old one is reached. Clearing isEnabled freezes the camera where
 * it is.
 */
using UnityEngine;

public class HandHoldCameraFX : MonoBehaviour 
{
	public Vector3 drunkRotation;
	public Vector3 drunkPosition;

	float xDrunkVel;
	float yDrunkVel;
	float zDrunkVel;
	float wDrunkVel;

	float xPosVel;
	float yPosVel;
	float zPosVel;

	protected Quaternion originalRot;
	protected Quaternion desiredDrunkRot;

	protected Vector3 originalPos;
	protected Vector3 desiredPos;

	public bool isEnabled = true;
	public float angSmooth = 1;
	public float posSmooth = 1;

	void Start()
	{
		// The camera registers itself as Globals.mainCamera.
		Globals.mainCamera = transform;
		originalRot = transform.rotation;
		originalPos = transform.localPosition;

		nextDir();
		nextPos();
	}

	void LateUpdate()
	{
		if(isEnabled)
		{
			Quaternion v = transform.rotation;

			// Each quaternion component is damped on its own toward the target's component, which
			// is why there are four separate velocity fields.
			float x = Mathf.SmoothDampAngle(v.x, desiredDrunkRot.x, ref xDrunkVel, angSmooth);
			float y = Mathf.SmoothDampAngle(v.y, desiredDrunkRot.y, ref yDrunkVel, angSmooth);
			float z = Mathf.SmoothDampAngle(v.z, desiredDrunkRot.z, ref zDrunkVel, angSmooth);
			float w = Mathf.SmoothDampAngle(v.w, desiredDrunkRot.w, ref wDrunkVel, angSmooth);

			transform.rotation = new Quaternion(x, y, z, w);
			
			float angle = Quaternion.Angle(transform.rotation, desiredDrunkRot);

			// A new rotation target is picked once the current one is within 0.1 degrees.
			if(angle < 0.1f)
			{
				nextDir();
			}

			float x2 = Mathf.SmoothDamp(transform.localPosition.x, desiredPos.x, ref xPosVel, posSmooth);
			float y2 = Mathf.SmoothDamp(transform.localPosition.y, desiredPos.y, ref yPosVel, posSmooth);
			float z2 = Mathf.SmoothDamp(transform.localPosition.z, desiredPos.z, ref zPosVel, posSmooth);

			transform.localPosition = new Vector3(x2, y2, z2);

			// A new position target is picked within 0.01 units.
			if(Vector3.Distance(transform.localPosition, desiredPos) < 0.01f)
			{
				nextPos(); 
			}
		}
	}

	void nextDir()
	{
		Quaternion t = transform.rotation;
		transform.rotation = originalRot;
		// Random.value * 2 - 1 spans -1 to 1, so a drunkRotation.x of 2 gives up to plus or minus
		// 2 degrees.
		transform.Rotate
		(
			drunkRotation.x * (Random.value * 2 - 1), 
			drunkRotation.y * (Random.value * 2 - 1), 
			drunkRotation.z * (Random.value * 2 - 1)
		);
		desiredDrunkRot = transform.rotation;
		transform.rotation = t;
	}

	void nextPos()
	{
		Vector3 t = transform.localPosition;
		transform.localPosition = originalPos;
        // Translate moves along the camera's own axes.
        transform.Translate(drunkPosition.x * (Random.value * 2 - 1), drunkPosition.y * (Random.value * 2 - 1), drunkPosition.z * (Random.value * 2 - 1));
		desiredPos = transform.localPosition;
		transform.localPosition = t;
	}

	/// <summary>
	/// Only the base pose changes; the current target stays until it is reached.
	/// </summary>
	public void setOriginalRotation(Quaternion r)
	{
		originalRot = r;
	}

	public void setOriginalPosition(Vector3 p)
	{
		originalPos = p;
	}
}
