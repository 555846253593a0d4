/*
 * Pop-up window with an empty constructor and only the base pop-up behaviour.
 */
using UnityEngine;

public class NewsWindowManager : BasePopUpScreenManager
{

	public NewsWindowManager ()
	{
	}
}
