/*
 * Drives an on-screen slider from touches. Each frame it raycasts every touch against the UI
 * layer. A finger landing on the first collider claims the slider, and the slider keeps following
 * that finger while it moves over the second collider. The handle eases toward a target clamped to
 * plus or minus swing along one axis, and a bouncing slider returns to centre when no finger holds
 * it. GetValue and SetValue map the handle position to and from a 0 to 1 value.
 */
using UnityEngine;

public class InputSlider : MonoBehaviour {

	public Camera uiCamera;
	public Transform sliderHolder;
	public Transform sliderParent;
	public Collider thisCollider1;
	public Collider thisCollider2;
	public Collider[] disableColliders;
	public LayerMask uiLayer;
	public float movementSpeed;
	public float swing;
	public InputSliderDirection sliderDirection;
	public InputSliderType sliderType;
	public static Vector3[] touchPoints;
	public static Collider[] touchColliders;
	public static Vector3[] touchPositions;
	public static int[] touchIds;
	public static TouchPhase[] touchPhases;
	bool isTouchDevice;
	Vector3 targetPosition;
	int i;
	float sliderMinLimit;
	float sliderMaxLimit;
	bool isMoving;
	int thisTouchId = -100;
	void Awake(){
		targetPosition=Vector3.zero;
		isTouchDevice=true;
	}
	void Start(){
		targetPosition=sliderHolder.localPosition;
	}
	void Update () {
		// The colliders in disableColliders are switched off for the raycasts so they cannot block
		// hits on the slider, then switched back on.
		for(i=0;i<disableColliders.Length;i++){
			disableColliders[i].enabled=false;
		}
		RaycastHit hit;

		bool readInput=false;
		
			for(i=0;i<Input.touches.Length;i++){
				TouchPhase phase = Input.touches[i].phase;
			if(Physics.Raycast(uiCamera.ScreenPointToRay(Input.touches[i].position), out hit, Mathf.Infinity, uiLayer.value)){
					if(hit.collider==thisCollider1 && (phase!=TouchPhase.Ended && phase!=TouchPhase.Canceled)){
							readInput=true;
							thisTouchId=Input.touches[i].fingerId;
							targetPosition=sliderParent.InverseTransformPoint(hit.point);
							if(sliderDirection==InputSliderDirection.Vertical){
								targetPosition=new Vector3(sliderHolder.localPosition.x,Mathf.Clamp(targetPosition.y,-swing,swing),sliderHolder.localPosition.z);
							}else if(sliderDirection==InputSliderDirection.Horizontal){
								targetPosition=new Vector3(Mathf.Clamp(targetPosition.x,-swing,swing),sliderHolder.localPosition.y,sliderHolder.localPosition.z);
							}
					}else if(thisTouchId==Input.touches[i].fingerId && hit.collider==thisCollider2 && (phase==TouchPhase.Moved || phase==TouchPhase.Stationary)){
							readInput=true;
							targetPosition=sliderParent.InverseTransformPoint(hit.point);
							if(sliderDirection==InputSliderDirection.Vertical){
								targetPosition=new Vector3(sliderHolder.localPosition.x,Mathf.Clamp(targetPosition.y,-swing,swing),sliderHolder.localPosition.z);
							}else if(sliderDirection==InputSliderDirection.Horizontal){
								targetPosition=new Vector3(Mathf.Clamp(targetPosition.x,-swing,swing),sliderHolder.localPosition.y,sliderHolder.localPosition.z);
							}	
					}else if(thisTouchId==Input.touches[i].fingerId){
						readInput=false;
						// The owning finger hitting anything else releases the slider; other
						// fingers on other controls leave it held.
						thisTouchId=-100;
					}
			}
				// While the owning finger stays down, the slider is held even if its ray hits
				// nothing, and the target stays where it was.
				if(Input.touches[i].fingerId==thisTouchId && phase!=TouchPhase.Canceled && phase!=TouchPhase.Ended){
					readInput=true;
				}
		}
		for(i=0;i<disableColliders.Length;i++){
			disableColliders[i].enabled=true;
		}
		if(!readInput && sliderType==InputSliderType.Bouncing){
			targetPosition=Vector3.zero;
		}
		// Uses unscaled time so the handle still moves when timeScale is zero.
		sliderHolder.localPosition=Vector3.MoveTowards(sliderHolder.localPosition,targetPosition,Time.unscaledDeltaTime*movementSpeed);
	}
	public float GetValue(){
		if(sliderDirection==InputSliderDirection.Vertical){
			// Maps -swing..swing to 0..1: with swing 50, a y of 0 gives 0.5 and a y of 50 gives 1.
			return (sliderHolder.localPosition.y+swing)/(swing*2);
		}else if(sliderDirection==InputSliderDirection.Horizontal){
			return (sliderHolder.localPosition.x+swing)/(swing*2);
		}
		return 0;
	}
	public void SetValue(float value){
		if(sliderDirection==InputSliderDirection.Vertical){
			// The inverse of GetValue: a value of 0.25 with swing 50 gives -25. The other axes are
			// set to zero.
			targetPosition=new Vector3(0,(2*swing*value)-swing,0);
		}else if(sliderDirection==InputSliderDirection.Horizontal){
			targetPosition=new Vector3((2*swing*value)-swing,0,0);
		}
	}
	public void SetValueInstant(float value){
		SetValue(value);
		sliderHolder.localPosition=targetPosition;
	}
}
