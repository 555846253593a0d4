/*
 * Chooses whether a binding's first value comes from the model or the view.
 */
using UnityEngine;

public enum NguiBindingInitialValue {
	TakeFromModel,
	TakeFromView
}
