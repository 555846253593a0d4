/*
 * Provides the game's server layer: a base class holding the user profile and car helpers, a local
 * variant that keeps the profile in a file, and an online variant that exchanges framed, signed
 * binary messages over HTTP. Callers call Init on the chosen variant and queue work through
 * CallAfterInit until the subclass signals readiness through the shared DelayedInit. Save requests
 * are debounced for three seconds and then routed to the subclass's DoSave. Online requests are
 * encoded as length-prefixed header and body, signed, and posted to a servlet URL. Responses are
 * checked for signature, response code and build version before their body is decoded.
 */
#define DEBUG_CONSOLE	

using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using UnityEngine;

using C = Coherent.Supremacy.Client;
using SS = Coherent.Supremacy.Server;
using Coherent.Supremacy.Server;

public class Server : MonoBehaviour, IInitDependent
{
	/// <summary>
	/// Null until a subclass's Init loads, decodes or creates it; the car helpers dereference it
	/// directly, so they need a finished init.
	/// </summary>
	protected S.UserProfile _userProfile;
   
    /// <summary>
    /// Readiness signal shared with the subclasses: they call SendReadyNotification once the
    /// profile is available, and CallAfterInit forwards to it.
    /// </summary>
    protected DelayedInit delayedInit = new DelayedInit(); 
    /// <summary>
    /// When set, both save paths skip writing; ToggleReadOnlyMode sets it.
    /// </summary>
    protected bool readOnlyMode;
	
    virtual public DateTime ServerTime
    {
        get
        {
            // The base clock is local UTC; ServerOnline overrides it with time synced from
            // response headers.
            return DateTime.UtcNow;
        }
    }

	virtual public void Init()
	{       
	   
		// Subclasses call this first and then load their profile.
		DebugConsole.RegisterCommand("save", DebugSave);
	}
	
	private object DebugSave(string[] p)
	{
		Save();
		return "save done";
	}

    /// <summary>
    /// Raised by ServerOnline when a save request fails validation; it is null-checked before the
    /// call.
    /// </summary>
    public Action OnSaveFailed;

    /// <summary>
    /// True while a WaitForSave coroutine is pending, so repeated Save calls collapse into one
    /// write.
    /// </summary>
    bool isWaitForSave;
	
	/// <summary>
	/// Debounces saving: calls at 0 s, 1 s and 2 s start one coroutine, and a single DoSave runs
	/// about 3 s after the first call.
	/// </summary>
	public void Save()
	{
        if (!isWaitForSave)
        {
            StartCoroutine(WaitForSave());
            isWaitForSave = true;
        }
	}

    IEnumerator WaitForSave()
    {
        RacingLog.Log("Coroutine wait for save started");
        yield return new WaitForSeconds(3.0f);
        // Cleared before DoSave, so a Save issued during or after the write schedules a new one
        // instead of being ignored.
        isWaitForSave = false;

        DoSave();
    }

	/// <summary>
	/// Empty in the base class, so a save does nothing until a subclass overrides this.
	/// </summary>
	protected virtual void DoSave()
	{
	}
	
	virtual public void WriteReplay(TrackData replay)
	{
	}
	
	virtual public void RequestReplay(S.ReplayRequest req, Action<List<TrackData>> onReplayReady)
	{
        // The offline default answers at once with an empty list, so the caller still receives a
        // callback.
        onReplayReady(new List<TrackData>());
	}
	
	virtual public void GenericRequest<TRequestClass, TResponseClass>(string servlet, TRequestClass req, Action<TResponseClass> onResponse)
	{
        Debug.LogWarning("Skipping request (offline mode): " + servlet);
		// The offline answer is the default of the response type, which is null for reference
		// types.
		onResponse(default(TResponseClass));
	}
	
	public void CallAfterInit(System.Action callback)
	{
		delayedInit.CallAfterInit(callback);
	}

    public void ToggleReadOnlyMode(bool isOn)
	{
		RacingLog.Log("Server ReadOnly mode is "+isOn);
		readOnlyMode = isOn;
	}
	
	public S.UserProfile UserProfile
	{
		get
		{
			return _userProfile;
		}
	}
	
