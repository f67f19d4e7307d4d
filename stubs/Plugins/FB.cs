// Stand-in for the Facebook Unity SDK (Facebook.Unity.FB): a local sign-in with no network; the user is FB.TestUserId/TestUserName and every share is recorded in FB.Feeds.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod { GET, POST }

	public interface IResult
	{
		string Error { get; }
		bool Cancelled { get; }
		IDictionary<string, object> ResultDictionary { get; }
	}

	public interface ILoginResult : IResult { }
	public interface IGraphResult : IResult { }
	public interface IShareResult : IResult { }

	/// <summary>The answer handed to every callback, at once.</summary>
	public class FBResult : ILoginResult, IGraphResult, IShareResult
	{
		public string Error { get; set; }
		public bool Cancelled { get; set; }
		public IDictionary<string, object> ResultDictionary { get; set; }

		internal FBResult(IDictionary<string, object> dict, string error = null, bool cancelled = false)
		{
			ResultDictionary = dict ?? new Dictionary<string, object>();
			Error = error;
			Cancelled = cancelled;
		}
	}

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get; internal set; }
		public string UserId { get; private set; }
		public string TokenString { get; private set; }

		internal AccessToken(string userId, string tokenString)
		{
			UserId = userId;
			TokenString = tokenString;
		}
	}

	/// <summary>One FB.Feed call, as the game passed it.</summary>
	public class FeedShare
	{
		public string LinkCaption;
	}

	// Not static so that the global-namespace FB below can inherit these statics (some game files
	// call FB without `using Facebook.Unity;`).
	public class FB
	{
		protected FB() { }

		// Test settings: who logs in, and whether log-in succeeds.
		public static string TestUserId = "1000";
		public static string TestUserName = "Player";
		public static bool LoginAllowed = true;

		/// <summary>Every share made while logged in, oldest first.</summary>
		public static readonly List<FeedShare> Feeds = new List<FeedShare>();

		public static bool IsInitialized { get; private set; }
		public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

		public static void Init(Action onInitComplete = null)
		{
			IsInitialized = true;
			if (onInitComplete != null) onInitComplete();
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			LogIn(permissions, callback);
		}

		static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			FBResult result;
			if (LoginAllowed)
			{
				var token = new AccessToken(TestUserId, "token-" + TestUserId);
				AccessToken.CurrentAccessToken = token;
				result = new FBResult(new Dictionary<string, object> { { "user_id", token.UserId }, { "access_token", token.TokenString } });
			}
			else
			{
				// A refused log-in reads as both cancelled and failed, whichever the caller checks.
				result = new FBResult(null, "Login refused", true);
			}
			if (callback != null) callback(result);
		}

		public static void LogOut()
		{
			AccessToken.CurrentAccessToken = null;
		}

		/// <summary>Answers "/me" (optionally "?fields=id,name") for the logged-in user; anything else is an error.</summary>
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
		{
			FBResult result;
			string path = query ?? "";
			string fields = "id,name";
			int q = path.IndexOf('?');
			if (q >= 0)
			{
				foreach (string part in path.Substring(q + 1).Split('&'))
					if (part.StartsWith("fields=")) fields = Uri.UnescapeDataString(part.Substring(7));
				path = path.Substring(0, q);
			}
			if (!IsLoggedIn)
				result = new FBResult(null, "Not logged in");
			else if (path.Trim('/') != "me")
				result = new FBResult(null, "Unsupported query: " + query);
			else
			{
				var dict = new Dictionary<string, object>();
				foreach (string field in fields.Split(','))
				{
					string f = field.Trim();
					if (f == "id") dict["id"] = AccessToken.CurrentAccessToken.UserId;
					else if (f == "name") dict["name"] = TestUserName;
				}
				result = new FBResult(dict);
			}
			if (callback != null) callback(result);
		}

		/// <summary>Records the share (when logged in) and answers the callback at once.</summary>
		public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "",
			string linkDescription = "", string picture = "", string mediaSource = "", string actionName = "",
			string actionLink = "", string reference = "", Dictionary<string, string[]> properties = null,
			FacebookDelegate<IShareResult> callback = null)
		{
			FBResult result;
			if (!IsLoggedIn)
				result = new FBResult(null, "Not logged in");
			else
			{
				Feeds.Add(new FeedShare { LinkCaption = linkCaption });
				string postId = AccessToken.CurrentAccessToken.UserId + "_" + Feeds.Count;
				result = new FBResult(new Dictionary<string, object> { { "id", postId } });
			}
			if (callback != null) callback(result);
		}
	}
}

/// <summary>The same FB for game files that call it without `using Facebook.Unity;`.</summary>
public sealed class FB : Facebook.Unity.FB
{
	FB() { }
}
