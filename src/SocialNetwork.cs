/*
 * Supplies default empty or no-op behaviour for user lookup, posting, payments and invites, which
 * platform subclasses override, along with a shared owner record and a ready gate. Signing
 * prepends a hash of key plus payload to the payload, and checking recomputes that hash from
 * everything after the first 16 bytes and compares.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using S;

public class SocialNetwork : MonoBehaviour, IInitDependent
{
	protected string signatureKey;
	protected DelayedInit delayedInit = new DelayedInit();
	protected SocialUser owner = new SocialUser();

	public virtual void Init ()
	{
		// Subclasses call this first and may replace the key afterwards.
		signatureKey = System.Environment.GetEnvironmentVariable("GAME_SIGNATURE_KEY");
	}

	public virtual SocialUser Owner {
		get { return owner; }
	}

	public virtual S.Header.NetworkType NetworkId {
		get { return Header.NetworkType.SOC_SERV; }
	}

	public virtual List<SocialUser> Friends {
		get { return new List<SocialUser>(); }
	}

	public virtual void GetUsers (string[] uids, System.Action<List<SocialUser>> onUsersLoaded) {	}

	public virtual void PostPhotoOnWall(Texture2D photo, string message, System.Action<bool, string> OnResponse)	{	}

	public virtual void ShowPaymentDialog(string type)	{	}

	public virtual void Post(SocialMessage message)	{	}

	public virtual void SendMessage(string targetUid, SocialMessage message)	{	}

	public virtual void ShowInviteDialog()	{	}

	public virtual void ReloadGame()	{ }

	public virtual byte[] AddSignature(byte[] data)
	{
		byte[] key = SsiMath.ConvertHexStringToByteArray(signatureKey);

		// Key bytes come first and the payload follows, and this concatenation is what gets
		// hashed; the returned array instead carries the hash followed by the payload.
		byte[] dataWithKey = new byte[key.Length + data.Length];
		key.CopyTo(dataWithKey, 0);
		data.CopyTo(dataWithKey, key.Length);
		
		byte[] hash = Md5.MD5byteArray(dataWithKey);
		
		byte[] hashWithData = new byte[hash.Length + data.Length];
		hash.CopyTo(hashWithData, 0);
		data.CopyTo(hashWithData, hash.Length);
		
		return hashWithData;
	}
	
	public virtual bool CheckSignature(byte[] signedData)
	{
		byte[] signatureInByteArray = new byte[16];
		
		// The first 16 bytes are treated as the received hash and everything after them as the
		// payload; input shorter than 16 bytes makes Array.Copy throw.
		System.Array.Copy(signedData, 0, signatureInByteArray, 0, signatureInByteArray.Length);
		
		byte[] dataInByteArray = new byte[signedData.Length - signatureInByteArray.Length];
		
		System.Array.Copy(signedData, signatureInByteArray.Length, dataInByteArray, 0, dataInByteArray.Length);
		
		byte[] calculatedSignature = AddSignature(dataInByteArray);
		
		byte[] trimmedCalculatedSignature = new byte[16];
		System.Array.Copy(calculatedSignature, 0, trimmedCalculatedSignature, 0, trimmedCalculatedSignature.Length);
		
		// Only the leading 16 bytes of the recomputed result are compared, so the payload copy
		// that AddSignature appends is ignored.
		return trimmedCalculatedSignature.SequenceEqual(signatureInByteArray);
	}

	public void CallAfterInit(System.Action callback) {
		delayedInit.CallAfterInit(callback);		
	}
}
