// Stand-in for the game's REST server (rest.php): users, tournaments, scores, leaderboard and image packs, kept in memory.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

/// <summary>
/// Listens on http://+:port/. A path ending in "rest.php" is the REST endpoint (parameters from the
/// query string and an urlencoded form body, "action" names the call); any other path answers 200
/// with a short text, so the game's internet check that arrives through the proxy setting succeeds.
/// </summary>
public class GameServer
{
	class User { public int Id; public string FbId, Name, Token, DeviceToken; }
	class Entry { public int? Final, Intermediate; public long Order; }

	public readonly string AppKey;
	public double TournamentSeconds;
	public int LeaderboardSize = 50;
	public int TournamentId { get; private set; }
	public DateTime TournamentEnd { get; private set; }
	public int Port { get; private set; }
	/// <summary>The value for Singleton.serverBaseURL.</summary>
	public string BaseUrl { get { return "http://127.0.0.1:" + Port + "/game/rest.php?"; } }
	public string LastLoginDeviceToken { get; private set; }

	readonly object gate = new object ();
	readonly Dictionary<string, User> users = new Dictionary<string, User> ();          // by Facebook id
	readonly Dictionary<(int, int), Entry> scores = new Dictionary<(int, int), Entry> (); // by (tournament id, user id)
	long order;
	HttpListener listener;

	public GameServer (string appKey = "12345", int tournamentId = 1, double tournamentSeconds = 7 * 24 * 3600)
	{
		AppKey = appKey;
		TournamentId = tournamentId;
		TournamentSeconds = tournamentSeconds;
		TournamentEnd = DateTime.Now.AddSeconds (tournamentSeconds);
	}

