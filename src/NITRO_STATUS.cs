/*
 * Nitro states; NULL is 0, so FULL through ACTIVE take the values 1 to 5.
 */
using System.Xml.Serialization;



	public enum NITRO_STATUS
	{
		NULL = 0,
		FULL,
		EMPTY,
		REGEN,
		IDLE,
		ACTIVE
	}