	public S.Car GetCarByModel(S.CarModel model)
	{
		// Returns the first owned car of the model, or null if none matches.
		S.Car result = null;
		
		foreach(S.Car car in _userProfile.cars)
		{
			if (car.model == model)
			{
				result = car;
				break;
			}
		}
		
		return result;
	}
	
	public S.Car GetActiveCar()
	{
		foreach(S.Car car in _userProfile.cars)
		{
			// Compares against Global.UserProfile's active car, not against _userProfile; returns
			// null when no owned car matches.
			if (car.model == Global.UserProfile.activeCar)
			{
				return car;
			}
		}

		return null;
	}

	public S.TuningCat RandomCarColor(S.CarModel mdl)
	{
        // Picks one paint entry among those GameSettings defines for this model and returns its
        // part category.
        var carPaints = GameSettings.instance.PaintTuningElementData.Where(el => el.car == mdl);
        PaintTuningElementData randPaintData = carPaints.PickRandom();
		return randPaintData.partType;
	}
	
	public S.TuningCat DefaultCarColor(S.CarModel mdl)
	{
		// Ignores the model: every car gets dark grey.
		return S.TuningCat.COLOR_DARK_GREY;
	}

    public S.Car CreateDefaultCar(S.CarModel mdl)
    {
        // Goes through Global.Server, so the global instance chooses the colour, not necessarily
        // this one.
        S.TuningCat color = Global.Server.DefaultCarColor(mdl);
        return CreateDefaultCar(mdl, color);
    }
	
	public S.Car CreateDefaultCar(S.CarModel mdl, S.TuningCat color)
	{
		S.Car car = new S.Car();
		
		car.model = mdl;
		
		// Default rim, tire and spoiler plus the colour, each at level 1.
		AddPartToCarData(car, S.TuningCat.RIM_DEFAULT, 1);
		AddPartToCarData(car, S.TuningCat.TIRE_DEFAULT, 1);
		AddPartToCarData(car, S.TuningCat.SPOILER_DEFAULT, 1);
		AddPartToCarData(car, color, 1);
		
		return car;
	}

    public S.Car CreateTutorialCar()
    {
        S.Car car = new S.Car();

        car.model = Global.TutorialManager.tutorialCar;

        // The tutorial model and part list come from the tutorial manager; every part is added at
        // level 1.
        foreach (var part in Global.TutorialManager.tutorialCarTuning)
        {

            int partLevel = 1;
            AddPartToCarData(car, part, partLevel);
        }

        return car;
    }
	
	public S.Car CreateRandomCar(S.CarModel mdl, List<S.TuningElementData> tuning)
	{
		S.Car car = new S.Car();

		car.model = mdl;

		// Copies the category and level of each given element; an empty list gives a car with no
		// parts.
		foreach (S.TuningElementData tuningElement in tuning)
		{
			AddPartToCarData(car, tuningElement.category, tuningElement.level);
		}
		
		return car;
	}
	
	/// <summary>
	/// Records the part in both installedParts and ownedParts, so every car built here starts with
	/// all it owns fitted.
	/// </summary>
	private void AddPartToCarData(S.Car car, S.TuningCat partType, int level)
	{
		S.TuningElementData tuningData = new S.TuningElementData();
		
		tuningData.category = partType;		
		tuningData.level = level;
		car.installedParts.Add(tuningData);
		car.ownedParts.Add(tuningData);
	}
	
	public S.Car GetOrCreatePlayerCar()
	{
		S.Car playerCar = GetCarByModel(_userProfile.activeCar);
		
		// A new online user's active car is CarModel.NULL, so no owned car matches and a tutorial
		// car is built, reported to the tutorial manager and appended. activeCar itself is not
		// changed here.
		if (playerCar == null)
		{
            playerCar = CreateTutorialCar();
            
			Global.TutorialManager.OnTutorialCarCreated();

			_userProfile.cars.Add(playerCar);
		}
		
		return playerCar;
	}

	public void RemoveCar(S.Car carToRemove)
	{
		// List.Remove drops only the first equal entry and leaves the list unchanged if none
		// matches.
		_userProfile.cars.Remove(carToRemove);
	}

    public virtual IEnumerator RequestUsersName(string[] uids, Action<List<SocialUser>> onUsersLoaded)
    {
        // The base yields once and never calls onUsersLoaded; ServerOnline overrides this with a
        // web lookup.
        yield return null;
    }


