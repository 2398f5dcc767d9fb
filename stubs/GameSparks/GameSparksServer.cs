// Stand-in for the GameSparks cloud: an in-memory server for the run that answers requests on a later frame.
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using GameSparks.Core;
using UnityEngine;

namespace GameSparks
{
	/// <summary>
	/// Accounts, player data (a record {"data": {...}} per player), friends, friend requests and
	/// messages, kept for the run. One client: the signed-in player is the sender.
	/// </summary>
	public static class GameSparksServer
	{
		class Account
		{
			public string id;
			public string userName;
			public string password;
			public string displayName;
			public Dictionary<string, object> externalIds = new Dictionary<string, object>();
			public Dictionary<string, object> record;
			public List<string> friends = new List<string>();
			public List<Dictionary<string, object>> messages = new List<Dictionary<string, object>>();
		}

		static List<Account> accounts = new List<Account>();
		/// <summary>Friend request (challenge) id to the id of the player who sent it.</summary>
		static Dictionary<string, string> friendRequests = new Dictionary<string, string>();
		static Account current;
		static string deviceAccountId;
		static int nextId;

		/// <summary>For tests: forgets every account, friend request and message.</summary>
		public static void Reset()
		{
			accounts.Clear();
			friendRequests.Clear();
			current = null;
			deviceAccountId = null;
			nextId = 0;
		}

		internal static void Send(string requestType, Dictionary<string, object> request, Action<Dictionary<string, object>> answer)
		{
			EngineHost.Later(() => answer(Handle(requestType, request)));
		}

		/// <summary>A copy in plain values: maps, lists, string, long, bool, null.</summary>
		internal static object Copy(object value)
		{
			if (value is GSData)
				return Copy(((GSData)value).BaseData);
			IDictionary<string, object> map = value as IDictionary<string, object>;
			if (map != null) {
				Dictionary<string, object> result = new Dictionary<string, object>();
				foreach (KeyValuePair<string, object> kv in map)
					result[kv.Key] = Copy(kv.Value);
				return result;
			}
			if (value is IEnumerable && !(value is string)) {
				List<object> result = new List<object>();
				foreach (object item in (IEnumerable)value)
					result.Add(Copy(item));
				return result;
			}
			return value;
		}

		static Dictionary<string, object> Handle(string requestType, Dictionary<string, object> request)
		{
			switch (requestType) {
				case ".RegistrationRequest":
					if (accounts.Exists(a => a.userName != null && a.userName == Text(request, "userName")))
						return Error("USERNAME", "TAKEN");
					return SignIn(NewAccount(Text(request, "userName"), Text(request, "password"), Text(request, "displayName")));
				case ".AuthenticationRequest":
					Account account = accounts.Find(a => a.userName != null && a.userName == Text(request, "userName") && a.password == Text(request, "password"));
					if (account == null)
						return Error("DETAILS", "UNRECOGNISED");
					return SignIn(account);
				case ".DeviceAuthenticationRequest":
					Account guest = Find(deviceAccountId) ?? NewAccount(null, null, "Guest");
					deviceAccountId = guest.id;
					return SignIn(guest);
				case ".FacebookConnectRequest":
					// The id and name that Facebook's "/me" gives for the token.
					return Connect("FB", FB.UserId, FB.UserName);
				case ".GooglePlusConnectRequest":
					return Connect("GP", Text(request, "accessToken"), "Google Player");
			}

			if (current == null)
				return Error("authentication", "NOTAUTHORIZED");

			switch (requestType) {
				case ".AccountDetailsRequest":
					return PlayerInfo(current, "userId");
				case ".EndSessionRequest":
					current = null;
					return new Dictionary<string, object>();
				case ".LogEventRequest":
					return LogEvent(request);
				case ".GetTeamRequest":
					// The friendsList team: the signed-in player and their friends.
					List<object> members = new List<object> { PlayerInfo(current, "id") };
					foreach (string friendId in current.friends)
						members.Add(PlayerInfo(Find(friendId), "id"));
					return new Dictionary<string, object> { { "members", members } };
				case ".CreateChallengeRequest":
					// A friendRequest challenge leaves a friend request message for each invited player.
					string challengeId = NewId("chl");
					friendRequests[challengeId] = current.id;
					foreach (object userId in (List<object>)request["usersToChallenge"]) {
						Account invited = Find((string)userId);
						if (invited != null)
							invited.messages.Insert(0, new Dictionary<string, object> {
								{ "messageId", NewId("msg") },
								{ "data", new Dictionary<string, object> {
									{ "messageType", "friendRequest" }, { "message", current.displayName + " wants to be your friend." },
									{ "senderId", current.id }, { "friendRequestId", challengeId } } } });
					}
					return new Dictionary<string, object> { { "challengeInstanceId", challengeId } };
				case ".ListMessageRequest":
					// Newest first; an entry count of 0 lists all.
					long count = (long)request["entryCount"];
					List<object> list = new List<object>();
					foreach (Dictionary<string, object> message in current.messages)
						if (count == 0 || list.Count < count)
							list.Add(message);
					return new Dictionary<string, object> { { "messageList", list } };
				case ".DismissMessageRequest":
					current.messages.RemoveAll(m => (string)m["messageId"] == Text(request, "messageId"));
					return new Dictionary<string, object>();
			}
			return Error("@class", "UNKNOWN_REQUEST");
		}

