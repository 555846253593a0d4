/*
 * Prize kinds numbered implicitly from zero, from INGAME_MP through NITRO_CONSUMABLE at 8.
 */
using UnityEngine;
using Extentions.Fastest;


public enum PRIZE_ID {

	INGAME_MP, 
	REAL, 
	DURABILITY, 
	GAS, 
	VISUAL,
	TURBO, 
	INGAME_ABS, 
	BANK_OFFER,
	NITRO_CONSUMABLE
}
