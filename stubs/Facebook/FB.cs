// Plain stand-in for the Facebook SDK (a sign-in service, not rebuilt; written from the game's calls,
// not the SDK's code). It signs in the user that the settings FB_USER_ID and FB_USER_NAME name, and
// answers the score queries of the Graph API, in its JSON shape, from the scores that it keeps.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Facebook
{
	public delegate void InitDelegate();
	public delegate void FacebookDelegate(FBResult result);

	public enum HttpMethod { GET, POST, DELETE }

	public class FBResult
	{
		public FBResult(string text, string error = null)
		{
			Text = text;
			Error = error;
		}

		public string Text { get; private set; }
		public string Error { get; private set; }
	}

	public static class FB
	{
		public static string AppId = Environment.GetEnvironmentVariable("FB_APP_ID") ?? "1";
		public static string userIdSetting = Environment.GetEnvironmentVariable("FB_USER_ID") ?? "100";
		public static string userNameSetting = Environment.GetEnvironmentVariable("FB_USER_NAME") ?? "Player";
		/// <summary>The app's scores by user id: the player's own and those of the friends.</summary>
		public static readonly Dictionary<string, (string name, int score)> scores = new Dictionary<string, (string, int)>();
		/// <summary>What was posted to the feed.</summary>
		public static readonly List<string> posts = new List<string>();

		public static bool IsInitialized { get; private set; }
		public static bool IsLoggedIn { get; private set; }
		public static string UserId { get; private set; }

		public static void Init(InitDelegate onInitComplete)
		{
			IsInitialized = true;
			onInitComplete();
		}

		public static void Login(string scope, FacebookDelegate callback)
		{
			// Signs in at once with no dialog and ignores scope, unlike the SDK, whose Login shows
			// the Facebook login dialog asking for those permissions and answers once the user has
			// acted.
			IsLoggedIn = true;
			UserId = userIdSetting;
			callback(new FBResult(JsonConvert.SerializeObject(new { user_id = UserId, access_token = "stand-in" })));
		}

		public static void Logout()
		{
			IsLoggedIn = false;
			UserId = null;
		}

		public static void API(string query, HttpMethod method, FacebookDelegate callback)
		{
			callback(Answer(query, method));
		}

		static FBResult Answer(string query, HttpMethod method)
		{
			if (!IsLoggedIn) return new FBResult("{}", "An active access token must be used to query information about the current user.");
			string[] parts = query.Split('?');
			string[] path = parts[0].Trim('/').Split('/');
			if (path.Length != 2 || path[1] != "scores") return new FBResult("{}", "Unsupported get request.");
			string id = path[0];
			if (method == HttpMethod.POST)
			{
				string value = parts.Length > 1 ? parts[1].Split('&').Select(p => p.Split('=')).Where(p => p[0] == "score").Select(p => p[1]).FirstOrDefault() : null;
				if (id != UserId || !int.TryParse(value, out int score)) return new FBResult("{}", "(#100) Invalid parameter");
				scores[id] = (userNameSetting, score);
				return new FBResult("{\"success\":true}");
			}
			if (method == HttpMethod.DELETE)
			{
				if (id != UserId) return new FBResult("{}", "(#200) Permissions error");
				scores.Remove(id);
				return new FBResult("{\"success\":true}");
			}
			var rows = scores.Where(s => id == AppId || s.Key == id).OrderByDescending(s => s.Value.score)
				.Select(s => new { user = new { id = s.Key, s.Value.name }, s.Value.score, application = new { id = AppId } });
			return new FBResult(JsonConvert.SerializeObject(new { data = rows }));
		}

		public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture, string mediaSource, string actionName, string actionLink, string reference, Dictionary<string, string[]> properties, FacebookDelegate callback)
		{
			if (!IsLoggedIn)
			{
				callback(new FBResult("{}", "The user is not logged in."));
				return;
			}
			// Nothing is shown and only linkDescription is kept, unlike the SDK's Feed, which
			// opens the share dialog for the user; the other arguments are ignored.
			posts.Add(linkDescription);
			callback(new FBResult(JsonConvert.SerializeObject(new { id = UserId + "_" + posts.Count })));
		}
	}
}

namespace Facebook.MiniJSON
{
	/// <summary>JSON text to Dictionary&lt;string, object&gt;, List&lt;object&gt;, string, long, double, bool or null.</summary>
	public static class Json
	{
		public static object Deserialize(string json)
		{
			try
			{
				return Convert(JToken.Parse(json));
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static object Convert(JToken token)
		{
			switch (token.Type)
			{
				case JTokenType.Object: return ((JObject)token).Properties().ToDictionary(p => p.Name, p => Convert(p.Value));
				case JTokenType.Array: return token.Select(Convert).ToList();
				case JTokenType.Integer: return token.Value<long>();
				case JTokenType.Float: return token.Value<double>();
				case JTokenType.Boolean: return token.Value<bool>();
				case JTokenType.Null: return null;
				default: return token.Value<string>();
			}
		}
	}
}
