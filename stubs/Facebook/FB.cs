// Stand-in for the Facebook SDK (Facebook.Unity): a local stand-in user signs in on a later frame.
using System.Collections.Generic;
using Facebook.MiniJSON;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod
	{
		GET
	}

	public static class FB
	{
		/// <summary>The stand-in user's id and name, which "/me" answers for the signed-in token.</summary>
		internal const string UserId = "100000000000001", UserName = "Local Facebook User";

		public static bool IsInitialized { get; private set; }

		public static bool IsLoggedIn {
			get { return AccessToken.CurrentAccessToken != null; }
		}

		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
		{
			EngineHost.Later(() => {
				IsInitialized = true;
				onInitComplete();
			});
		}

		/// <summary>Signs in the stand-in user on a later frame.</summary>
		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			EngineHost.Later(() => {
				AccessToken.CurrentAccessToken = new AccessToken("stand-in-facebook-token");
				callback(new Result("{}"));
			});
		}

		public static void LogOut()
		{
			AccessToken.CurrentAccessToken = null;
		}

		/// <summary>"/me/friends..." answers an empty data list, "/me..." the stand-in user's name and id.</summary>
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
		{
			EngineHost.Later(() => callback(new Result(query.StartsWith("/me/friends")
				? "{\"data\":[]}"
				: "{\"name\":\"" + UserName + "\",\"id\":\"" + UserId + "\"}")));
		}
	}

	public interface IResult
	{
		string Error { get; }
		IDictionary<string, object> ResultDictionary { get; }
		bool Cancelled { get; }
	}

	public interface ILoginResult : IResult
	{
	}

	public interface IGraphResult : IResult
	{
	}

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get; internal set; }

		public string TokenString { get; private set; }

		internal AccessToken(string tokenString)
		{
			TokenString = tokenString;
		}
	}

	/// <summary>A successful answer.</summary>
	class Result : ILoginResult, IGraphResult
	{
		public string Error { get { return null; } }
		public IDictionary<string, object> ResultDictionary { get; private set; }
		public bool Cancelled { get { return false; } }

		public Result(string rawResult)
		{
			ResultDictionary = (Dictionary<string, object>)Json.Deserialize(rawResult);
		}
	}
}
