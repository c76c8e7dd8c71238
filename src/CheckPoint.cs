/*
 * Watches the aircraft each frame and fires once its configured condition is met: its distance to
 * this transform, its altitude, its speed, reaching a target airport slowly enough, entering or
 * leaving a trigger collider, or a timed delay. Update fetches the shared AircraftController
 * lazily and stops checking after firing or a crash. Every path goes through CheckPointTriggered,
 * which acts only while checkPointEnabled is set, toggles the listed objects and forwards
 * notificationMessageCall to the GameManager with SendMessage. OnDrawGizmos shows distance
 * checkpoints as a wire sphere in the editor.
 */
using UnityEngine;

public class CheckPoint : MonoBehaviour
{
    public enum CheckPointType
    {
        DistanceEnter = 0,
        DistanceExit,
        ColliderEnter,
        ColliderExit,
        AltitudeEnter,
        AltitudeExit,
        VelocityEnter,
        VelocityExit,
        AirportReach,
        CodeControlled,
        TimeTrigger
    }

    public enum RadarType
    {
        JustTarget = 0,
        AllLandAirports,
        AllSeaPorts,
        AllSeaAndLandPorts,
        AllAirports
    }

    public CheckPointType checkPointType;
    public string notificationMessage;
    public string notificationMessageCall;
    public Transform thisTransform;
    public Collider thisCollider;
    public float distanceTriggerValueInMt;
    public float altitudeReachValueInFt;
    public float airportReachMaxSpeedValue;
    public Transform targetAirport;
    public float velocityReachValue;
    public bool updateRadar;
    public Transform radarUpdateTransform;
    public GameObject[] disableObjectsOnTrigger;
    public GameObject[] enableObjectsOnTrigger;
    /// <summary>
    /// CheckPointTriggered does nothing unless this is true, and it clears the flag on firing, so a
    /// checkpoint fires once per enabling.
    /// </summary>
    public bool checkPointEnabled;
    public bool checkPointTriggered;
    private AircraftController aircraftController;
    private int i;
    private float triggerStartTime;
    public float triggerTime=1.5f;
    /// <summary>
    /// True until the time-trigger delay starts; the first call clears it so triggerStartTime is
    /// recorded only once.
    /// </summary>
    private bool triggerFlag=true;
    void Start()
    {
    }
    // Update is called once per frame
    void Update()
    {
        // The controller may not exist on the first frames, so it is looked up until found, and
        // checks begin on the frame after that.
        if (aircraftController == null)
        {
            aircraftController = AircraftController.controller;
        }
        else if (!checkPointTriggered && !aircraftController.crashed)
        {
            switch (checkPointType)
            {
                case CheckPointType.DistanceEnter:
                    // Compares squared distances to avoid a square root: a 100 m trigger compares
                    // against 10000.
                    if (Vector3.SqrMagnitude(thisTransform.position - aircraftController.thisTransform.position) < distanceTriggerValueInMt * distanceTriggerValueInMt)
                    {
                        CheckPointTriggered();
                    }
                    break;
                case CheckPointType.DistanceExit:
                    if (Vector3.SqrMagnitude(thisTransform.position - aircraftController.thisTransform.position) > distanceTriggerValueInMt * distanceTriggerValueInMt)
                    {
                        CheckPointTriggered();
                    }
                    break;
                case CheckPointType.AltitudeEnter:
                    if (aircraftController.altitudeInFts >= altitudeReachValueInFt)
                    {
                        CheckPointTriggered();
                    }
                    break;
                case CheckPointType.AltitudeExit:
                    if (aircraftController.altitudeInFts < altitudeReachValueInFt)
                    {
                        CheckPointTriggered();
                    }
                    break;
                case CheckPointType.AirportReach:
                    // The aircraft must be touching the target on ground or water, and moving no
                    // faster than airportReachMaxSpeedValue knots.
                    if (aircraftController.contactSurface == targetAirport || aircraftController.waterContactSurface == targetAirport)
                    {
                        if (aircraftController.speedInKnts <= airportReachMaxSpeedValue)
                        {
                            CheckPointTriggered();
                        }
                    }
                    break;
                case CheckPointType.VelocityEnter:
                    if (aircraftController.speedInKnts >= velocityReachValue)
                    {
                        CheckPointTriggered();
                    }
                    break;
                case CheckPointType.VelocityExit:
                    if (aircraftController.speedInKnts < velocityReachValue)
                    {
                        CheckPointTriggered();
                    }
                    break;
				// Calls the trigger on every frame; CheckPointTriggered itself waits out
				// triggerTime before the checkpoint really fires.
				case CheckPointType.TimeTrigger:
					CheckPointTriggered();
					break;
                // ColliderEnter, ColliderExit and CodeControlled are not polled here; the collider
                // types fire from the trigger callbacks, and CodeControlled only through a direct
                // call to CheckPointTriggered.
                default:
                    break;
            }
        }
    }
    void OnTriggerEnter()
    {
        if (!checkPointTriggered && checkPointType == CheckPointType.ColliderEnter)
        {
            CheckPointTriggered();
        }
    }
    void OnTriggerExit()
    {
        if (!checkPointTriggered && checkPointType == CheckPointType.ColliderExit)
        {
            CheckPointTriggered();
        }
    }
    /// <summary>
    /// For TimeTrigger both flags are put back until triggerTime seconds have passed since the
    /// first call: starting at t=10 with 1.5, it fires on the first call after t=11.5.
    /// </summary>
    public void CheckPointTriggered()
    {
        if (checkPointEnabled)
        {
            checkPointEnabled = false;
            checkPointTriggered = true;
			if(checkPointType==CheckPointType.TimeTrigger){
			checkPointEnabled=true;
			checkPointTriggered=false;
			if(triggerFlag){
					triggerFlag=false;
					triggerStartTime=Time.time;
				}
					if(Time.time>(triggerStartTime+triggerTime)){
						checkPointEnabled = false;
            			checkPointTriggered = true;
					}
			}
            // Skipped while a TimeTrigger is still waiting, because its triggered flag was reset
            // above.
            if (checkPointTriggered)
            {
                // Disabling runs before enabling, so an object that appears in both lists ends up
                // active.
                for (i = 0; i < disableObjectsOnTrigger.Length; i++)
                {
                    NGUITools.SetActive(disableObjectsOnTrigger[i], false);
                }
                for (i = 0; i < enableObjectsOnTrigger.Length; i++)
                {
                    NGUITools.SetActive(enableObjectsOnTrigger[i], true);
                }
                if (notificationMessageCall != string.Empty)
                {
                    GameManager.manager.SendMessage(notificationMessageCall);
                }
               
            }
        }
    }
    public void OnDrawGizmos()
    {
        if (thisTransform)
        {
            if (checkPointType == CheckPointType.DistanceEnter ||
               checkPointType == CheckPointType.DistanceExit)
            {
                // Red once fired, green while waiting.
                Gizmos.color = (checkPointTriggered) ? Color.red : Color.green;
                Gizmos.DrawWireSphere(thisTransform.position, distanceTriggerValueInMt);
            }
        }
    }
}
