using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using VK.Core;
using VK.JSApi;
using VK.VKApi;
using S;

public class SocialNetworkVKDebug : SocialNetworkVK
{
	public override void Init ()
	{
		// The key is read directly here because base Init is not called.
		signatureKey = System.Environment.GetEnvironmentVariable("GAME_SIGNATURE_KEY");
		// The uid joins the device name with the editor flag, so a device named Desk running in
		// the editor gets "DeskTrue".
		owner = new SocialUser { uid = SystemInfo.deviceName + Application.isEditor, firstname = SystemInfo.deviceName, lastname = Application.isEditor.ToString () };

		// The response uses numeric element names, so it goes through the same underscore rewrite
		// that FixXmlFormat applies to live data.
		string response = "<response>\r\n" +
			"<0 uid=\"36460\" first_name=\"Екатерина\" last_name=\"Петросян\" sex=\"2\" photo_medium=\"http://photos.example/friend0.jpg\" online=\"1\"/>\r\n\r\n" +
				"<1 uid=\"51828\" first_name=\"Маргарита\" last_name=\"Кряжманова\" sex=\"2\" photo_medium=\"http://photos.example/friend1.jpg\" online=\"0\"/>\r\n\r\n" +
				"<2 uid=\"53224\" first_name=\"Екатерина\" last_name=\"Лескина\" sex=\"2\" photo_medium=\"http://photos.example/friend2.jpg\" online=\"0\"/>\r\n\r\n" +
				"<3 uid=\"57854\" first_name=\"Test\" last_name=\"User\" sex=\"2\" photo_medium=\"http://photos.example/friend3.jpg\" online=\"0\"/>\r\n\r\n" +
				"<4 uid=\"91421\" first_name=\"Александра\" last_name=\"Зотова\" sex=\"2\" photo_medium=\"http://photos.example/friend4.jpg\" online=\"0\"/>\r\n\r\n" +
				"<5 uid=\"96340\" first_name=\"Варя\" last_name=\"Пчёлка\" sex=\"2\" photo_medium=\"http://photos.example/friend5.jpg\" online=\"0\"/>\r\n\r\n" +
				"<6 uid=\"117257\" first_name=\"Ольшанский\" last_name=\"Олаксандр\" sex=\"2\" photo_medium=\"http://photos.example/friend6.jpg\" online=\"1\"/>\r\n\r\n" +
				"<7 uid=\"118977\" first_name=\"Гайдаенко\" last_name=\"Наталья\" sex=\"1\" photo_medium=\"http://photos.example/friend7.jpg\" online=\"0\"/>\r\n\r\n" +
				"<8 uid=\"125272\" first_name=\"Илона\" last_name=\"Миркевич\" sex=\"2\" photo_medium=\"http://photos.example/friend8.jpg\" online=\"0\"/>\r\n\r\n" +
				"<9 uid=\"178585\" first_name=\"Александра\" last_name=\"Че\" sex=\"2\" photo_medium=\"http://photos.example/friend9.jpg\" online=\"0\"/>\r\n\r\n" +
				"<10 uid=\"218936\" first_name=\"Владимир\" last_name=\"Почебкин\" sex=\"2\" photo_medium=\"http://photos.example/friend10.jpg\" online=\"0\"/>\r\n" +
				"</response>";
		
		OnFriendsReceived(response);
	}

	public override Header.NetworkType NetworkId {
		get { return Header.NetworkType.SOC_SERV_VK_DEBUG; }
	}

	public override void GetUsers (string[] uids, System.Action<List<SocialUser>> onGetUsersDone)
	{
		StartCoroutine (FakeGetUsers (uids, onGetUsersDone));
	}

	IEnumerator FakeGetUsers (string[] uids, System.Action<List<SocialUser>> onGetUsersDone)
	{
		// The callback is delayed by four seconds, and the results keep the requested uid order,
		// so uid "42" yields lastname "42_ln".
		yield return new WaitForSeconds (4f);

		IEnumerable < SocialUser > users = uids.Select ((string uid) => new SocialUser { firstname = "Firstname", lastname = uid + "_ln", thumbnailurl = string.Empty, uid = uid });

		// Unlike the base VK lookup, each call's callback is invoked directly, with no shared map,
		// so repeated requests each receive their own result.
		onGetUsersDone.Invoke (users.ToList ());
	}

	public override void PostPhotoOnWall(Texture2D photo, string message, System.Action<bool, string> OnResponse)
	{
		RacingLog.Log("Mock: Photo was posted: " + message);
		// Success is reported immediately; nothing is uploaded and the photo is ignored.
		ActionsUtil.TryCall(OnResponse, true, "ok");
	}
}
