using UnityEngine;

/// <summary>
/// The player's aircraft: measures its altitude, speed and the surface under it every frame.
/// </summary>
public class AircraftController : MonoBehaviour {
	public static AircraftController controller;
	public Transform thisTransform;
	public bool crashed;
	public float altitudeInFts;
	public float speedInKnts;
	public Transform contactSurface;
	public Transform waterContactSurface;
	const int waterLayer=4;
	Vector3 lastPosition;
	void Awake(){
		controller=this;
		lastPosition=thisTransform.position;
	}
	void Update(){
		altitudeInFts=thisTransform.position.y*3.28084f;
		// Metres moved this frame per second, in knots (1 m/s = 1.943844 kn).
		speedInKnts=(thisTransform.position-lastPosition).magnitude/Time.deltaTime*1.943844f;
		lastPosition=thisTransform.position;
		RaycastHit hit;
		contactSurface=null;
		waterContactSurface=null;
		if(Physics.Raycast(thisTransform.position,-Vector3.up,out hit,1.5f)){
			if(hit.collider.gameObject.layer==waterLayer){
				waterContactSurface=hit.transform;
			}else{
				contactSurface=hit.transform;
			}
		}
	}
}
