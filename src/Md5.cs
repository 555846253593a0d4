/*
 * Hashes a byte array with MD5 and returns the 16-byte digest.
 */
using System.Security.Cryptography;

public static class Md5
{
	public static byte[] MD5byteArray(byte[] data)
	{
		using (MD5 md5 = MD5.Create())
		{
			return md5.ComputeHash(data);
		}
	}
}
