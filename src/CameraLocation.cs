/*
 * Camera locations stored in one byte, with DEFAULT as zero.
 */
using UnityEngine;
using Extentions.Fastest;



public enum CameraLocation : byte
{
	DEFAULT = 0x00,
	
	DOOR = 0x01,
	HOOD = 0x02,
	ROOF = 0x03,
	BACK = 0x04,
	FRONT = 0x05,
	WHEEL = 0x06,
	BACK_HOOD = 0x07,
	SPOILER = 0x08,
}
