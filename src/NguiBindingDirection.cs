/*
 * Sets which way a binding copies values: both ways, or one way only.
 */
using UnityEngine;

public enum NguiBindingDirection {
	TwoWay,
	ModelToViewOnly,
	ViewToModelOnly
}
