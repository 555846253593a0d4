// Stand-in for the game's server: a small local HTTP server that answers ServerOnline's requests in its wire format.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;

/// <summary>
/// Keeps profiles, season XP, track times and replays in memory while it runs. The game reaches it
/// through http_proxy, so every host the code names comes here; level bundles have blank content.
/// </summary>
public class GameServer
{
	const int SIGNATURE_LENGTH = 16;

	/// <summary>
	/// The game build this server serves (Global.buildVersion).
	/// </summary>
	const int BuildVersion = 1;

	readonly HttpListener listener = new HttpListener();
	readonly byte[] key;
	readonly Dictionary<string, S.UserProfile> profiles = new Dictionary<string, S.UserProfile>();
	readonly Dictionary<string, S.Header.NetworkType> networks = new Dictionary<string, S.Header.NetworkType>();
	readonly Dictionary<string, int> sessions = new Dictionary<string, int>();
	readonly Dictionary<(int, string), int> seasonExp = new Dictionary<(int, string), int>();
	readonly Dictionary<(string, string), float> trackTimes = new Dictionary<(string, string), float>();
	readonly List<S.TrackData> replays = new List<S.TrackData>();
	int lastSessionId;

	public GameServer(int port, string keyHex)
	{
		this.key = SsiMath.ConvertHexStringToByteArray(keyHex);
		// A proxied request names the game's host, which only a wildcard prefix takes.
		this.listener.Prefixes.Add("http://+:" + port + "/");
	}

	public static void Main(string[] args)
	{
		GameServer server = new GameServer(int.Parse(args[0]), Environment.GetEnvironmentVariable("GAME_SIGNATURE_KEY"));
		server.Start();
		Console.WriteLine("Game server stand-in on port " + args[0]);
		Thread.Sleep(Timeout.Infinite);
	}

	public void Start()
	{
		this.listener.Start();
		new Thread(this.Listen) { IsBackground = true }.Start();
	}

	public void Stop()
	{
		lock (this)
		{
			this.listener.Close();
		}
	}