	public static void Main (string[] args)
	{
		int port = args.Length > 0 ? int.Parse (args [0]) : 8080;
		GameServer server = new GameServer ();
		server.Start (port);
		Console.WriteLine ("Game server stand-in listening on port " + server.Port + ", REST endpoint " + server.BaseUrl);
		ManualResetEventSlim stop = new ManualResetEventSlim ();
		Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set (); };
		stop.Wait ();
		server.Stop ();
	}

	/// <summary>Starts listening; port 0 picks a free port. Port then says which.</summary>
	public void Start (int port = 0)
	{
		if (port == 0) {
			TcpListener probe = new TcpListener (IPAddress.Loopback, 0);
			probe.Start ();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop ();
		}
		listener = new HttpListener ();
		listener.Prefixes.Add ("http://+:" + port + "/");
		listener.Start ();
		Port = port;
		HttpListener l = listener;
		Task.Run (() => Serve (l));
	}

	public void Stop ()
	{
		if (listener == null)
			return;
		listener.Close ();
		listener = null;
	}

	/// <summary>Ends the current tournament and starts the next id, lasting the given seconds (default TournamentSeconds).</summary>
	public int StartNewTournament (double seconds = -1)
	{
		lock (gate) {
			TournamentId++;
			TournamentEnd = DateTime.Now.AddSeconds (seconds < 0 ? TournamentSeconds : seconds);
			return TournamentId;
		}
	}

	/// <summary>Final score of the user with this Facebook id in the current tournament, null if none.</summary>
	public int? ScoreOf (string fbId) { lock (gate) return EntryOf (fbId)?.Final; }

	public int? IntermediateScoreOf (string fbId) { lock (gate) return EntryOf (fbId)?.Intermediate; }

	/// <summary>Registers a player (not signed in) with a final score in the current tournament.</summary>
	public void Seed (string fbId, string name, int score)
	{
		lock (gate) {
			User u = Register (fbId, name);
			Entry e = Score (u, TournamentId);
			e.Final = Math.Max (e.Final ?? 0, score);
		}
	}

	Entry EntryOf (string fbId)
	{
		User u;
		Entry e;
		return users.TryGetValue (fbId, out u) && scores.TryGetValue ((TournamentId, u.Id), out e) ? e : null;
	}

	User Register (string fbId, string name)
	{
		User u;
		if (!users.TryGetValue (fbId, out u)) {
			u = new User { Id = users.Count + 1, FbId = fbId, Name = fbId };
			users [fbId] = u;
		}
		if (!string.IsNullOrEmpty (name))
			u.Name = name;
		return u;
	}

	Entry Score (User u, int tournamentId)
	{
		Entry e;
		if (!scores.TryGetValue ((tournamentId, u.Id), out e)) {
			e = new Entry { Order = ++order };
			scores [(tournamentId, u.Id)] = e;
		}
		return e;
	}

	async Task Serve (HttpListener l)
	{
		while (l.IsListening) {
			HttpListenerContext ctx;
			try {
				ctx = await l.GetContextAsync ();
			} catch (Exception) {
				break;
			}
			_ = Task.Run (() => Handle (ctx));
		}
	}

	void Handle (HttpListenerContext ctx)
	{
		try {
			if (!ctx.Request.Url.AbsolutePath.EndsWith ("rest.php")) {
				Reply (ctx, 200, "text/plain", Encoding.UTF8.GetBytes ("OK (game server stand-in)"));
				return;
			}
			NameValueCollection p = HttpUtility.ParseQueryString (ctx.Request.Url.Query);
			if (ctx.Request.HasEntityBody) {
				using (StreamReader reader = new StreamReader (ctx.Request.InputStream, Encoding.UTF8))
					p.Add (HttpUtility.ParseQueryString (reader.ReadToEnd ()));
			}
			int status;
			object result;
			lock (gate)
				result = Rest (p, out status);
			if (result is byte[])
				Reply (ctx, status, "image/png", (byte[])result);
			else
				Reply (ctx, status, "application/json", Encoding.UTF8.GetBytes (JsonSerializer.Serialize (result)));
		} catch (Exception e) {
			try { Reply (ctx, 500, "text/plain", Encoding.UTF8.GetBytes (e.Message)); } catch (Exception) { }
		}
	}

	static void Reply (HttpListenerContext ctx, int status, string type, byte[] body)
	{
		ctx.Response.StatusCode = status;
		ctx.Response.ContentType = type;
		ctx.Response.ContentLength64 = body.Length;
		ctx.Response.OutputStream.Write (body, 0, body.Length);
		ctx.Response.Close ();
	}

	static Dictionary<string, object> Ok (params object[] pairs)
	{
		Dictionary<string, object> d = new Dictionary<string, object> { { "status", "success" } };
		for (int i = 0; i < pairs.Length; i += 2)
			d [(string)pairs [i]] = pairs [i + 1];
		return d;
	}

	static Dictionary<string, object> Error (int code, string message, out int status)
	{
		status = code;
		return new Dictionary<string, object> { { "status", "error" }, { "message", message } };
	}

	object Rest (NameValueCollection p, out int status)
	{
		status = 200;
		string action = p ["action"];
		if (p ["app_key"] != AppKey)
			return Error (403, "invalid app key", out status);
		switch (action) {
		case "login":
			if (string.IsNullOrEmpty (p ["fb_id"]))
				return Error (400, "fb_id missing", out status);
			User nu = Register (p ["fb_id"], p ["name"]);
			nu.Token = Guid.NewGuid ().ToString ("N");
			nu.DeviceToken = p ["device_token"];
			LastLoginDeviceToken = nu.DeviceToken;
			return Ok ("user_id", nu.Id, "access_token", nu.Token, "name", nu.Name);
		case "get_tournament":
			List<Dictionary<string, object>> top = Board (TournamentId);
			return Ok ("tournament_id", TournamentId, "remaining_seconds", RemainingSeconds (),
				"top_score", top.Count > 0 ? top [0] ["score"] : 0);
		case "image_pack":
			int pack;
			if (!int.TryParse (p ["pack"], out pack) || pack < 1 || pack > 2)
				return Error (404, "no such image pack", out status);
			return Png (pack * 4, pack == 1 ? new byte[] { 220, 60, 40 } : new byte[] { 40, 90, 220 });
		}
		int userId;
		User u = int.TryParse (p ["user_id"], out userId)
			? users.Values.FirstOrDefault (x => x.Id == userId && x.Token != null && x.Token == p ["access_token"]) : null;
		if (u == null)
			return Error (401, "invalid access token", out status);
		int tournamentId = int.TryParse (p ["tournament_id"], out tournamentId) ? tournamentId : TournamentId;
		switch (action) {
		case "logout":
			u.Token = null;
			return Ok ();
		case "save_score":
		case "save_intermediate_score":
			int score;
			if (!int.TryParse (p ["score"], out score))
				return Error (400, "score missing", out status);
			if (tournamentId != TournamentId || RemainingSeconds () <= 0)
				return Error (409, "tournament is over", out status);
			Entry e = Score (u, tournamentId);
			if (action == "save_score")
				e.Final = Math.Max (e.Final ?? score, score);
			else
				e.Intermediate = score;
			Dictionary<string, object> mine = Board (tournamentId).First (r => (int)r ["user_id"] == u.Id);
			return Ok ("tournament_id", tournamentId, "score", mine ["score"], "rank", mine ["rank"]);
		case "leaderboard":
			List<Dictionary<string, object>> rows = Board (tournamentId);
			return Ok ("tournament_id", tournamentId, "leaderboard", rows.Take (LeaderboardSize).ToList (),
				"my_rank", rows.FirstOrDefault (r => (int)r ["user_id"] == u.Id));
		}
		return Error (400, "unknown action", out status);
	}

	int RemainingSeconds ()
	{
		return (int)Math.Max (0, (TournamentEnd - DateTime.Now).TotalSeconds);
	}

	/// <summary>Players of a tournament by score (final if saved, else the last intermediate), highest first, rank 1..n.</summary>
	List<Dictionary<string, object>> Board (int tournamentId)
	{
		return scores.Where (s => s.Key.Item1 == tournamentId)
			.Select (s => new { User = users.Values.First (x => x.Id == s.Key.Item2), Score = s.Value.Final ?? s.Value.Intermediate ?? 0, s.Value.Order })
			.OrderByDescending (r => r.Score).ThenBy (r => r.Order)
			.Select ((r, i) => new Dictionary<string, object> { { "rank", i + 1 }, { "user_id", r.User.Id }, { "name", r.User.Name }, { "score", r.Score } })
			.ToList ();
	}

	/// <summary>A size x size PNG of one colour (RGB, 8 bit), made in code.</summary>
	static byte[] Png (int size, byte[] rgb)
	{
		MemoryStream pixels = new MemoryStream ();
		using (ZLibStream z = new ZLibStream (pixels, CompressionLevel.Optimal, true))
			for (int y = 0; y < size; y++) {
				z.WriteByte (0);
				for (int x = 0; x < size; x++)
					z.Write (rgb, 0, 3);
			}
		byte[] header = new byte[13];
		header [3] = header [7] = (byte)size;
		header [8] = 8;
		header [9] = 2;
		MemoryStream png = new MemoryStream ();
		png.Write (new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
		Chunk (png, "IHDR", header);
		Chunk (png, "IDAT", pixels.ToArray ());
		Chunk (png, "IEND", new byte[0]);
		return png.ToArray ();
	}

	static void Chunk (Stream s, string type, byte[] data)
	{
		byte[] body = Encoding.ASCII.GetBytes (type).Concat (data).ToArray ();
		uint crc = 0xFFFFFFFF;
		foreach (byte b in body) {
			crc ^= b;
			for (int k = 0; k < 8; k++)
				crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
		}
		WriteBigEndian (s, (uint)data.Length);
		s.Write (body, 0, body.Length);
		WriteBigEndian (s, ~crc);
	}

	static void WriteBigEndian (Stream s, uint v)
	{
		s.Write (new byte[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }, 0, 4);
	}
}
