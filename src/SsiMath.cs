using System;

public static class SsiMath
{
	/// <summary>
	/// "0aFF" gives { 0x0A, 0xFF }. A string that is not hex throws FormatException.
	/// </summary>
	public static byte[] ConvertHexStringToByteArray(string hex)
	{
		byte[] result = new byte[hex.Length / 2];
		for (int i = 0; i < result.Length; i++)
		{
			result[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
		}
		return result;
	}
}
