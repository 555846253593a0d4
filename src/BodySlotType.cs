/*
 * Names car body slots; NULL comes first, so it is the default.
 */
using UnityEngine;

public enum BodySlotType
{	
	NULL,
	SPOILER,
	HOOD,
	ROOF,
	FRONT,
	BACK,
	SIDE,
	WHEEL,
	BRAKES,
	PAINT,
	CAR
}