    protected void Log(string message)
    {
        // Debug logging is gated by Global.instance.isServerDebug, while error paths call
        // RacingLog directly.
        if (Global.instance.isServerDebug)
        {
            RacingLog.Log(message);
        }
    }
	
}



public class ServerLocal : Server
{
	override public void Init()
	{
		base.Init();
		
		// Any failure to open or deserialize the file, a missing file included, falls back to a
		// fresh profile with zero currencies, level 1, garage size 2 and a preset active car.
		try
		{
			using(FileStream file = File.OpenRead(FileName))
			{
                _userProfile = SerializerUtils.Deserialize<S.UserProfile>(file);
			}
        }
		catch(System.Exception e)
		{
			RacingLog.Log("Error reading user data (" + e.Message + ") creating new");

            _userProfile = new S.UserProfile();
            _userProfile.player = new S.Player();
            _userProfile.player.Ingame = new S.SecuredInt(0);
            _userProfile.player.Real = new S.SecuredInt(0);
            _userProfile.player.Fuel = new S.SecuredInt(0);
            _userProfile.player.Level = new S.SecuredInt(1);
            _userProfile.player.Exp = new S.SecuredInt(1);
            _userProfile.GarageSize = new S.SecuredInt(2);
            _userProfile.player.nitroAmount = new S.SecuredInt(0);

            _userProfile.activeCar = S.CarModel.MERCEDES_S65_AMG_COUPE;
        }
		// Readiness is signalled even after the fallback, because a usable profile exists either
		// way.
		StartCoroutine(SendReadyNotification());
	}

    IEnumerator SendReadyNotification()
    { //for properly orders initialization of components
		yield return new WaitForSeconds(0.1f);
		delayedInit.SendReadyNotification();
        Log("ServerLocal init done");
    }
	
	protected override void DoSave()
	{   
        base.DoSave();
		
		// A save that fires before the 0.1 s ready delay has passed, or while read-only, is
		// dropped rather than retried.
		if (!delayedInit.IsInitDone || readOnlyMode) return;
		
		try
		{
			Log("Write save to file: " + FileName);

			// Serialized before File.Create truncates the old save, so a failure during serialization
			// keeps the old file.
			byte[] raw = SerializerUtils.Serialize<S.UserProfile>(_userProfile);
			using(FileStream file = File.Create(FileName))
			{
				file.Write(raw, 0, raw.Length);
			}
		}
		catch(System.Exception e)
		{
			// Failures are only logged; this path does not raise OnSaveFailed.
			RacingLog.LogError("Can't save to disk: " + e.Message);
		}

        Log("ServerLocal save done");
	}
	
	/// <summary>
	/// The same file under the platform's persistent data folder is read by Init and overwritten by
	/// DoSave.
	/// </summary>
	private string FileName
	{
		get
		{
			return Application.persistentDataPath + "/gamedata7.bin";
		}
	}
}





public class ServerOnline : Server
{
	/// <summary>
	/// Byte count of the signature that leads every response; DecodeHeader and GetMessageBodyIndex
	/// skip past it.
	/// </summary>
	const int SIGNATURE_LENGTH = 16;
	
	public Action OnConnectionStart;
	/// <summary>
	/// OnConnectionEnd fires once the init request gets a transport-level answer, before its
	/// content is validated.
	/// </summary>
	public Action OnConnectionEnd;
	SocialNetwork socialNetwork;
	ServerSyncedTime serverTime;
	bool isConnecting;
	/// <summary>
	/// Sent in every request header; it starts at 1 and is replaced by the sessionId from the init
	/// response.
	/// </summary>
	int currentSessionId = 1;
	
	public override DateTime ServerTime
    {
        get
        {
            // Init must run first, since serverTime is created there.
            return serverTime.TimeNow;
        }
    }

	public override void RequestReplay(S.ReplayRequest req, Action<List<TrackData>> onReplayReady)
	{
		StartCoroutine(RequestReplayFromWeb(req, onReplayReady));
	}
	
