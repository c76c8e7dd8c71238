/*
 * Groups one chapter's number, display name, transform and level buttons.
 */
using UnityEngine;

public class ChapterHolder : MonoBehaviour {
	public int chapterNumber;
	public string chapterName="Dehavilland Beaver";
	public Transform thisTransform;
	public LevelButton[] levels;
}
