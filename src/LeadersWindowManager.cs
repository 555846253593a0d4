/*
 * Pop-up window that adds nothing to the base pop-up behaviour.
 */
using UnityEngine;

public class LeadersWindowManager : BasePopUpScreenManager
{
}
