/*
 * Holds one level's starting aircraft state, its time-of-day, storm and free-fly flags, and its
 * checkpoints.
 */
using UnityEngine;

public class LevelData : MonoBehaviour {
    public Transform startPosition;
    public float startSpeedInKnts;
    public float startEngineThrust;
    public float startFlapsValue;
    public float startLandingGearValue;
	public bool startBrakeValue;
    public bool isDay;
    public bool isThunderStorm;
    public bool isFreeFly;
    public CheckPoint[] checkPoints;
}
