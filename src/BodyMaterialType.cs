/*
 * Three body material kinds; NONE is zero, the default value.
 */
using UnityEngine;



public enum BodyMaterialType
{
	NONE,
	TEXTURE,
	MATERIAL
}
