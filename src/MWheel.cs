/*
 * Simulates one wheel of a rigidbody car. Each CarUpdate casts a ray down from the wheel and, on a
 * hit, builds suspension, damping and forward and sideways friction in the wheel's local axes. It
 * applies their sum as one impulse at the contact point on the root rigidbody, then moves and
 * spins the Graphics child. Start must run first, because it caches the rigidbody, the graphic and
 * the circumference.
 */
using UnityEngine;

[System.Serializable]
public class MWheel : MonoBehaviour {
	
	public float mass;
	public float wheelRadius;
	public float suspensionRange;
	public float suspensionForce;
	public float suspensionDamp;
	public float compressionFrictionFactor;
	
	public float sidewaysFriction;
	public float sidewaysDamp;
	public float sidewaysSlipVelocity;
	public float sidewaysSlipForce;
	public float sidewaysSlipFriction;
	public float sidewaysStiffnessFactor;
	
	public float forwardFriction;
	public float forwardSlipVelocity;
	public float forwardSlipForce;
	public float forwardSlipFriction;
	public float forwardStiffnessFactor;
	
	public float slopeReduce;
	public float frictionSmoothing;
	
	/// <summary>
	/// Kept between calls and reset at the start of each CarUpdate, so a miss leaves collider null
	/// for the smoke check and the grounded queries.
	/// </summary>
	private RaycastHit hit;
	private Rigidbody parent;
	private Transform graphic;
	private float wheelCircumference;
	
	public float usedSideFriction;
	private float usedForwardFriction;
	public float sideSlip;
	public float forwardSlip;
	
	public MCar car;
	public bool driven;
	/// <summary>
	/// Rolling speed along the wheel's forward axis; only non-driven wheels change it in this
	/// class.
	/// </summary>
	public float speed;
	
	public bool brake;
	
	public bool skidbrake;
	
	public float positionSmoothing;
	
	public string debugDisplay;
	
	public float sidewaysDifference;
	
	public LayerMask raycastLayers;
	
	
	
