/*
 * Queues notifications and shows them one at a time in a NotifyWindow. The static Notify overloads
 * add to the queue of the single instance and try to show the head; the window's OnNotifyComplete
 * clears the current one and pulls the next, and screen change or hide events retry. A
 * notification shows only while a ScreensManager exists, its screen allows info, the window can
 * notify and no tutorial runs, so entries can wait in the queue.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UINotifyManager : MonoBehaviour 
{
	public NotifyWindow				window;

	static UINotifyManager instance;

	class Notification
	{
		public string header;
		public string info;
		public float showTime;
		public Action onButtonClick;

		/// <summary>
		/// This constructor leaves showTime at 0 and onButtonClick null.
		/// </summary>
		public Notification( string _header, string _info )
		{
			header = _header;
			info = _info;
		}

		public Notification( string _header, string _info, float _showTime )
		{
			header = _header;
			info = _info;
			showTime = _showTime;
		}

		public Notification( string _header, string _info, float _showTime, Action _onButtonClick )
		{
			header = _header;
			info = _info;
			showTime = _showTime;
			onButtonClick = _onButtonClick;
		}
	}

	Notification 					currentNotification;
	List< Notification> 			notificationQueue = new List<Notification>();

	void Awake()
	{
		// A second manager logs and leaves the first as instance; Notify and ClearAll called
		// before any Awake find instance null.
		if( instance != null )
		{
			RacingLog.LogError( "More than one UINotifyManager" );
			return;
		}

		instance = this;
	}

	// Use this for initialization
	void Start () 
	{
		window.OnNotifyComplete += NotificationComplete;

		if( ScreensManager.instance != null )
		{
			ScreensManager.instance.OnScreenChanged += OnScreenChanged;
			ScreensManager.instance.OnScreenHide += OnScreenHide;
		}
	}

    void OnDestroy()
    {
    	if( window != null )
		{
			window.OnNotifyComplete -= NotificationComplete;
		}
		
		if( ScreensManager.instance != null )
		{
			ScreensManager.instance.OnScreenChanged -= OnScreenChanged;
			ScreensManager.instance.OnScreenHide -= OnScreenHide;
		}
    }

	public static void Notify( string header, string info )
	{
		Notification notify = new Notification( header, info );

		instance.notificationQueue.Add( notify );

		instance.UpdateNotifications();
	}

	public static void Notify( string header, string info, float showTime )
	{
		Notification notify = new Notification( header, info, showTime );
		
		instance.notificationQueue.Add( notify );
		
		instance.UpdateNotifications();
	}

	public static void Notify( string header, string info, float showTime, Action onButtonClick )
	{
		Notification notify = new Notification( header, info, showTime, onButtonClick );
		
		instance.notificationQueue.Add( notify );

		instance.UpdateNotifications();
	}

	public static void ClearAll()
	{
		instance.ClearNotifications();
	}

	void NotificationComplete()
	{
		// Even in this mismatched case it still tries the next queued entry.
		if( currentNotification == null )
		{
			RacingLog.LogError( "Notification completed, but currentNotification is null" );
			UpdateNotifications();
			return;
		}

		if( currentNotification.onButtonClick != null )
		{
			// Detaches the callback from the window's click event so it won't fire for the
			// following notification.
			window.OnButtonClicked -= currentNotification.onButtonClick;
		}
		
		currentNotification = null;
		
		UpdateNotifications();
	}

	void ClearNotifications()
	{
		// Only queued entries go; one already on screen stays until it completes.
		instance.notificationQueue.Clear();
	}

	void UpdateNotifications()
	{
		if( currentNotification == null && notificationQueue.Count > 0 && IsCanShowNotification() )
		{
			currentNotification = notificationQueue[0];

			window.Notify( currentNotification.header, 
						   currentNotification.info, 
						   currentNotification.showTime,
						   currentNotification.onButtonClick );

			// The head leaves the queue only once it has been handed to the window.
			notificationQueue.RemoveAt( 0 );
		}
	}

	bool IsCanShowNotification()
	{
		return ScreensManager.instance != null
			&& ScreensManager.instance.IsCurrentScreenAllowToShowInfo()
			&& window.IsCanNotify()
			&& !Global.TutorialManager.IsTutorialActive()
			;
	}

	void OnScreenChanged( ScreensManager.SCREEN scr )
	{
		// A screen that forbids info hides the window; while that notification is still current,
		// UpdateNotifications shows nothing new.
		if( currentNotification != null && !ScreensManager.instance.IsCurrentScreenAllowToShowInfo() )
		{
			window.HideWindow();
		}

		UpdateNotifications();
	}

	void OnScreenHide( ScreensManager.SCREEN scr )
	{
		UpdateNotifications();
	}

	void Log()
	{
		RacingLog.Log( "Button clicked" );
	}
}
