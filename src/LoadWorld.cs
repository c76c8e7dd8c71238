/*
 * Runs a loading screen: it picks the first-time or loading text, fits the background to the
 * screen aspect, parks the persistent aircraft, then loads the Game scene half a second in.
 */
using UnityEngine;

public class LoadWorld : MonoBehaviour {
    public Transform backGroundImage;
    public AudioListener thisAudioListener;
    public SpriteRenderer loadingText;
    public SpriteRenderer firstTimeText;
    private bool loadGameFlag = true;
    void Awake() {

        if (PluginManager.manager != null && PluginManager.manager.playingForTheFirstTime)
        {
            firstTimeText.enabled = true;
            loadingText.enabled = false;
            // Clearing the flag makes later loads show the normal loading text.
            PluginManager.manager.playingForTheFirstTime = false;
        }
        else {
            firstTimeText.enabled = false;
            loadingText.enabled = true;
        }
    }
    // Use this for initialization
    void Start () {
        float dAspect = (float)Screen.width / Screen.height;
        // A linear fit on aspect: 4:3 gives 0.22 and 16:9 gives about 0, so wider screens shift
        // the image left.
        float positionAdjustment = 0.22f + (-0.50399f) * (dAspect - 1.33333f);
        backGroundImage.localPosition = new Vector3(positionAdjustment, 0, 1);
        // Beyond 16:9 the image is stretched to the aspect and centred instead.
        if (dAspect > 1.777f)
        {
            backGroundImage.localScale = new Vector3(dAspect, 1, 1);
            backGroundImage.localPosition = new Vector3(0, 0, 1);
        }
       AircraftController.controller.thisTransform.position = new Vector3(0, 1, -612);
       // Keeps the aircraft alive across the scene load.
       DontDestroyOnLoad(AircraftController.controller.gameObject);
    }
    void Update()
    {
		// The flag makes the load happen only once.
		if(loadGameFlag && Time.timeSinceLevelLoad>0.5f){
			loadGameFlag=false;
        	Application.LoadLevel("Game");
			Destroy(gameObject,0.25f);
		}
    }
}