	IEnumerator RequestReplayFromWeb(S.ReplayRequest req, Action<List<TrackData>> onReplayReady)
	{
		// Framed with EncodeMessage but not signed.
		byte[] requestData = EncodeMessage(req);
		
		WWW loadRequest = new WWW(Global.instance.dynamicServerUrl + "requestreplay", requestData);
		
		yield return loadRequest;

		if (loadRequest.error != null)
		{
			RacingLog.LogError("Can't request replay " + loadRequest.error);
            onReplayReady(new List<TrackData>());
		}
		else
		{
			Log("Replay request done");
			
			// The reply is read as a bare ReplayResponse, with no signature or header, and does
			// not go through ProcessRequest.
			if (loadRequest.bytes.Length > 0)
			{
				// Convert bytes to stream
				Stream stream = new MemoryStream(loadRequest.bytes);

                var tracksDataServer = SerializerUtils.Deserialize<S.ReplayResponse>(stream);

                onReplayReady(tracksDataServer.ToClientReplayResonse());
			}
			else
            {
                onReplayReady(new List<TrackData>());
			}
		}
	}
	
	public override void WriteReplay(TrackData replay)
	{
		base.WriteReplay(replay);
		
		// Fire-and-forget: the outcome is only logged and nothing reports back to the caller.
		StartCoroutine(WriteReplayToWeb(replay));
	}

	private IEnumerator WriteReplayToWeb(TrackData replay)
	{
        var serverTrackData = replay.ToServerTrackData();
		byte[] requestData = EncodeMessage(serverTrackData);
		
		WWW request = new WWW(Global.instance.dynamicServerUrl + "writereplay", requestData);
		
		yield return request;

		if (request.error != null)
		{
			RacingLog.LogError("Can't save replay: " + request.error);
		}
		else
		{
			Log("Replay saved");
		}
	}
	
	public bool IsConnecting
	{
		get
		{
			return isConnecting;
		}
	}
	
	override public void Init()
	{
		base.Init();

		// The guard makes a repeated Init reuse the clock component instead of adding a second one
		// and a second desync subscription.
		if (serverTime == null)
		{
			serverTime = gameObject.AddComponent<ServerSyncedTime>();
			// Clock desync is reported through the same critical-error popup as connection
			// failures.
			serverTime.OnTimeDesync += ShowErrorMessage;
		}

		// SocialNetwork must already be on this GameObject, because encoding reads its owner uid
		// and network id and signs through it.
		socialNetwork = gameObject.GetComponent<SocialNetwork>();

		// Cleared only when the init response validates; after a validation failure it stays true.
		isConnecting = true;

		StartCoroutine(InitFromWeb());

		ActionsUtil.TryCall(OnConnectionStart);
	}

    void OnDestroy()
	{
		// Undoes Init's subscription and removes the clock component that Init added.
		if (serverTime != null)
		{
			serverTime.OnTimeDesync -= ShowErrorMessage;
			Destroy(serverTime);
		}
	}

	bool ProcessRequest(WWW loadRequest)
	{
		// True means the payload arrived, is signed and carries an accepted header.
		if (! CheckRequestForErrors(loadRequest))
		{
			return false;
		}	

		return true;
	}
       
	/// <summary>
	/// Checks run in order and stop at the first failure, each showing a critical popup: transport
	/// error, empty payload, signature, response code, build version, then the ban list. The
	/// response-code step also syncs the clock and may create a default user. Only the
	/// transport-error branch disposes the request here.
	/// </summary>
	bool CheckRequestForErrors(WWW loadRequest)
	{
        RacingLog.Log("check " + loadRequest.url);
		if (loadRequest.error != null) 
		{
			ShowErrorMessage("UI_ERROR_INFO_SERVER_CONNECT");
			loadRequest.Dispose();
			return false;
		}
		
		if (loadRequest.bytes.Length > 0)
		{
			if (! socialNetwork.CheckSignature(loadRequest.bytes))
			{
                ShowErrorMessage(UIHelper.GetLocal("UI_ERROR_INFO_WRONG_SIGNATURE"));
                return false;
			}

			S.ResponseHeader responseHeader = DecodeHeader<S.ResponseHeader>(loadRequest.bytes);
			
			if (!ProcessHeaderResponseCode(responseHeader)) return false;	
			if (!CheckBuldVersion(responseHeader)) 
			{
				PopupScreenFactory.ShowUpdateScreen(
                    "UI_ERROR_LABEL_CONNECTION",
					UIHelper.GetLocal("UI_ERROR_INFO_WRONG_VERSION"));
				
				return false;
			}
			if (!CheckBanList()) return false;
		}
		else
		{
            ShowErrorMessage(UIHelper.GetLocal("UI_ERROR_INFO_EMPTY_PACKET"));
            return false;
		}
		
		return true;		
	}

