/*
 * Level-up version of the card window. It shows the new level number, and it confirms the level up
 * through levelUpView once the last chosen card is open. On OK it can post a level-up picture to
 * the social wall. When destroyed, it starts the unlock tutorial for each car class whose required
 * level equals the current level.
 */
using UnityEngine;
using System.Collections;
using SocialPlatforms;

public class LevelUpWindow : BaseCardsWindow
{
	public UILabel levelInfo;
	public LevelUpView levelUpView;
    public UICheckbox tellFriendsCheckbox;
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		foreach (var carData in GameSettings.instance.CarClassData)
		{
            if (carData.requireLevel == Global.ExpModel.Level)
            {
                Global.TutorialManager.ShowUnlockCarClass(carData.carClass);
            }
		}
	}
	
	public int Level
	{
		set
		{
			var text = Localization.instance.Get("UI_LABEL_NEW_LEVEL_DESC");
			RacingLog.Log(text);
            infoText.text = text;
            // This level text is also put into the wall post message in PostOnWall.
            levelInfo.text = value.ToString();
		}
	}
	
	protected override void OnPopupOkButtonClick(GameObject go)
	{
		base.OnPopupOkButtonClick(go);
		if (tellFriendsCheckbox.isChecked)
		{
			StartCoroutine(PostOnWall());
		}
		levelUpView.UpdateLevelUp();
	}
	
    IEnumerator PostOnWall()
    {
        var loadImage = new WWW(Global.WWWProtocol + "racing-game.example" + "/racing/vk_icons/" + "level_up.jpg");
        // Waits until the download finishes, so that its texture can be posted.
        yield return loadImage;
		var message = Localization.instance.Get("UI_LABEL_VK_PHOTO_POST_LEVEL_UP");
		message = string.Format(message, levelInfo.text);
		// The callback is empty, so the post's result is ignored.
		Global.SocialNetwork.PostPhotoOnWall(loadImage.texture, message, (boolValue, stringValue) => {});
	}
	
	protected override void UpdateState(string text)
    {
        base.UpdateState(text);
        var lastChoosedCard = cardsManager.GetLastChosenCard();
        // ConfirmLevelUp runs only when the last chosen card is already OPENED; a null card or any
        // other state does nothing.
        if (lastChoosedCard != null)
        {
            if (lastChoosedCard.State == CARD_STATE.OPENED)
            {
				RacingLog.Log(lastChoosedCard.State + ": card state");
                levelUpView.ConfirmLevelUp();
            }
        }
    }
	
	protected override void OnAllCardsOpened(CardButton card)
	{
		base.OnAllCardsOpened(card);
		
	}
}
