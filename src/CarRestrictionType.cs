/*
 * Three restriction kinds: by class, by one car model, or by two.
 */
using UnityEngine;

public enum CarRestrictionType
{
	ClassRestriction,
	SingleCarModelRestriction,
	DoubleCarModelRestriction
}
