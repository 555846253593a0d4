/*
 * Shows one page of the social network's friends as avatar copies placed in a row under panel. The
 * Goto methods move the page start by maxFriendsInRow, to zero or to the last page. Awake zeroes
 * mainWindow's bottom offset and destroys this bar's own GameObject. Start defers Init until
 * global init, and Init loads the friend list and draws the first page.
 */
using System.Collections.Generic;
using UnityEngine;

public class FriendsBar : MonoBehaviour
{
    public UIWindow         mainWindow;
    public AvatarView       avatarViewPrototype;
    public Transform        panel;
    public int              barHeight = 100;
    public int              maxFriendsInRow = 6;

    /// <summary>
    /// Starts at -1, which no clamped page start can equal, so the first UpdateView always draws.
    /// </summary>
    private int             visibleIndex = -1;
    private List<SocialUser> friends;
    private int              currentIndex;

    void Awake()
    {
        mainWindow.downOffset = 0;
        Destroy(gameObject);
    }

    void Start()
    {
        Global.CallAfterInit(Init);
    }

    void GotoNext()
    {
        currentIndex += maxFriendsInRow;
        UpdateView();
    }

    void GotoPrev()
    {
        currentIndex -= maxFriendsInRow;
        UpdateView();
    }

    void GotoBegin()
    {
        currentIndex = 0;
        UpdateView();
    }

    void GotoEnd()
    {
        currentIndex = lastPageIndex;
        UpdateView();
    }

    void Init()
    {
        friends          = Global.SocialNetwork.Friends;
        currentIndex     = 0;

        UpdateView();
    }

    /// <summary>
    /// Start index of the last page. With 13 friends and 6 per row this is 12, and with 12 friends
    /// it is 6.
    /// </summary>
    int lastPageIndex
    {
        get
        {
            // An empty list gives (0 - 1) / 6 = 0, because integer division truncates toward zero.
            return friends != null ? ((friends.Count - 1) / maxFriendsInRow) * maxFriendsInRow : 0;
        }
    }

    void UpdateView()
    {
        currentIndex  = Mathf.Clamp(currentIndex, 0, lastPageIndex);

        if (visibleIndex != currentIndex)
        {
            visibleIndex = currentIndex;

            CleanPanel();

            for (int i = currentIndex; i < friends.Count && i < currentIndex + maxFriendsInRow; i++)
            {
                SocialUser friend = friends[i];

                AvatarView avatar = (AvatarView)Instantiate(avatarViewPrototype);
                avatar.imageUrl   = friend.thumbnailurl;
                avatar.transform.parent = panel;
                avatar.transform.localScale = new Vector3(100,100,1);
                // Avatars sit 104 units apart from the page start, so the third one on a page is
                // at x = 208.
                avatar.transform.localPosition = new Vector3((i - currentIndex) * (100+4), 0, 0);
            }
        }
    }

    void CleanPanel()
    {
        // Destroy only takes effect after the current frame, so childCount does not shrink during
        // this loop and every child is reached.
        for (int i = 0; i < panel.transform.childCount; i++)
        {
            Transform child = panel.GetChild(i);
            Destroy(child.gameObject);
        }
    }
}