		/// <summary>Finds or makes the account linked to this network id, and signs it in.</summary>
		static Dictionary<string, object> Connect(string network, string externalId, string displayName)
		{
			Account account = accounts.Find(a => a.externalIds.ContainsKey(network) && (string)a.externalIds[network] == externalId);
			if (account == null) {
				account = NewAccount(null, null, displayName);
				account.externalIds[network] = externalId;
			}
			return SignIn(account);
		}

		static Dictionary<string, object> LogEvent(Dictionary<string, object> request)
		{
			Dictionary<string, object> scriptData = new Dictionary<string, object>();
			switch (Text(request, "eventKey")) {
				case "PROG_UPDATE":
					// The path is relative to the record's "data".
					if (current.record == null)
						current.record = new Dictionary<string, object> { { "data", new Dictionary<string, object>() } };
					SetPath(current.record, "data." + Text(request, "PATH"), request["VAL"]);
					break;
				case "PROG_QUERY":
					// An empty path answers the whole record as an object; a path (relative to
					// "data") answers a list holding the record cut down to it.
					List<string> paths = Paths(request, "data.");
					if (paths == null) {
						if (current.record != null)
							scriptData["player_Data"] = current.record;
					}
					else if (current.record != null)
						scriptData["player_Data"] = new List<object> { Project(current.record, paths) };
					else
						scriptData["player_Data"] = new List<object>();
					break;
				case "FRIEND_DATA_QUERY":
					// Paths here are whole, e.g. "data.level"; the answer is one object.
					Account other = Find(Text(request, "ID"));
					if (other != null && other.record != null) {
						List<string> fullPaths = Paths(request, "");
						scriptData["player_Data"] = fullPaths == null ? other.record : Project(other.record, fullPaths);
					}
					break;
				case "FIND_RANDOM_PLAYER":
					List<object> players = new List<object>();
					foreach (Account a in accounts)
						if (a != current && players.Count < (long)request["entryCount"])
							players.Add(PlayerInfo(a, "playerId"));
					scriptData["random_player"] = players;
					break;
				case "ACCEPT_FRIEND_REQUEST":
				case "DENY_FRIEND_REQUEST":
					// Either answer removes the request's message; accepting makes both friends.
					string requestId = Text(request, "friendRequestId");
					if (!friendRequests.ContainsKey(requestId))
						return Error("friendRequestId", "INVALID");
					current.messages.RemoveAll(m => (string)((Dictionary<string, object>)m["data"])["friendRequestId"] == requestId);
					Account sender = Find(friendRequests[requestId]);
					if (Text(request, "eventKey") == "ACCEPT_FRIEND_REQUEST" && !current.friends.Contains(sender.id)) {
						current.friends.Add(sender.id);
						sender.friends.Add(current.id);
					}
					break;
				default:
					return Error("eventKey", "INVALID");
			}
			return new Dictionary<string, object> { { "scriptData", scriptData } };
		}

		static Account NewAccount(string userName, string password, string displayName)
		{
			Account account = new Account();
			account.id = NewId("gs");
			account.userName = userName;
			account.password = password;
			account.displayName = displayName;
			accounts.Add(account);
			return account;
		}

		static Dictionary<string, object> SignIn(Account account)
		{
			current = account;
			return new Dictionary<string, object> { { "userId", account.id }, { "displayName", account.displayName } };
		}

		static Dictionary<string, object> PlayerInfo(Account account, string idKey)
		{
			return new Dictionary<string, object> {
				{ idKey, account.id }, { "displayName", account.displayName }, { "externalIds", account.externalIds } };
		}

		static Account Find(string id)
		{
			return accounts.Find(a => a.id == id);
		}

		static string NewId(string prefix)
		{
			nextId++;
			return prefix + nextId.ToString("D4");
		}

		static string Text(Dictionary<string, object> request, string key)
		{
			object value;
			return request.TryGetValue(key, out value) ? value as string : null;
		}

		/// <summary>The "PATH" attribute as a list of prefixed paths; null for an empty path (all).</summary>
		static List<string> Paths(Dictionary<string, object> request, string prefix)
		{
			List<string> paths = new List<string>();
			if (request["PATH"] is string && (string)request["PATH"] != "")
				paths.Add(prefix + request["PATH"]);
			else if (request["PATH"] is List<object>)
				foreach (object p in (List<object>)request["PATH"])
					paths.Add(prefix + p);
			return paths.Count == 0 ? null : paths;
		}

		/// <summary>Sets a dotted path, making the objects on the way.</summary>
		static void SetPath(Dictionary<string, object> root, string path, object value)
		{
			string[] keys = path.Split('.');
			Dictionary<string, object> map = root;
			for (int i = 0; i < keys.Length - 1; i++) {
				object next;
				map.TryGetValue(keys[i], out next);
				if (!(next is Dictionary<string, object>)) {
					next = new Dictionary<string, object>();
					map[keys[i]] = next;
				}
				map = (Dictionary<string, object>)next;
			}
			map[keys[keys.Length - 1]] = value;
		}

		/// <summary>The record cut down to the given dotted paths, nesting kept.</summary>
		static Dictionary<string, object> Project(Dictionary<string, object> root, List<string> paths)
		{
			Dictionary<string, object> result = new Dictionary<string, object>();
			foreach (string path in paths) {
				object value = root;
				foreach (string key in path.Split('.')) {
					Dictionary<string, object> map = value as Dictionary<string, object>;
					if (map == null || !map.TryGetValue(key, out value)) {
						value = null;
						break;
					}
				}
				if (value != null)
					SetPath(result, path, value);
			}
			return result;
		}

		static Dictionary<string, object> Error(string key, string value)
		{
			return new Dictionary<string, object> { { "error", new Dictionary<string, object> { { key, value } } } };
		}
	}
}
