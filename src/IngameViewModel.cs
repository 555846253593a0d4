/*
 * Creates the in-game context, attaches it to the UI root and sets the racing-mode flags once
 * global initialization completes.
 */
using UnityEngine;

using S;

public class IngameViewModel : MonoBehaviour
{
#region Fields

	public static IngameViewModel instance;

	public NguiRootContext	View;
	public IngameContext	Context;
#endregion


#region MonoBehaviour methods

	void Awake()
	{
		instance	= this;
		Context		= new IngameContext();

		// View must be assigned beforehand, since Awake uses it straight away.
		View.SetContext(Context);
	}

	//////////////////////////////////////////////////////////////////////////

	void Start()
	{
		Global.CallAfterInit(Init);
	}

#endregion

	void Init()
	{
        // Exactly one mode flag ends up true: drag race or regular racing.
        Context.IsDragRacingMode = (Global.instance.mode == RacingMode.DRAG_RACE);
        Context.IsRacingMode = !Context.IsDragRacingMode;
	}

}
