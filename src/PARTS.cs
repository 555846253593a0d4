/*
 * Numbers car parts and cosmetic items from 0 to 54 with explicit values, grouped in order as tech
 * parts, decals, paints, spoilers, and then front, side and back body pieces.
 */
using UnityEngine;
using System.Xml.Serialization;




	public enum PARTS
	{
		PISTONS = 0,
		COMPRESSOR = 1,
		CLUTCH = 2,
		TRANSMISSION = 3,
		EXHAUST = 4,
		AIR_FILTER = 5, 
		CRANKSHAFT = 6,
		CHIP = 7,
		NITRO = 8,
		SPARK_PLUG = 9,
		SUSPENSION = 10, 
		TYRE = 11, 
		BRAKES = 12, 
		SEATS = 13, 
		STEER_WHEEL = 14, 
		DECAL_BLACK_ALPHA = 15, 
		DECAL_ZOMBIE_01 = 16,
		DECAL_ZOMBIE_02 = 17,
		DECAL_ZOMBIE_03 = 18,
		PAINT_RED = 19, 
		PAINT_BLACK = 20, 
		PAINT_WHITE = 21, 
		SPOILER_01 = 22, 
		SPOILER_02 = 23, 
		/// <summary>
		/// Front, side and back pieces each run from 01 to 10 over ten consecutive values; for
		/// example, SIDE_01 = 34 and SIDE_10 = 43.
		/// </summary>
		FRONT_01 = 24, 
		FRONT_02 = 25, 
		FRONT_03 = 26, 
		FRONT_04 = 27, 
		FRONT_05 = 28, 
		FRONT_06 = 29, 
		FRONT_07 = 30, 
		FRONT_08 = 31, 
		FRONT_09 = 32, 
		FRONT_10 = 33, 
		SIDE_01 = 34, 
		SIDE_02 = 35, 
		SIDE_03 = 36, 
		SIDE_04 = 37, 
		SIDE_05 = 38, 
		SIDE_06 = 39, 
		SIDE_07 = 40, 
		SIDE_08 = 41, 
		SIDE_09 = 42, 
		SIDE_10 = 43, 
		BACK_01 = 44, 
		BACK_02 = 45, 
		BACK_03 = 46, 
		BACK_04 = 47, 
		BACK_05 = 48, 
		BACK_06 = 49, 
		BACK_07 = 50, 
		BACK_08 = 51, 
		BACK_09 = 52, 
		BACK_10 = 53,
		/// <summary>
		/// NULL takes the last value, 54, so default(PARTS) is PISTONS and not NULL.
		/// </summary>
		NULL=54
	}