	bool CheckBuldVersion(S.ResponseHeader responseHeader)
	{
		// Exact equality: any difference between the server and client build sends the player to
		// the update screen.
		return responseHeader.buildVersion == Global.instance.buildVersion;
	}
	
	bool CheckBanList()
	{
		return true;
	}

	IEnumerator InitFromWeb()
	{
		// The init request has no payload of its own; the identity travels in the header.
		byte[] requestData = EncodeAndSignMessage<object>(null);
		WWW loadRequest = new WWW(Global.instance.dynamicServerUrl + "initdata", requestData);

		yield return loadRequest;

        // Transport errors are retried every 2 seconds with the same signed bytes and no limit;
        // only a response that arrives ends the loop.
        while (loadRequest.error != null)
        {
            yield return new WaitForSeconds(2);

            loadRequest = new WWW(Global.instance.dynamicServerUrl + "initdata", requestData);

            yield return loadRequest;
        }

		ActionsUtil.TryCall(OnConnectionEnd);
		
		if (ProcessRequest(loadRequest))
		{
			// ProcessRequest has already run ProcessHeaderResponseCode, which fills _userProfile
			// with a default user on NOT_FOUND; this null check keeps that user instead of
			// decoding the body.
			if (_userProfile == null)
			{
				_userProfile = DecodeMessage<S.UserProfile>(loadRequest.bytes);
				UserProfileConverter.CheckProfileVersion();
			}

			// Later requests carry this id; the init request itself was sent with the starting
			// value.
			currentSessionId = DecodeHeader<S.ResponseHeader>(loadRequest.bytes).sessionId;

			// Readiness is signalled only after a fully validated response; a failure leaves init
			// pending with the error popup shown.
			delayedInit.SendReadyNotification();
			isConnecting = false;
		}
	}
	
	bool ProcessHeaderResponseCode(S.ResponseHeader header)
	{
		// The clock syncs from every checked header before branching, so MakeDefaultUser on
		// NOT_FOUND reads server time.
		serverTime.SyncTime(header);
		switch (header.responseCode) 
		{
			case S.ResponseCode.OK:	
				return true;

			case S.ResponseCode.NOT_FOUND:
				// NOT_FOUND counts as success: a new user is built locally and saved on a later
				// save.
				RacingLog.Log("User not found, making new one");
				MakeDefaultUser();

                return true;

			case S.ResponseCode.DATABASE_ERROR:
                ShowErrorMessage(string.Format(UIHelper.GetLocal("UI_ERROR_INFO_DATABASE_ERROR"), header.responseMessage));
                return false;

            case S.ResponseCode.WRONG_SIGNATURE:
                ShowErrorMessage(UIHelper.GetLocal("UI_ERROR_INFO_WRONG_SIGNATURE"));
	           	return false;
                
            case S.ResponseCode.BANNED:
                ShowErrorMessage(string.Format(UIHelper.GetLocal("UI_ERROR_INFO_USER_IS_BANNED"), header.responseMessage));
		        return false;

			case S.ResponseCode.INVALID_SESSION_ID:
                ShowErrorMessage(UIHelper.GetLocal("UI_ERROR_INFO_INVALID_SESSION_ID"));
				return false;

			default:
                ShowErrorMessage("Error: invalid response code: " + header.responseCode + " " + header.responseMessage);
                return false;
		}
	}
	
	void ShowErrorMessage(string message)
	{
        // Also the handler for clock desync events.
        PopupScreenFactory.ShowCriticalErrorScreen("UI_ERROR_LABEL_CONNECTION", message);

        RacingLog.LogError("Connection error: " + message);
    }
	
