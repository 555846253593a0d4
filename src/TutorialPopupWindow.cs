/*
 * Holds two tutorial OK popups. One strips spaces from a typed username and checks its length and
 * bad words before storing it on the social owner and the server profile. The other shows a list
 * of messages, one per OK press, before the base OK handling runs.
 */
using System;
using UnityEngine;

public class TutorialUsernamePopupWindow : OkPopupWindow
{
	public  UILabel				textField;
	public  UILabel				warningTextfield;
	
	private BadWordsFilter		filter = new BadWordsFilter();

	protected override void OnPopupOkButtonClick(GameObject go)
	{
		// Spaces are stripped before the length check, so "a b" counts as 2 characters and is
		// rejected.
		string userName = textField.text.Replace(" ", string.Empty);

		if (userName.Length < 3)
		{
			warningTextfield.text = UIHelper.GetLocal("UI_TUTORIAL_USERNAME_TOO_SHORT");
			return;
		}

		if (filter.IsBadWord(userName))
		{
			warningTextfield.text = UIHelper.GetLocal("UI_TUTORIAL_USERNAME_IS_BAD_WORD");
			return;
		}
		
		ScreensManager.instance.HideScreen(gameObject.GetComponent<CustomPanelManager>());
		
		Global.SocialNetwork.Owner.username = userName;
		Global.Server.UserProfile.userName   = userName;
		
		ActionsUtil.TryCall(onOkPress);
	}
}


public class TutorialPopupWindow : OkPopupWindow 
{	
	
	private string[] messages;
	private int curMessageIdx;	
	
	public void SetMessages(string[] newMsgs)
    {
        if (newMsgs.Length == 0)
        {
            RacingLog.LogError("Trying to show tutorial window with no messages");
            ScreensManager.instance.HideScreen(gameObject.GetComponent<CustomPanelManager>());
            return;
        }

        messages = newMsgs;
		SetInfo(messages[curMessageIdx++]);
	}
	
	
	
	protected override void OnPopupOkButtonClick(GameObject go)
	{
        // With two messages, SetMessages shows the first and leaves the index at 1. The first OK
        // shows the second, and the next OK reaches the length and passes to the base handler.
        if (curMessageIdx == messages.Length)
        {
            base.OnPopupOkButtonClick(go);
        }
        else
		{
			SetInfo(messages[curMessageIdx++]);
		}
    }
}
