/*
 * Car modes with explicit values 0 to 7; REPLAY is zero and the default.
 */
using UnityEngine;



public enum CarMode{
	REPLAY = 0,
	BOT_MINE=1,
	GARAGE=2,
	PLAYER_PVP_MINE=3,
	PLAYER_PVP_REMOTE=4,
	BOT_REMOTE=5,
	PLAYER_DRAG_MINE=6,
	PLAYER_DRAG_BOT=7,
}
