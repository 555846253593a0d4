/*
 * Two gender values written as hex literals: MALE is 0 and FEMALE is 1.
 */
using UnityEngine;



public enum Gender
{
	MALE = 0x0,
	FEMALE = 0x1,
}
