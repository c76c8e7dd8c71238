/*
 * Shows a level entry's state: it sets the lock, badge and video-ad icons and picks the badge
 * sprite from badgeType 1 to 3.
 */
using UnityEngine;

public class LevelButton : MonoBehaviour {
	public int levelNumber;
	public Transform thisTransform;
	public UILabel levelText;
	public UISprite levelBG;
	public UISprite lockIcon;
	public UISprite badgeIcon;
	public UISprite videoAdIcon;
	public UIButton levelButton;
	public Collider buttonCollider;
	public void UpdateButtons(bool enableLock,bool enableBadge,int badgeType,bool enableVideoIcon){
		levelBG.alpha=0.85f;
		lockIcon.enabled=enableLock;
		badgeIcon.enabled=enableBadge;
		// The video icon never shows on a locked level.
		videoAdIcon.enabled=enableVideoIcon && !enableLock;
		// Any other badgeType value keeps the previous sprite name.
		if(badgeType==1){
			badgeIcon.spriteName="Idealistic";
		}else if(badgeType==2){
			badgeIcon.spriteName="Semi-Realistic";
		}else if(badgeType==3){
			badgeIcon.spriteName="Realistic";
		}
	}
	public void ToggleText(bool state){
		if(levelText.enabled != state){
			levelText.enabled = state;
		}
	}
}