	void Listen()
	{
		while (this.listener.IsListening)
		{
			try
			{
				HttpListenerContext context = this.listener.GetContext();
				MemoryStream request = new MemoryStream();
				context.Request.InputStream.CopyTo(request);
				string path = context.Request.Url.AbsolutePath;
				byte[] answer;
				lock (this)
				{
					if (!this.listener.IsListening)
					{
						// Stopped while the request was read: its body may be cut off.
						return;
					}
					answer = context.Request.HttpMethod == "GET"
						? (path.StartsWith("/racing/") && path.EndsWith(".unity3d") ? new byte[0] : null)
						: this.Answer(path.Substring(path.LastIndexOf('/') + 1), request.ToArray());
				}
				Console.WriteLine(context.Request.HttpMethod + " " + context.Request.Url + (answer == null ? " not found" : ""));
				context.Response.StatusCode = answer == null ? 404 : 200;
				if (answer != null)
				{
					context.Response.OutputStream.Write(answer, 0, answer.Length);
				}
				context.Response.Close();
			}
			catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException)
			{
				// Closed by Stop.
				return;
			}
		}
	}

	byte[] Answer(string servlet, byte[] request)
	{
		// Replays go unsigned, and their answer is the bare body.
		bool signed = servlet != "requestreplay" && servlet != "writereplay";
		int index = signed ? SIGNATURE_LENGTH : 0;
		S.Header header = Segment<S.Header>(request, ref index);
		int bodyIndex = index;
		T Body<T>()
		{
			return Segment<T>(request, ref bodyIndex);
		}

		if (servlet == "requestreplay")
		{
			S.ReplayRequest ask = Body<S.ReplayRequest>();
			S.ReplayResponse found = new S.ReplayResponse();
			found.tracks.AddRange(this.replays.Where(r => r.trackName == ask.trackName && r.laps == ask.laps).OrderBy(r => r.totalTime).Take(1));
			return SerializerUtils.Serialize(found);
		}
		if (servlet == "writereplay")
		{
			this.replays.Add(Body<S.TrackData>());
			return new byte[0];
		}
		if (!this.Sign(request.Skip(SIGNATURE_LENGTH).ToArray()).Take(SIGNATURE_LENGTH).SequenceEqual(request.Take(SIGNATURE_LENGTH)))
		{
			return this.Response(S.ResponseCode.WRONG_SIGNATURE, 0, new S.EmptyResponse());
		}
		string user = header.userId;
		if (servlet == "initdata")
		{
			this.sessions[user] = ++this.lastSessionId;
			this.networks[user] = header.networkType;
			return this.profiles.TryGetValue(user, out S.UserProfile stored)
				? this.Response(S.ResponseCode.OK, this.lastSessionId, stored)
				: this.Response(S.ResponseCode.NOT_FOUND, this.lastSessionId, new S.EmptyResponse());
		}
		if (!this.sessions.TryGetValue(user, out int session) || session != header.sessionId)
		{
			return this.Response(S.ResponseCode.INVALID_SESSION_ID, header.sessionId, new S.EmptyResponse());
		}

		S.ResponseExpTop top = new S.ResponseExpTop();
		switch (servlet)
		{
			case "savedata":
				this.profiles[user] = Body<S.UserProfile>();
				break;
			case "settrackrecord":
				S.SetTrackRecord record = Body<S.SetTrackRecord>();
				if (!this.trackTimes.TryGetValue((record.trackName, user), out float best) || record.time < best)
				{
					this.trackTimes[(record.trackName, user)] = record.time;
				}
				break;
			case "addexpinseason":
				S.SetExpInSeason exp = Body<S.SetExpInSeason>();
				this.seasonExp[(exp.season, user)] = this.seasonExp.GetValueOrDefault((exp.season, user)) + exp.exp;
				break;
			case "requestexptopall":
				S.RequestExpTop expTop = Body<S.RequestExpTop>();
				top.rows.AddRange(Ranked(expTop.onlySeason ? this.SeasonTop(expTop.season) : this.AllTimeTop(), expTop.onlyFriends, expTop.friends)
					.Skip(expTop.firstRow).Take(expTop.rowsCount));
				break;
			case "requesttracktop":
				S.RequestTrackRecords trackTop = Body<S.RequestTrackRecords>();
				top.rows.AddRange(Ranked(this.TrackTop(trackTop.trackName), trackTop.onlyFriends, trackTop.friends)
					.Skip(trackTop.firstRow).Take(trackTop.rowsCount));
				break;
			case "getpositioninseasontop":
				S.RequestPlayerPositionInSeasonTop inSeason = Body<S.RequestPlayerPositionInSeasonTop>();
				top.rows.AddRange(Ranked(this.SeasonTop(inSeason.season), inSeason.onlyFriends, inSeason.friends).Where(row => row.playerId == user));
				break;
			case "getpositioninalltimetop":
				S.RequestPlayerPositionInAllTimeTop inAllTime = Body<S.RequestPlayerPositionInAllTimeTop>();
				top.rows.AddRange(Ranked(this.AllTimeTop(), inAllTime.onlyFriends, inAllTime.friends).Where(row => row.playerId == user));
				break;
			case "getpositionintracktop":
				S.RequestPlayerPositionInTrackTop inTrack = Body<S.RequestPlayerPositionInTrackTop>();
				top.rows.AddRange(Ranked(this.TrackTop(inTrack.trackName), inTrack.onlyFriends, inTrack.friends).Where(row => row.playerId == user));
				break;
			case "usersnametoken":
				S.UsersNameDataResponse names = new S.UsersNameDataResponse();
				foreach (string uid in Body<S.UsersNameDataRequest>().uid.Where(this.profiles.ContainsKey))
				{
					names.uid.Add(uid);
					names.name.Add(this.profiles[uid].userName);
					names.avatar.Add(string.Empty);
					names.networkType.Add(this.networks[uid]);
				}
				return this.Response(S.ResponseCode.OK, session, names);
			default:
				return null;
		}
		return this.Response(S.ResponseCode.OK, session, top);
	}

	IEnumerable<S.ResponseExpTopRow> SeasonTop(int season)
	{
		return this.seasonExp.Where(score => score.Key.Item1 == season).OrderByDescending(score => score.Value)
			.Select(score => this.Row(score.Key.Item2, score.Value, 0f));
	}

	IEnumerable<S.ResponseExpTopRow> AllTimeTop()
	{
		return this.profiles.Keys.Select(user => this.Row(user, this.profiles[user].player.Exp.val, 0f)).OrderByDescending(row => row.exp);
	}

	IEnumerable<S.ResponseExpTopRow> TrackTop(string trackName)
	{
		return this.trackTimes.Where(time => time.Key.Item1 == trackName).OrderBy(time => time.Value)
			.Select(time => this.Row(time.Key.Item2, this.profiles.TryGetValue(time.Key.Item2, out S.UserProfile profile) ? profile.player.Exp.val : 0, time.Value));
	}

	S.ResponseExpTopRow Row(string user, int exp, float time)
	{
		S.ResponseExpTopRow row = new S.ResponseExpTopRow { playerId = user, exp = exp, time = time };
		if (this.profiles.TryGetValue(user, out S.UserProfile profile))
		{
			row.level = profile.player.Level.val;
			row.ingame = profile.player.Ingame.val;
			row.real = profile.player.Real.val;
			row.car = (int)profile.activeCar;
		}
		return row;
	}

	/// <summary>
	/// Places from 1 in the given order, among the friends only when asked.
	/// </summary>
	static IEnumerable<S.ResponseExpTopRow> Ranked(IEnumerable<S.ResponseExpTopRow> ordered, bool onlyFriends, List<string> friends)
	{
		return ordered.Where(row => !onlyFriends || friends.Contains(row.playerId)).Select((row, i) => { row.rank = i + 1; return row; });
	}

	static T Segment<T>(byte[] message, ref int index)
	{
		int length = BinaryPrimitives.ReadInt32BigEndian(message.AsSpan(index));
		T segment = SerializerUtils.Deserialize<T>(message.AsSpan(index + 4, length).ToArray());
		index += 4 + length;
		return segment;
	}

	/// <summary>
	/// Signed, as the game checks it: [signature][header length][header][body length][body], lengths big-endian.
	/// </summary>
	byte[] Response<T>(S.ResponseCode code, int sessionId, T body)
	{
		S.ResponseHeader header = new S.ResponseHeader { responseCode = code, sessionId = sessionId, buildVersion = BuildVersion, serverTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds() };
		MemoryStream message = new MemoryStream();
		foreach (byte[] segment in new[] { SerializerUtils.Serialize(header), SerializerUtils.Serialize(body) })
		{
			byte[] length = new byte[4];
			BinaryPrimitives.WriteInt32BigEndian(length, segment.Length);
			message.Write(length);
			message.Write(segment);
		}
		return this.Sign(message.ToArray());
	}

	/// <summary>
	/// The MD5 of key and data, then the data.
	/// </summary>
	byte[] Sign(byte[] data)
	{
		return Md5.MD5byteArray(this.key.Concat(data).ToArray()).Concat(data).ToArray();
	}
}
