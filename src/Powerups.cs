/*
 * A spinning pickup: PickUp moves it far below the level and starts a countdown, and Update puts
 * it back at its start position when the countdown reaches zero.
 */
using UnityEngine;

public class Powerups: MonoBehaviour
{	
	public enum powerupType {
		Nitro, Repair
	}
	public powerupType pupType;
	
	public float respawnTime = 15;
	
	public float rotationSpeed = 1;
	
	/// <summary>
	/// Positive while waiting to respawn, and zero when idle.
	/// </summary>
	protected float respawnCounter;
	
	protected Vector3 originalPosition;
	
	protected Transform _ico;
	protected Transform _sphere;
	
	void Start(){
		
		// A missing child is skipped by Update's null checks.
		_sphere = transform.FindChild("Sphere");
		_ico = transform.FindChild("icon");
		
		respawnCounter = 0;
		
		originalPosition = transform.position;
	}
	
	void Update(){
		if(respawnCounter > 0){
			respawnCounter -= Time.deltaTime;
			if(respawnCounter <= 0){
				ResetPowrup();
			}
		}
		if(_sphere){
			_sphere.Rotate(0, Time.deltaTime * rotationSpeed, 0);
		}
		
		if(_ico){
			// Turns opposite to the sphere.
			_ico.Rotate(0, -Time.deltaTime * rotationSpeed, 0);
		}
	}
	
	public void PickUp(){
		// Moving it away keeps the object active, so Update goes on counting down.
		transform.position = new Vector3(0, -1000, 0);
		respawnCounter = respawnTime;
	}
	
	public void ResetPowrup(){
		transform.position = originalPosition;
	}
}