	// Use this for initialization
	public void Start () {
		raycastLayers = 12;
		parent = transform.root.rigidbody;
		graphic = transform.FindChild("Graphics");
		
		wheelCircumference = wheelRadius * Mathf.PI * 2;
	}
	
	
	public void CarUpdate(){
		float refY = graphic.transform.position.y;
		
		Vector3 vd = transform.TransformDirection(Vector3.down);
		hit = new RaycastHit();
		
		if ( Physics.Raycast(transform.position, vd, out hit, 
		                   suspensionRange + wheelRadius, Globals._GroundLayer)){
			Vector3 pointVelocity = transform.InverseTransformDirection(
				parent.GetPointVelocity(hit.point));
			
			// The ray length bounds this to 0..1; for example, range 0.5, radius 0.5 and a hit at
			// 0.25 give 0.75.
			float compression = 1-hit.distance/(suspensionRange+wheelRadius);
			//Suspension
			Vector3 suspensionForce = -vd * compression * this.suspensionForce;
			
			//Suspension damping
			Vector3 dampPointVelocity = pointVelocity;
			// Keeps only local vertical velocity, so damping resists compression speed and not
			// travel.
			dampPointVelocity.z = dampPointVelocity.x = 0;
			Vector3 suspensionDampingForce = transform.TransformDirection(dampPointVelocity) * suspensionDamp * -1;
			
			//Forward/backward friction
			float forwardDifference = pointVelocity.z - speed;
			// Uses the slip from the previous call; Lerp clamps t, so a slip of 1 or more gives
			// full slip friction.
			float nConstantForce = Mathf.Lerp(forwardFriction, forwardSlipFriction, forwardSlip*forwardSlip);
			// A factor of 0 ignores compression, and 1 scales friction fully by it.
			float nCompForce = Mathf.Lerp(nConstantForce, nConstantForce*compression, compressionFrictionFactor);
			nCompForce *= hit.collider.material.dynamicFriction; 
			// Eases by fixedDeltaTime/frictionSmoothing of the gap per call, so 0.02/0.1 closes
			// 20%; a value of 0 or less takes the target at once.
			usedForwardFriction = frictionSmoothing <= 0 ? nCompForce : Mathf.Lerp(usedForwardFriction, nCompForce, (Time.fixedDeltaTime / frictionSmoothing) );
			Vector3 forwardFrictionForce = transform.TransformDirection(new Vector3(0, 0, forwardDifference * -1))
				* usedForwardFriction;
			forwardSlip = (Mathf.Lerp(forwardFrictionForce.magnitude/forwardSlipForce, forwardDifference/forwardSlipVelocity, forwardStiffnessFactor));
			
			//Sideways friction
			sidewaysDifference = pointVelocity.x;
			float sConstantForce = Mathf.Lerp(sidewaysFriction, sidewaysSlipFriction, sideSlip*sideSlip);
			float sCompForce = Mathf.Lerp(sConstantForce, sConstantForce*compression, compressionFrictionFactor);
			usedSideFriction = frictionSmoothing <= 0 ? sCompForce : Mathf.Lerp(usedSideFriction, sCompForce, (Time.fixedDeltaTime / frictionSmoothing) );
			Vector3 sidewaysFrictionForce = transform.TransformDirection(new Vector3(sidewaysDifference * -1, 0, 0))
				* usedSideFriction;
			// The velocity term is never positive; readers square this slip or take its absolute
			// value.
			sideSlip = Mathf.Lerp(sidewaysFrictionForce.magnitude/sidewaysSlipForce, Mathf.Abs(sidewaysDifference) * -1/sidewaysSlipVelocity, sidewaysStiffnessFactor);

			//Sideways friction damping
			dampPointVelocity = pointVelocity;
			dampPointVelocity.z = dampPointVelocity.y = 0;
			Vector3 sidewaysDampingForce = transform.TransformDirection(dampPointVelocity) * sidewaysDamp * -1;

			//Slope reduce
			slopeReduce = (1 - Vector3.Angle(Vector3.up, hit.normal)/60);
			
			//End resulting force
			Vector3 resultingForce = ( (suspensionForce + suspensionDampingForce) +
				forwardFrictionForce*slopeReduce + sidewaysFrictionForce + 
				sidewaysDampingForce);
			
			//Apply resulting force
			parent.AddForceAtPosition( resultingForce/10 , hit.point, ForceMode.Impulse);
			if( car.dead ) {
				// Subtracting it again leaves (slopeReduce - 1) of the forward friction, which is
				// zero on level ground.
				parent.AddForceAtPosition( -forwardFrictionForce/10 , hit.point, ForceMode.Impulse);
			}
			
			//Apply reaction force to ground
			if(hit.rigidbody) {
				hit.rigidbody.AddForceAtPosition(resultingForce/60 * -1, hit.point, ForceMode.Impulse);
			}
				
			if(driven){
				car.AddForceOnMotor(forwardDifference*usedForwardFriction * Time.fixedDeltaTime);
			}else{
				// Adding the difference makes speed equal to the contact's forward velocity.
				speed += forwardDifference;
			}
			
			// Puts the wheel centre one radius above the contact point.
			graphic.transform.position = transform.position + vd * (hit.distance - wheelRadius);
		}else{
			graphic.transform.position = transform.position + vd * suspensionRange;
		}
		
		// Keeps 20% of this call's vertical move; moving from 1.0 toward 0.5 ends at 0.9.
		float update = refY + ((graphic.transform.position.y - refY) * 0.2f);
		Vector3 newRefY = graphic.transform.position;
		newRefY.y = update;
		graphic.transform.position = newRefY;
		
		// Turns speed into degrees per step; with radius 1 and speed 2π the wheel makes one turn
		// per second.
		graphic.transform.Rotate(360 * (speed/wheelCircumference) * Time.fixedDeltaTime , 0, 0);
		
		// Side slip is compared by magnitude, and forward slip by its signed value.
		if(hit.collider != null && (Mathf.Abs(sideSlip) > 2.5f || forwardSlip > 1.5f)) {
			car.shootSmoke(hit.point, 1);
		}
		
	}
	
	public bool isGrounded() {
		return hit.collider != null;
	}
	
	public bool isNonInvisGrounded() {
		return hit.collider != null && hit.collider.gameObject.layer != 16;
	}
	
	public RaycastHit getHitInfo() {
		return hit;
	}
}
