using System.Linq;
using UnityEngine;

public partial class ScreensManager
{
	/// <summary>
	/// Puts a screen on top of the stack and returns it, or null for an unknown id. Popups are
	/// prefabs: each show gets its own copy under centerAnchor, over the dark background. A full
	/// screen already on the stack is brought back to the top instead of being added twice.
	/// </summary>
	public CustomPanelManager ShowScreen(SCREEN id)
	{
		CustomPanelManager screen;
		if (this.IsPopUp(id))
		{
			screen = NGUITools.AddChild(this.centerAnchor.gameObject, this.GetPopUpScreen(id).gameObject).GetComponent<CustomPanelManager>();
			this.TryShowDarkBG();
		}
		else
		{
			screen = this.GetScreenByID(id);
			if (screen == null)
			{
				RacingLog.LogError("Can't find screen " + id);
				return null;
			}
			if (screen == this.GetActiveScreen())
			{
				return screen;
			}
			this.screenStack.Remove(screen);
		}
		this.AddScreenToStack(screen);
		if (this.OnScreenChanged != null)
		{
			this.OnScreenChanged(id);
		}
		return screen;
	}

	/// <summary>
	/// Takes a screen off the stack, unless its side menu refuses (IsCanHide). When a popup goes,
	/// the dark background goes with the last one; when a full screen goes, the one below shows
	/// again.
	/// </summary>
	public void HideScreen(CustomPanelManager screen)
	{
		if (!this.screenStack.Contains(screen) || !screen.IsGridAllowHiding())
		{
			return;
		}
		this.screenStack.Remove(screen);
		screen.Hide();
		if (screen.isPopUp)
		{
			this.popUpIndex--;
			if (this.popUpIndex <= 0)
			{
				this.TryHideDarkBG();
			}
		}
		else
		{
			CustomPanelManager below = this.screenStack.LastOrDefault(panel => !panel.isPopUp);
			if (below != null)
			{
				below.Show();
			}
		}
		this.ManageBackButton();
		this.ScreenStackDebug();
		if (this.OnScreenHide != null)
		{
			this.OnScreenHide(screen.id);
		}
	}

	/// <summary>
	/// Hides every screen and popup at once, without asking the side menus, e.g. before a level
	/// loads or a critical error shows.
	/// </summary>
	public void HideAll()
	{
		CustomPanelManager[] hidden = this.screenStack.ToArray();
		this.screenStack.Clear();
		this.popUpIndex = 0;
		this.TryHideDarkBG();
		foreach (CustomPanelManager screen in hidden)
		{
			screen.Hide();
			if (this.OnScreenHide != null)
			{
				this.OnScreenHide(screen.id);
			}
		}
		this.ManageBackButton();
		this.ScreenStackDebug();
	}
}
