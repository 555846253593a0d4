/*
 * Character movement states valued 0 to 4; Idle is the default.
 */
using UnityEngine;
using Extentions.Fastest;


public enum CharacterState
{
	Idle = 0,

	Walking = 1,
	
	Trotting = 2,

	Running = 3,

	Jumping = 4,
}
