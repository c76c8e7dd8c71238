/*
 * Keeps one persistent gyroscope reader that reports device rotation relative to a calibrated rest
 * pose. Awake enables the gyro and destroys any duplicate instance. Shortly after Start,
 * AttachGyro captures the current attitude as the zero point, and UpdateCalibration2 recaptures it
 * on demand.
 */
using UnityEngine;
public class GyroInput : MonoBehaviour {
	public static GyroInput manager;
	Quaternion baseIdentity=Quaternion.Euler(90f,0,0);
	Quaternion calibration = Quaternion.identity;
	Quaternion baseOrientation = Quaternion.Euler(90,0,0);
	Quaternion baseOrientationRotationFix = Quaternion.identity;
	Quaternion referenceRotation = Quaternion.identity;
	Quaternion calibrationRotation=Quaternion.identity;
	bool debug=true;
	void Awake(){
		if(manager==null){
			manager=this;
			DontDestroyOnLoad(gameObject);
			if(SystemInfo.supportsGyroscope){
				Input.gyro.enabled=true;
				Input.gyro.updateInterval=0.015f;
			}
		}else{
			Destroy(gameObject);
		}
	}
	void Start () {
		if(manager==this)
		Invoke("AttachGyro",0.1f);
	}
	public Quaternion GetDeltaRotation () {
		// Returns identity right after calibration, since the converted attitude then equals
		// calibrationRotation.
		return ConvertRotation(referenceRotation*Input.gyro.attitude)*(Quaternion.Inverse (calibrationRotation));
	}
	void OnGUI(){
		
	}
	
	private void AttachGyro(){
		// The order matters: the reference rotation is built from the base orientation and the
		// freshly stored calibration, so both must be set first.
		ResetBaseOrientation();
		UpdateCalibration();
		RecalculateReferenceRotation();
		calibrationRotation = ConvertRotation(referenceRotation*Input.gyro.attitude);
	}
	public void UpdateCalibration(){
		calibration=Input.gyro.attitude;
	}
	public void UpdateCalibration2(){
		
		ResetBaseOrientation();
		UpdateCalibration();
		RecalculateReferenceRotation();
		calibrationRotation = ConvertRotation(referenceRotation*Input.gyro.attitude);
	}
	
	private Quaternion ConvertRotation(Quaternion q){
		return new Quaternion(q.x,q.y,-q.z,-q.w);
	}
	
	private Quaternion GetRotFix(){
		return Quaternion.identity;
	}
	
	private void ResetBaseOrientation(){
		baseOrientationRotationFix = Quaternion.identity;
		baseOrientation=baseOrientationRotationFix*baseIdentity;
	}
	
	private void RecalculateReferenceRotation(){
		referenceRotation=Quaternion.Inverse(baseOrientation)*Quaternion.Inverse(calibration);
	}
}
