/*
 * Status codes a response can carry: OK is 0, and the errors count up from 1.
 */
namespace S
{
	public enum ResponseCode
	{
		OK = 0,
		NOT_FOUND = 1,
		DATABASE_ERROR = 2,
		WRONG_SIGNATURE = 3,
		BANNED = 4,
		INVALID_SESSION_ID = 5
	}
}
