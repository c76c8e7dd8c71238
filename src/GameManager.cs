using UnityEngine;

/// <summary>
/// The game scene's manager; CheckPoint sends its notification calls to it.
/// </summary>
public class GameManager : MonoBehaviour {
	public static GameManager manager;
	void Awake(){
		manager=this;
	}
}
