/*
 * Builds the main menu news list from the saved profile. The constructor first trims the saved
 * list to its first 20 entries. It then creates a context and a season-win model for each event of
 * the supported type, and subscribes to the menu's init event. On menu init, CheckNewMessages
 * marks every event read and opens the news screen if any had been unread. OnDestroy removes that
 * subscription.
 */
using System.Collections.Generic;
using Sv = Server;
using UnityEngine;

public class NewsModel : BaseNDataModel {
	const int MaxMessageCount = 20;

	NewsContext viewModel;
	List<NewsEventModel> events = new List<NewsEventModel>();

	public NewsModel() {
		viewModel = MainMenuContext.instance.News;

		// Trimming runs before the list is built, so at most 20 entries get contexts.
		DeleteOldMessages();

		foreach(S.NewsEvent se in Global.UserProfile.newsEvents) {
			switch (se.type) {
				// Only this event type is handled; events of other types get no entry.
				case S.NewsEventType.windSeasonEvent:
					NewsEventContext context = new NewsEventContext();
					viewModel.News.Add(context);

					NewsEventWinSeason nevent = new NewsEventWinSeason(se, context);
					events.Add(nevent);
					context.model = nevent;
					break;
			}
		}

		MainMenuManager.menuManagerInstance.OnMenuInit += CheckNewMessages;
	}

    public override void OnDestroy()
    {
        if (MainMenuManager.menuManagerInstance != null)
        {
            MainMenuManager.menuManagerInstance.OnMenuInit -= CheckNewMessages;
        }
    }

	/// <summary>
	/// Keeps the first MaxMessageCount saved entries. With 25 events, count is 20 and entries 20 to
	/// 24 are removed from the profile list. An empty list stays empty.
	/// </summary>
	void DeleteOldMessages() {
		List<S.NewsEvent> eventsList = Global.UserProfile.newsEvents;
		int count = Mathf.Min(MaxMessageCount, eventsList.Count);

		List<S.NewsEvent> range = eventsList.GetRange(0, count);
		eventsList.Clear();
		eventsList.AddRange(range);
	}

	/// <summary>
	/// Every event is marked read in the same pass, so after one call the news screen does not open
	/// again for the same events.
	/// </summary>
	void CheckNewMessages() {
		bool newMessagesFlag = false;

		foreach (NewsEventModel evt in events) {
			if (!evt.WasReadByUser) {
				newMessagesFlag = true;
			}

			evt.WasReadByUser = true;
		}

		if (newMessagesFlag) {
			ScreensManager.instance.ShowScreen(ScreensManager.SCREEN.NEWS);
		}
	}

	/// <summary>
	/// Appends a season-win event for place 2, unread and with its reward unclaimed, to the
	/// profile's news list.
	/// </summary>
	void AddDebugNews() {
		S.NewsEvent newsEvent = new S.NewsEvent();
		newsEvent.type = S.NewsEventType.windSeasonEvent;
		newsEvent.wasReadByUser = false;
		newsEvent.winSeasonEvent = new S.NewsEventWinSeason();
		newsEvent.winSeasonEvent.place = 2;
		newsEvent.winSeasonEvent.revenueReceived = false;

		Global.UserProfile.newsEvents.Add(newsEvent);
	}
}