	void MakeDefaultUser()
	{
		Log("Make default user");

		_userProfile = new S.UserProfile();
		_userProfile.player = new S.Player();
		// Online new users start with 6 fuel, garage size 0 and 0 experience, unlike ServerLocal's
		// fallback profile.
		_userProfile.player.Fuel = new S.SecuredInt(6);
		_userProfile.player.Level = new S.SecuredInt(1);
		_userProfile.player.Ingame = new S.SecuredInt(0);
		_userProfile.player.Real = new S.SecuredInt(0);
		_userProfile.player.Exp = new S.SecuredInt(0);
		_userProfile.GarageSize = new S.SecuredInt(0);
		_userProfile.player.nitroAmount = new S.SecuredInt(0);
		// No active car yet: the menu's first setup gives the tutorial car.
		_userProfile.activeCar = S.CarModel.NULL;
        _userProfile.dataVersion = Global.instance.userProfileDataVersion;

        // The daily bonus timestamp is midnight of the current server date: a server time of 14:30
        // becomes 00:00 of that day, as a Unix timestamp.
        _userProfile.player.dailyBonusTimestamp 
            = TimeUtils.ConvertToUnixTimestamp(new DateTime(ServerTime.Year, ServerTime.Month, ServerTime.Day, 0, 0, 0));

        GameStatistics.RegisterNewUser();
	}
	
	protected override void DoSave()
	{
        base.DoSave();
		// Only read-only mode blocks the upload here; readiness is not checked.
		if (!readOnlyMode) StartCoroutine(SaveToWeb());
	}
	
	IEnumerator SaveToWeb()
	{
		byte[] requestData = EncodeAndSignMessage(_userProfile);
		
		WWW saveRequest = new WWW(Global.instance.dynamicServerUrl + "savedata", requestData);
		
		yield return saveRequest;
		
		// By this point ProcessRequest has already shown the error popup; the failure is reported
		// through OnSaveFailed and nothing is retried.
		if (!ProcessRequest(saveRequest))
		{			
            if (OnSaveFailed != null)
                OnSaveFailed();

			saveRequest.Dispose();
			RacingLog.Log("Save failed");
		}
		else
		{
            RacingLog.Log("Save succeed");
		}
    }

	
	public override IEnumerator RequestUsersName(string[] uids, Action<List<SocialUser>> onUsersLoaded)
	{
        S.UsersNameDataRequest sendingMessage = new S.UsersNameDataRequest();
        sendingMessage.uid.AddRange(uids);

        byte[] requestData = EncodeAndSignMessage(sendingMessage);

        WWW request = new WWW(Global.instance.dynamicServerUrl + "usersnametoken", requestData);

        yield return request;

        if (ProcessRequest(request))
        {
            S.UsersNameDataResponse result = DecodeMessage<S.UsersNameDataResponse>(request.bytes);

            var users = new List<SocialUser>();

            // The reply uses parallel lists, read at the same index: uid, name, avatar and
            // networkType.
            int count = result.uid.Count;
            int requestedCount = uids.Length;

            // On a count mismatch the coroutine ends without calling onUsersLoaded, so the caller
            // gets no answer.
            if (count != requestedCount)
            {
                Debug.LogError("Requested: " + requestedCount + ", received: " + count);

                yield break;
            }

            for (int i = 0; i < count; i++)
            {
                // Entries from a network other than the current social network are skipped, so the
                // list can be shorter than uids.
                var service = Global.instance.socialNetwork.NetworkId == result.networkType[i] ? Global.instance.socialNetwork : null;
                if (service != null)
                {
                    var user = SocialServicesUtility.CreateSocialUser(result.name[i], result.avatar[i], service);
                    user.uid = result.uid[i];

                    users.Add(user);
                }
            }

            if (onUsersLoaded !=null) 
                onUsersLoaded(users);

            request.Dispose();
        }
        else
        {
            RacingLog.LogError("Cant load users names=(");
        }
	}
	
	
	public override void GenericRequest<TRequestClass, TResponseClass>(string servlet, TRequestClass req, Action<TResponseClass> onResponse)
	{
		StartCoroutine(GenericRequestFromWeb<TRequestClass, TResponseClass>(servlet, req, onResponse));
	}


    IEnumerator GenericRequestFromWeb<TRequestClass, TResponseClass>(string servlet, TRequestClass req, Action<TResponseClass> onResponse)
	{
		byte[] requestData = EncodeAndSignMessage<TRequestClass>(req);

		WWW request = new WWW(Global.instance.dynamicServerUrl + servlet, requestData);
		
		yield return request;

		// onResponse runs only when validation passes; a failed request logs and never calls it,
		// unlike the offline base, which answers with the default.
		if (ProcessRequest(request))
		{
			onResponse(DecodeMessage<TResponseClass>(request.bytes));
			request.Dispose();
		}
		else
		{
			RacingLog.LogError("Request failed");
		}
	}
	

