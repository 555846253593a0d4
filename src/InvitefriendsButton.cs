/*
 * On click, opens the social network invite dialog and records the press.
 */
using UnityEngine;

public class InvitefriendsButton : MonoBehaviour
{
	void OnClick()
	{
        Global.SocialNetwork.ShowInviteDialog();
        
        GameStatistics.OnAddFriendsPressed();
    }
}
