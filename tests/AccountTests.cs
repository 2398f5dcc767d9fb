using System;
using System.Collections.Generic;
using System.IO;
using GameSparks;
using GameSparks.Api.Requests;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>Accounts, player data, friends, messages and play services through the stand-ins.</summary>
	public class AccountTests
	{
		GameSparksController controller;
		GameSparksView view;

		/// <summary>A new run on the Title scene, which holds GameSparksController.Instance.</summary>
		void Title()
		{
			// The server is reset before the new game and scene load, so the controller found
			// below starts against a server holding none of the accounts made by other tests.
			GameSparksServer.Reset();
			Play.NewGame();
			Play.Load("Title");
			controller = Play.Find<GameSparksController>();
			view = Play.Find<GameSparksView>();
		}

		/// <summary>
		/// The controller reports success and error messages through this pop-out, so most
		/// assertions read it.
		/// </summary>
		string PopOut { get { return view.popOutText.text; } }

		/// <summary>An account made straight on the server (password "secret1").</summary>
		static void Account(string name)
		{
			// The response is discarded; Play.Frames(1) lets the request complete before the
			// caller logs in or searches players.
			new RegistrationRequest().SetUserName(name).SetPassword("secret1").SetDisplayName(name).Send(r => { });
			Play.Frames(1);
		}

		static void Login(string name, string password = "secret1")
		{
			// Two frames let the login request and its follow-up finish, so PopOut shows the
			// result when this returns.
			Play.Do("type login_username " + name, "type login_password " + password, "GameSparksController.GS_Login");
			Play.Frames(2);
		}

		/// <summary>Accounts bob and ann; ann finds bob among the random players and invites him.</summary>
		List<string> AnnInvitesBob()
		{
			// The lookup relies on ann, the last account made, being the current player, so the
			// first of the random players is bob.
			Title();
			Account("bob");
			Account("ann");
			List<Dictionary<string, object>> others = null;
			controller.FindRandomPlayers(list => others = list);
			Play.Frames(1);
			// Bob's id is returned in a list, the form the invite takes, so callers can invite him
			// again.
			List<string> bob = new List<string> { (string)others[0]["playerId"] };
			controller.InviteFriendToGSFriendList(bob);
			return bob;
		}

		static string Output(Action run)
		{
			TextWriter old = Console.Out;
			StringWriter text = new StringWriter();
			Console.SetOut(text);
			// Console.Out is restored in finally so that a failing assertion inside run does not
			// leave later output going into this StringWriter.
			try { run(); } finally { Console.SetOut(old); }
			return text.ToString();
		}

		[Fact]
		public void RegisterShowsEachErrorThenATakenNameThenLogsInAndChangesScene()
		{
			Title();
			// Each press of register reports the first problem only, in order: empty username,
			// password under six characters ("abc" has three), mismatched confirmation, then
			// missing display name.
			Play.Do("GameSparksController.GS_Register");
			Assert.True(view.UI_Interface.usernameError.gameObject.activeSelf);
			Assert.Equal("Please enter a username", view.UI_Interface.usernameError.text);
			Play.Do("type register_username ann", "type register_password abc", "type register_confirm_password abc", "GameSparksController.GS_Register");
			Assert.False(view.UI_Interface.usernameError.gameObject.activeSelf);
			Assert.Equal("*Password require minimum 6 characters", view.UI_Interface.passwordError.text);
			Play.Do("type register_password secret1", "type register_confirm_password secret2", "GameSparksController.GS_Register");
			Assert.Equal("*Password doesn't match", view.UI_Interface.passwordError.text);
			Play.Do("type register_confirm_password secret1", "GameSparksController.GS_Register");
			Assert.Equal("Please enter a display name", view.UI_Interface.displaynameError.text);

			Play.Do("type displayName Ann", "GameSparksController.GS_Register");
			Assert.Equal("Registration Successful", PopOut);
			// Registering again with the same fields hits the server's check for the name ann.
			Play.Do("GameSparksController.GS_Register");
			Assert.Equal("USERNAME: TAKEN", PopOut);
			Play.Do("GameSparksView.ButtonClick_PopOutOk", "type register_username bob", "GameSparksController.GS_Register");
			Assert.Equal("Registration Successful", PopOut);
			// Dismissing the registration pop-out starts a login whose result shows a frame later,
			// and dismissing that pop-out loads MainMonScene.
			Play.Do("GameSparksView.ButtonClick_PopOutOk");
			Play.Frames(1);
			Assert.Equal("Login Successful", PopOut);
			Play.NoExceptions();
			Play.Do("GameSparksView.ButtonClick_PopOutOk");
			Play.Frames(1);
			Assert.Equal("MainMonScene", Application.loadedLevelName);
		}

		[Fact]
		public void LoginRefusesEmptyOfflineAndWrongPasswordThenGuestAndLogout()
		{
			Title();
			Account("ann");
			Play.Do("GameSparksController.GS_Login");
			Assert.Equal("Please enter username/password", PopOut);
			// Reachability is static on Application, so it is set back to a reachable value before
			// the password check.
			Application.internetReachability = NetworkReachability.NotReachable;
			Play.Do("GameSparksController.Guest_Login");
			Assert.Equal("No Internet Connection", PopOut);
			Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
			// "wrong12" has six characters, so it passes the length rule and only the server
			// refuses it.
			Login("ann", "wrong12");
			Assert.Equal("DETAILS: UNRECOGNISED", PopOut);
			Play.Do("GameSparksController.Guest_Login");
			Play.Frames(1);
			Assert.Equal("Guest Login Successful", PopOut);
			// Logout reports only on the console, so its output is captured.
			Assert.Contains("Session End Successful", Output(() => Play.Do("GameSparksController.LogoutGameSparksSession")));
			Play.NoExceptions();
		}

		[Fact]
		public void GooglePlusThenFacebookLogIn()
		{
			Title();
			// Facebook is logged out first so that CallFBLogin goes through the full login,
			// showing "logging in" before success three frames later.
			Facebook.Unity.FB.LogOut();
			Play.Do("GameSparksController.GooglePlusLogin");
			Play.Frames(2);
			Assert.Equal("Google+ Login Successful", PopOut);
			Play.Do("GameSparksController.CallFBLogin");
			Assert.Equal("Facebook logging in...", PopOut);
			Play.Frames(3);
			Assert.Equal("Facebook Login Successful", PopOut);
			Assert.True(PlayerPrefsX.GetBool("SocialLoggedIn"));
			Play.NoExceptions();
		}

		[Fact]
		public void PlayerDataIsSavedThenQueriedByOwnerAndFriend()
		{
			Title();
			Play.Do("GameSparksController.Guest_Login");
			// Both partial updates, one a plain value and one a nested map, are queued before any
			// frame runs and are stored a frame later.
			controller.ProgressPartialUpdate("level", "3", () => { });
			controller.ProgressPartialUpdate("stats", new Dictionary<string, string> { { "hp", "10" } }, () => { });
			Dictionary<string, object> one = null, all = null, friendOne = null, friendAll = null;
			Play.Frames(1);
			controller.GetSpecificDataQuery("level", d => one = d);
			controller.GetAllData(d => all = d);
			Play.Frames(1);
			// A single-key query wraps its values under "data", while GetAllData gives the stored
			// keys directly.
			Assert.Equal("3", ((Dictionary<string, object>)one["data"])["level"]);
			Assert.Equal("10", ((Dictionary<string, object>)all["stats"])["hp"]);

			Account("bob");
			List<Dictionary<string, object>> others = null;
			controller.FindRandomPlayers(list => others = list);
			Play.Frames(1);
			string guestId = (string)others[0]["playerId"];
			controller.GetSpecificFriendDataQuery(guestId, new List<string> { "level" }, d => friendOne = d);
			controller.GetAllFriendsData(guestId, d => friendAll = d);
			Play.Frames(1);
			// The specific friend query keys its result by the friend's player id, while the
			// all-data query gives the keys flat.
			Assert.Equal("3", ((Dictionary<string, object>)friendOne[guestId])["level"]);
			Assert.Equal("3", friendAll["level"]);

			Account("carl");
			controller.FindRandomPlayers(list => others = list);
			Play.Frames(1);
			// carl reads bob's data; bob saved nothing, so the result is empty.
			controller.GetAllFriendsData((string)others.Find(p => (string)p["displayName"] == "bob")["playerId"], d => friendAll = d);
			Play.Frames(1);
			Assert.Empty(friendAll);
			Play.NoExceptions();
		}

		[Fact]
		public void FriendInviteIsDeniedThenAcceptedAndListedWithPictures()
		{
			List<string> bob = AnnInvitesBob();
			Login("bob");
			List<GameSparksController.MessageDetails> requests = null;
			controller.GetFriendRequests(list => requests = list);
			Play.Frames(1);
			// The denied request disappears: after ann invites again, bob sees exactly one
			// request.
			controller.DenyFriendRequest_GS(requests[0].friendRequestID);
			Login("ann");
			controller.InviteFriendToGSFriendList(bob);
			Login("bob");
			controller.GetFriendRequests(list => requests = list);
			Play.Frames(1);
			Assert.Single(requests);
			// Accepting and then reloading the friend list in its callback needs two frames.
			controller.AcceptFriendRequest_GS(requests[0].friendRequestID, () => controller.GetGSFriendList(() => { }));
			Play.Frames(2);
			Assert.Equal("ann", Assert.Single(controller.FriendsList).playerName);

			int pictures = 0;
			// Each WWW request ends in an error here, so the picture callback never runs and only
			// the failure is logged.
			Assert.Contains("Display pic texture failed", Output(() => {
				controller.GetFriendsPictureFacebook(() => pictures++);
				Play.Frames(2);
			}));
			Assert.Equal(0, pictures);
			Play.NoExceptions();
		}

		[Fact]
		public void MessagesAreListedThenDismissedThroughTheMessageBox()
		{
			AnnInvitesBob();
			Login("bob");
			List<GameSparksController.MessageDetails> plain = null, requests = null;
			controller.GetMessageRequest(list => plain = list);
			controller.GetFriendRequests(list => requests = list);
			Play.Frames(1);
			// Friend invites appear only among friend requests, never among the plain messages.
			Assert.Empty(plain);
			Assert.Equal("ann wants to be your friend.", Assert.Single(requests).message);

			MessageBoxView box = new GameObject("MessageBox").AddComponent<MessageBoxView>();
			box.MessageID = requests[0].messageID;
			// The action given to DismissMessage runs on DismissOnClick; here it dismisses on the
			// server, then reloads the requests, so after two frames the list is empty.
			box.DismissMessage(() => controller.DismissMessageRequest(box.MessageID, () => controller.GetFriendRequests(list => requests = list)));
			box.DismissOnClick();
			Play.Frames(2);
			Assert.Empty(requests);
			Play.NoExceptions();
		}

		[Fact]
		public void PlayServicesUnlockAnAchievementAndTimeTheScene()
		{
			// Everything, including the scene loads, runs inside Output so that the analytics and
			// Play Games log lines are captured.
			string output = Output(() => {
				Title();
				GooglePlayServiceController.Instance.Login();
				Play.Do("GooglePlayServiceController.UnlockAchievement ach_first");
				Play.Load("Gachapon");
				// Leaving Gachapon for the world map logs the time spent in that scene; pausing
				// and resuming at once stays within the session timeout.
				Play.Do("BottomPanel.ButtonClick_WorldMap");
				EngineHost.Pause(true);
				EngineHost.Pause(false);
			});
			Assert.Contains("[Analytics] StartSession", output);
			Assert.Contains("Login Success : True", output);
			Assert.Contains("[PlayGames] ReportProgress ach_first 100", output);
			Assert.Contains("Achievement Updated", output);
			Assert.Contains("[Analytics] Event Duration / Scene Duration / Duration at Gachapon", output);
			Assert.Contains("Game resumes before session timeout", output);
			Assert.Equal("WorldMap", Application.loadedLevelName);
			Play.NoExceptions();
		}
	}
}