    // encodes message 
    byte[] EncodeAndSignMessage<T>(T body)
    {
        // Frames the body with EncodeMessage, then passes the framed bytes to
        // SocialNetwork.AddSignature.
        byte[] encodedMessage = EncodeMessage(body);

        return socialNetwork.AddSignature(encodedMessage);
    }


    /// <summary>
    /// Wire layout: 4-byte header length, header, 4-byte body length, body. Each length goes
    /// through SwapEndianness before BinaryWriter writes it little-endian, so on little-endian
    /// hosts a 5-byte header goes out as 00 00 00 05.
    /// </summary>
    byte[] EncodeMessage<U>(U body)
    {
        // The header identifies the sender by social network owner uid, network id and the
        // currentSessionId held at encoding time.
        byte[] header = SerializerUtils.Serialize<S.Header>(new S.Header() { userId = socialNetwork.Owner.uid, networkType = socialNetwork.NetworkId, sessionId = currentSessionId });
        byte[] bodyEncoded = SerializerUtils.Serialize<U>(body);



        byte[] rawRequest = new byte[0];

        using (MemoryStream memStream = new MemoryStream())
        {
            using (BinaryWriter binWriter = new BinaryWriter(memStream))
            {
                binWriter.Write(SwapEndianness(header.Length));
                binWriter.Write(header);
                binWriter.Write(SwapEndianness(bodyEncoded.Length));
                binWriter.Write(bodyEncoded);
            }

            rawRequest = memStream.ToArray();
        }

        return rawRequest;
    }


	/// <summary>
	/// Response layout: SIGNATURE_LENGTH signature bytes, 4-byte big-endian header length, header,
	/// then the body segment read by DecodeMessage. The copied signature is unused here; both
	/// callers verify it first through CheckSignature.
	/// </summary>
	HeaderType DecodeHeader<HeaderType>(byte[] message)
	{
		int readIndex = 0;
		
		byte[] signatureOfMessageWithHeaderAndError = new byte[SIGNATURE_LENGTH];
		Array.Copy(message, 0, signatureOfMessageWithHeaderAndError, 0, signatureOfMessageWithHeaderAndError.Length);
		readIndex += signatureOfMessageWithHeaderAndError.Length;
		
		int segmentLength = SwapEndianness(BitConverter.ToInt32(message, readIndex));
		readIndex += 4;
		
		byte[] segmentBytes = new byte[segmentLength];
		Array.Copy(message, readIndex, segmentBytes, 0, segmentLength);
		readIndex += segmentLength;
		
		return SerializerUtils.Deserialize<HeaderType>(segmentBytes);
	}

	BodyType DecodeMessage<BodyType>(byte[] message)
	{
		// With a 10-byte header, GetMessageBodyIndex returns 16 + 4 + 10 = 30, so the body length
		// is read from bytes 30 to 33 and the body starts at 34.
		int readIndex = GetMessageBodyIndex(message);
		
		int messageBodyLenght = SwapEndianness(BitConverter.ToInt32(message, readIndex));
		readIndex += 4;
		
		byte[] messageBodyBytes = new byte[messageBodyLenght];
		Array.Copy(message, readIndex, messageBodyBytes, 0, messageBodyLenght);
		readIndex += messageBodyLenght;

		return SerializerUtils.Deserialize<BodyType>(messageBodyBytes);
	}
	
	int GetMessageBodyIndex(byte[] message)
	{
		int headerBytesLength = SwapEndianness(System.BitConverter.ToInt32(message, SIGNATURE_LENGTH));
		return SIGNATURE_LENGTH + 4 + headerBytesLength;
	}

	int SwapEndianness(int inValue)
	{
		// Reverses the byte order of an int, converting between the big-endian wire lengths and
		// BitConverter's host order; applying it twice returns the input.
		byte [] bytes = BitConverter.GetBytes(inValue);
		Array.Reverse(bytes);
		return BitConverter.ToInt32(bytes, 0);
	}
}
