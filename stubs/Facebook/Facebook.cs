// Stand-in for the Facebook SDK for Unity (Facebook.Unity, Facebook.MiniJSON), a sign-in and
// sharing service: a plain stand-in. Init and login succeed at once and call back; ShareLink prints
// the link; FB.API answers "/me" with the stand-in's signed-in user (FB.UserId, FB.UserName) and a
// "/<id>/picture" query with a blank texture of the asked size.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod { GET }

	public interface IResult
	{
		string RawResult { get; }
	}

	public interface IGraphResult : IResult
	{
		Texture2D Texture { get; }
	}

	public interface ILoginResult : IResult { }

	public interface IShareResult : IResult { }

	sealed class StandInResult : IGraphResult, ILoginResult, IShareResult
	{
		public string RawResult { get; set; }
		public Texture2D Texture { get; set; }
	}

	public static class FB
	{
		// The made-up signed-in user the stand-in reports.
		const string UserId = "100004242424242";
		const string UserName = "Lan Nguyen";

		public static bool IsInitialized { get; private set; }
		public static bool IsLoggedIn { get; private set; }

		static FB()
		{
			Engine.Resetting += Reset;
		}

		static void Reset()
		{
			IsInitialized = false;
			IsLoggedIn = false;
		}

		/// <summary>
		/// Marks the SDK ready and calls onInitComplete before returning, with no app id or
		/// platform setup; onHideUnity is never called here.
		/// </summary>
		public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
		{
			IsInitialized = true;
			Debug.Log("Facebook: initialised");
			onInitComplete?.Invoke();
		}

		/// <summary>
		/// An empty body here, where the SDK logs an app activation event.
		/// </summary>
		public static void ActivateApp() { }

		/// <summary>
		/// No login dialog is shown: the user is logged in at once and every requested permission
		/// is reported as granted.
		/// </summary>
		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			IsLoggedIn = true;
			Debug.Log("Facebook: logged in as " + UserName);
			var raw = new Dictionary<string, object>
			{
				["user_id"] = UserId,
				["granted_permissions"] = permissions ?? new List<string>(),
			};
			callback?.Invoke(new StandInResult { RawResult = JsonSerializer.Serialize(raw) });
		}

		/// <summary>
		/// Shows no share dialog; it only logs the link and reports the post as made.
		/// </summary>
		public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
		{
			Debug.Log("Facebook share: " + contentURL);
			var raw = new Dictionary<string, object> { ["posted"] = true };
			callback?.Invoke(new StandInResult { RawResult = JsonSerializer.Serialize(raw) });
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
		{
			StandInResult result = Answer(query ?? "", method);
			callback?.Invoke(result);
		}

		static StandInResult Answer(string query, HttpMethod method)
		{
			int q = query.IndexOf('?');
			string path = (q >= 0 ? query.Substring(0, q) : query).TrimEnd('/');
			string[] parts = path.TrimStart('/').Split('/');

			if (method == HttpMethod.GET && parts.Length == 1 && parts[0] == "me")
			{
				if (!IsLoggedIn)
					return Error("An active access token must be used to query information about the current user.");
				var me = new Dictionary<string, string> { ["id"] = UserId, ["name"] = UserName };
				return new StandInResult { RawResult = JsonSerializer.Serialize(me) };
			}

			if (method == HttpMethod.GET && parts.Length == 2 && parts[1] == "picture" && parts[0].Length > 0)
			{
				// Facebook's default profile picture is 50 x 50.
				int width = 50, height = 50;
				if (q >= 0)
				{
					foreach (string pair in query.Substring(q + 1).Split('&'))
					{
						string[] kv = pair.Split('=');
						if (kv.Length != 2 || !int.TryParse(kv[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out int n) || n <= 0)
							continue;
						if (kv[0] == "width") width = n;
						else if (kv[0] == "height") height = n;
					}
				}
				// A blank texture of the asked size, where the Graph API would send the picture's
				// image.
				return new StandInResult
				{
					RawResult = "",
					Texture = new Texture2D(width, height, TextureFormat.RGB24, false),
				};
			}

			return Error("Unsupported " + method + " request: " + query);
		}

		static StandInResult Error(string message)
		{
			var error = new Dictionary<string, object>
			{
				["error"] = new Dictionary<string, object> { ["message"] = message, ["type"] = "GraphMethodException" },
			};
			return new StandInResult { RawResult = JsonSerializer.Serialize(error) };
		}
	}
}

namespace Facebook.MiniJSON
{
	/// <summary>MiniJSON's parser, handing on to System.Text.Json.</summary>
	public static class Json
	{
		/// <summary>
		/// Objects become Dictionary&lt;string, object&gt;, arrays List&lt;object&gt;, numbers long or
		/// double; invalid JSON gives null, as MiniJSON does.
		/// </summary>
		public static object Deserialize(string json)
		{
			if (json == null)
				return null;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json))
					return Convert(doc.RootElement);
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static object Convert(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					var dict = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject())
						dict[p.Name] = Convert(p.Value);
					return dict;
				case JsonValueKind.Array:
					var list = new List<object>();
					foreach (JsonElement item in e.EnumerateArray())
						list.Add(Convert(item));
					return list;
				case JsonValueKind.String:
					return e.GetString();
				case JsonValueKind.Number:
					if (e.TryGetInt64(out long l))
						return l;
					return e.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}
	}
}
