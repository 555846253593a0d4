using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Colours stored in the settings as 0xRRGGBBAA, the order NGUI writes colours in.
/// </summary>
public static class ColorUtils
{
	public static Color ColorFromUint(uint rgba)
	{
		return new Color(
			((rgba >> 24) & 0xFF) / 255f,
			((rgba >> 16) & 0xFF) / 255f,
			((rgba >> 8) & 0xFF) / 255f,
			(rgba & 0xFF) / 255f);
	}

	/// <summary>
	/// A hex string "RRGGBBAA", with or without a leading '#'; "RRGGBB" is taken as opaque.
	/// </summary>
	public static Color ColorFromUint(string hex)
	{
		hex = hex.TrimStart('#');
		if (hex.Length == 6)
		{
			hex += "FF";
		}
		return ColorUtils.ColorFromUint(uint.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture));
	}
}
