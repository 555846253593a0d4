using System.Text;
using UnityEngine;

/// <summary>
/// Small helpers for the NGUI screens: localization keys, sprite and animation set-up.
/// </summary>
public static class UIHelper
{
	public enum AnimDir
	{
		FORWARD = 0,
		BACKWARD = 1
	}

	private static readonly int[] romanValues = new int[] { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };

	private static readonly string[] romanDigits = new string[] { "M", "CM", "D", "CD", "C", "XC", "L", "XL", "X", "IX", "V", "IV", "I" };

	public static string GetLocal(string key)
	{
		return Localization.instance.Get(key);
	}

	public static string GetCarName(S.CarModel model)
	{
		return UIHelper.GetLocal("UI_CAR_MODEL_" + model);
	}

	/// <summary>
	/// The label key is built from the lowercased part type, e.g. UI_UPGRADE_engine_LABEL.
	/// </summary>
	public static string GetElementName(S.TuningCat category)
	{
		return UIHelper.GetLocal("UI_UPGRADE_" + category.ToString().ToLower() + "_LABEL");
	}

	/// <summary>
	/// For example 4 gives "IV"; 0 gives an empty string.
	/// </summary>
	public static string ToRoman(int number)
	{
		StringBuilder result = new StringBuilder();
		for (int i = 0; i < UIHelper.romanValues.Length; i++)
		{
			while (number >= UIHelper.romanValues[i])
			{
				result.Append(UIHelper.romanDigits[i]);
				number -= UIHelper.romanValues[i];
			}
		}
		return result.ToString();
	}

	/// <summary>
	/// A sprite the atlas does not hold is replaced by the "no_icon" placeholder.
	/// </summary>
	public static string CheckSpriteName(UIAtlas atlas, string spriteName)
	{
		if (atlas.GetSprite(spriteName) == null)
		{
			RacingLog.LogWarning("Sprite " + spriteName + " not found in atlas " + atlas.name);
			return "no_icon";
		}
		return spriteName;
	}

	/// <summary>
	/// Turns the colliders of every button under root on or off, so the buttons take no clicks.
	/// </summary>
	public static void EnableButtons(GameObject root, bool isEnable)
	{
		foreach (Collider c in root.GetComponentsInChildren<Collider>())
		{
			c.enabled = isEnable;
		}
	}

	/// <summary>
	/// The scale that fits the transform's current size into box with its aspect ratio kept.
	/// </summary>
	public static float GetScaleAspect(Vector2 box, Transform target)
	{
		Vector3 size = target.localScale;
		return Mathf.Min(box.x / size.x, box.y / size.y);
	}

	/// <summary>
	/// True when the pointer is inside the camera's screen rectangle.
	/// </summary>
	public static bool IsClickOnScreen(Camera cam)
	{
		Vector3 pointer = Input.mousePosition;
		Rect rect = cam.pixelRect;
		return pointer.x >= rect.xMin && pointer.x <= rect.xMax && pointer.y >= rect.yMin && pointer.y <= rect.yMax;
	}

	/// <summary>
	/// Sets the play direction of the animation's clip; backward starts from the clip's end.
	/// </summary>
	public static void SetAnimationDir(Animation anim, UIHelper.AnimDir dir)
	{
		AnimationState state = anim[anim.clip.name];
		if (dir == UIHelper.AnimDir.FORWARD)
		{
			state.speed = 1f;
			state.normalizedTime = 0f;
		}
		else
		{
			state.speed = -1f;
			state.normalizedTime = 1f;
		}
	}

	/// <summary>
	/// Colours a progress bar by its value from 0 to 1: red at 0, yellow at 0.5, green at 1.
	/// </summary>
	public static void Value2Color(UISlicedSprite sprite, float value)
	{
		value = Mathf.Clamp01(value);
		if (value < 0.5f)
		{
			sprite.color = Color.Lerp(Color.red, Color.yellow, value * 2f);
		}
		else
		{
			sprite.color = Color.Lerp(Color.yellow, Color.green, (value - 0.5f) * 2f);
		}
	}
}
