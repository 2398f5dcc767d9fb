/*
 * Signs the player in to GameSparks and moves them to the next scene, then serves player data,
 * friends and messages through GameSparks and the Facebook SDK. There are four sign-in routes:
 * username and password, registration, device (guest), Facebook and Google+. On success each route
 * calls GetCurrentPlayerDetails, which stores playerData and shows a popup whose OK button loads
 * sceneName through LoadLevelSelection. For Facebook, Awake starts FB.Init, and a saved
 * "SocialLoggedIn" flag makes OnInitComplete log in again at once; AuthCallback, APICallback and
 * GameSparksLoginAfterFB then run in turn. The data, friend and message methods send GameSparks
 * requests and pass parsed results to caller callbacks, mostly only on success.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using GameSparks.Api;
using GameSparks.Api.Messages;
using Facebook.Unity;
using Facebook.MiniJSON;
using GameSparks;
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using System;
using System.Text.RegularExpressions;

/// <summary>
/// Must sit on the same GameObject as a GameSparksView, because Awake fetches it from there and
/// every popup and form field is reached through it.
/// </summary>
public class GameSparksController : MonoBehaviour 
{
	#region Class Declaration
	/// <summary>
	/// One player entry: playerExternal_id holds the "FB" external id from GameSparks or the
	/// Facebook id from the Graph API, and picture is filled in later by the picture coroutines.
	/// </summary>
	public class PlayerData
	{
		public Texture2D picture;
		public string playerExternal_id;
		public string playerGameSparkID;
		public string playerName;
		public string playerUsername;
	}

	/// <summary>
	/// One GameSparks message, built by GetMessageRequest and GetFriendRequests from the message's
	/// "data" object.
	/// </summary>
	public class MessageDetails
	{
		/// <summary>
		/// Enum.TryParse matches these names against the message's messageType string
		/// case-sensitively, so "friendRequest" parses but "FriendRequest" does not.
		/// </summary>
		public enum MessageType
		{
			message,
			friendRequest,
			gift
		}

		public MessageType messageType;
		public string message;
		public string messageID;
		public string friendRequestID;
		public string senderID;
	}
	#endregion
	/// <summary>
	/// Fetched in Awake; every UI feedback call in this class goes through it.
	/// </summary>
	private GameSparksView gameSparksView;
	
	/// <summary>
	/// Scene opened by LoadLevelSelection after any successful login; the caller or the prefab must
	/// set it first.
	/// </summary>
	public string sceneName = string.Empty;

	/// <summary>
	/// Profile fields of the Facebook user, written by APICallback from the Graph /me result.
	/// </summary>
	string userName = string.Empty;
	string serverDateTime = string.Empty;
	string fbID = string.Empty;
	string email = string.Empty;
	string deviceID = string.Empty;
	/// <summary>
	/// Facebook access token taken in APICallback and sent in FacebookConnectRequest.
	/// </summary>
	string fbLoginToken = string.Empty;
	/// <summary>
	/// Sent as the access token by GameSparksLoginAfterGooglePlus.
	/// </summary>
	string googlePlusToken = string.Empty;
	private bool loggedIn;
	
	/// <summary>
	/// Mirrored into the "SocialLoggedIn" PlayerPrefsX key so OnInitComplete can restart Facebook
	/// login on the next launch.
	/// </summary>
	private bool socialLoggedIn;
	
	private bool shownAds;
	
	/// <summary>
	/// Set by GetMyPicture when the download succeeds.
	/// </summary>
	private Texture fbMePicture;
	
	/// <summary>
	/// Holds the caller's callback across the asynchronous Graph call in RequestFriendListFromFB
	/// until GetFriendsInfo finishes.
	/// </summary>
	private Action onCompleteAction;
	
	/// <summary>
	/// GameSparks "friendsList" team members other than the current player, rebuilt by
	/// GetGSFriendList.
	/// </summary>
	private List<PlayerData> friendsList = new List<PlayerData>();
	
	/// <summary>
	/// Facebook friends with pictures, rebuilt by RequestFriendListFromFB and GetFriendsInfo.
	/// </summary>
	private List<PlayerData> fb_friendsList = new List<PlayerData>();
	
	/// <summary>
	/// Each fetch clears and refills the same list instance and passes it to the callback, so a
	/// later fetch empties a list a caller still holds.
	/// </summary>
	private List<MessageDetails> messageList = new List<MessageDetails>();
	
	private List<MessageDetails> friendRequestList = new List<MessageDetails>();
	
	/// <summary>
	/// Current player, replaced on each successful GetCurrentPlayerDetails; GetGSFriendList reads
	/// its id.
	/// </summary>
	private PlayerData playerData;
	string location = string.Empty;
	string birthday = string.Empty;
	string gender = string.Empty;
	string mobileNumber = string.Empty;

	private delegate void OnCompleteDelegate();

	//------------------------------------
	// Singleton

	public static string playerTagsPath = "GameSparks/Prefabs/GamesparksObj";
	static GameSparksController instance;
	
	public List<PlayerData> FriendsList { get {return friendsList;} }
	public List<PlayerData> Fb_friendsList { get {return fb_friendsList;} }
	public List<MessageDetails> MessageList { get {return messageList;} }
	
	/// <summary>
	/// On first access, creates the prefab from Resources at playerTagsPath, names it and keeps it
	/// across scene loads; later accesses return the same component.
	/// </summary>
	public static GameSparksController Instance { 
		get {
			if (instance == null) {
				GameObject go = Instantiate(Resources.Load<GameObject>(playerTagsPath));
				go.name = "~GameSparksObj";
				instance = go.GetComponent<GameSparksController>();
				DontDestroyOnLoad(instance.gameObject);
			}
			return instance; 
		} 
	}
	//------------------------------------	
	void Awake()
	{
		// Starting Facebook init here, before any button can be pressed, lets OnInitComplete start
		// an automatic login when the saved flag is set.
		CallFBInit();
		gameSparksView = GetComponent<GameSparksView>();
	}
	void Start()
	{
		// Assigning (not adding) replaces any earlier catch-all GameSparks message handler with
		// one that only logs the raw JSON.
		GSMessageHandler._AllMessages = HandleGameSparksMessageReceived;

	}
	public void ShowLoadingScreen(bool isActive){
		gameSparksView.ShowLoadingScreen(isActive);
	}
	public void ShowPlayerTagCanvas(bool isActive){
		gameSparksView.UI_Interface.PlayerTagsMainUI.SetActive(isActive);
	}

	void HandleGameSparksMessageReceived(GSMessage e)
	{
		Debug.Log("MSG : " + e.JSONString);
	}
	// it updates the needed save file of the player.
	void UpdateLocalBool (string key, bool value)
	{
		PlayerPrefsX.SetBool (key, value);
	}

	/// <summary>
	/// Returns PlayerPrefsX.GetBool's result unchanged.
	/// </summary>
	bool GetLocalBool (string key)
	{
		if (PlayerPrefsX.GetBool (key)) {
			return true;
		} else
			return false;
	}
	#region SCENENAVIGATION
	/// <summary>
	/// Passed as the OK callback of every login-success popup.
	/// </summary>
	void GoToSceneWrapper()
	{
		StartCoroutine (LoadLevelSelection());
	}

	/// <summary>
	/// Starts loading with activation held back, shows the loading screen for one frame, then hides
	/// it and lets the scene switch in as soon as loading ends.
	/// </summary>
	IEnumerator LoadLevelSelection()
	{
		AsyncOperation async = Application.LoadLevelAsync (sceneName);
		async.allowSceneActivation = false;
		ShowLoadingScreen(true);
		yield return null;
		ShowLoadingScreen(false);
		async.allowSceneActivation = true;
		
	}
	#endregion
	
	#region VALIDATION
	//EMAIL
	bool ValidateEmail(string emailaddress)
	{
		string MatchEmailPattern =
			@"^([\w-\.]+)@((\[[0-9]{1,3}" +
			@"\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))" +
			@"([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$";
		return Regex.IsMatch (emailaddress, MatchEmailPattern);
	}
	//EMPTY FIELD
	bool ValidateEmptyFields(string text)
	{
		if(string.IsNullOrEmpty(text))  {		
			return false;
		}
		return true;
	}
	//PASSWORD
	bool ValidatePassword(string pswd, string validatePswd, out string errorMsg)
	{
		errorMsg = string.Empty;
		if(pswd == validatePswd && pswd != string.Empty && pswd.Length >= 6) {
			errorMsg = string.Empty;
			return true;
		}
		else if(string.IsNullOrEmpty(pswd) || pswd.Length < 6){
			errorMsg = "*Password require minimum 6 characters";
			return false;
		}
		else {
			errorMsg = "*Password doesn't match";
			return false;
		}
	}
	/// <summary>
	/// True only for LAN or carrier reachability; this reads the device's network state and does
	/// not contact the server.
	/// </summary>
	public bool CheckOnlineStatus()
	{
		bool result = false;
		if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork || Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork) {
			result = true;		
		}
		
		return result;
	}
	#endregion
	
	/// <summary>
	/// Builds a fresh PlayerData from AccountDetailsRequest (user id, display name and the "FB"
	/// external id) and replaces playerData only on success, before calling oncomplete.
	/// </summary>
	public void GetCurrentPlayerDetails(Action oncomplete)
	{
		new AccountDetailsRequest()
		.Send((response) => {
			// On error oncomplete is never invoked, so the login flows that wait on it do not
			// change scene; the popup shows the error with its OK button.
			if (response.HasErrors) {
				Debug.Log("Account Detail Request error");
				gameSparksView.PopOutHandler("Account Detail Request error", true, null);
			}
			else {
				PlayerData _playerData = new PlayerData();
				_playerData.playerGameSparkID = response.UserId;
				
				// Accounts without linked social ids have no ExternalIds, so playerExternal_id
				// stays null for them.
				if(response.ExternalIds != null) {
					_playerData.playerExternal_id = response.ExternalIds.GetString("FB");
				}
				_playerData.playerName = response.DisplayName;
				playerData = _playerData;
				Debug.Log("GS id: " + playerData.playerGameSparkID);
				Debug.Log("External id: " + playerData.playerExternal_id);
				Debug.Log("Display name: " + playerData.playerName);
				oncomplete();
			}
		});
	}
	
	#region GS AUTHENTICATION	
	// GAME SPARKS
	public void GS_Register()
	{
		if(CheckOnlineStatus()) {
			// Clears errors from an earlier attempt before the fields are checked again.
			gameSparksView.DisableErrorMsg();
			
			string errMsg = string.Empty;
			
			string _username = gameSparksView.UI_Interface.register_username.text;
			string _password = gameSparksView.UI_Interface.register_password.text;
			string _password_confirm = gameSparksView.UI_Interface.register_confirm_password.text;
			string _displayName = gameSparksView.UI_Interface.displayName.text;
			
			if(!ValidateEmptyFields(_username)) {
				gameSparksView.ErrorMsgHandler(gameSparksView.UI_Interface.usernameError, "Please enter a username");
			} else if(!ValidatePassword(_password, _password_confirm, out errMsg)) {
				gameSparksView.ErrorMsgHandler(gameSparksView.UI_Interface.passwordError, errMsg);
			} else if(!ValidateEmptyFields(_displayName)) {
				gameSparksView.ErrorMsgHandler(gameSparksView.UI_Interface.displaynameError, "Please enter a display name");
			} else {
				gameSparksView.PopOutHandler("Registering...", false, null);
				new RegistrationRequest()
					.SetUserName(_username)
						.SetPassword(_password)
						.SetDisplayName(_displayName)
						.Send((response) => {
					if(!response.HasErrors) {
						Debug.Log("Registration Successful");
						gameSparksView.PopOutHandler("Registration Successful", true, () => {
							GameSparksAuthLogin(_username, _password);
						});
					}else{
						Debug.Log("Registration Fail : " + response.Errors);
						string errorMsg = string.Empty;
						// Each pass overwrites errorMsg, so only the last key and value in
						// enumeration order reach the popup, formatted as "key: value".
						foreach(var errors in response.Errors.BaseData){
							errorMsg = errors.Key + ": " + errors.Value; 
						}
						gameSparksView.PopOutHandler(errorMsg, true, null);
					}
				});
			}
		}	
	}
	
	/// <summary>
	/// Field checks are left to GameSparksView.CheckLoginFields; the popup showing the result comes
	/// from GameSparksAuthLogin.
	/// </summary>
	public void GS_Login()
	{
		if(CheckOnlineStatus()) {
			if(gameSparksView.CheckLoginFields()) {
				gameSparksView.PopOutHandler("Logging in...", false, null);
				string _username = gameSparksView.UI_Interface.login_username.text;
				string _password = gameSparksView.UI_Interface.login_password.text;
				GameSparksAuthLogin(_username, _password);
			}
			else {
				gameSparksView.PopOutHandler("Please enter username/password", true, null);
			}
		}else {
			gameSparksView.PopOutHandler("No Internet Connection", true, null);				
		}
	}

	/// <summary>
	/// Needs no form input; DeviceAuthenticationLogin identifies the player by device.
	/// </summary>
	public void Guest_Login() {
		if(CheckOnlineStatus()) {
			gameSparksView.PopOutHandler("Logging in...", false, null);
			DeviceAuthenticationLogin();
		}else {
			gameSparksView.PopOutHandler("No Internet Connection", true, null);				
		}
	}

	/// <summary>
	/// Shared by GS_Login and the OK button after registration. On success the chain runs auth,
	/// then account details, then the success popup, then the scene load on OK.
	/// </summary>
	void GameSparksAuthLogin(string username, string password)
	{
		new AuthenticationRequest()
			.SetUserName(username)
			.SetPassword(password)
			.Send((response) => {
				if (!response.HasErrors) {
					Debug.Log("Authentication Successful");
					GetCurrentPlayerDetails(() => {
						gameSparksView.PopOutHandler("Login Successful", true, GoToSceneWrapper);
					});

				} else {
					Debug.Log("Authentication Fail : " + response.Errors);
					string errorMsg = string.Empty;
					foreach(var errors in response.Errors.BaseData){
						errorMsg = errors.Key + ": " + errors.Value; 
					}
					gameSparksView.PopOutHandler(errorMsg, true, null);

				}
			});
	}

	/// <summary>
	/// Does nothing unless the Facebook SDK reports a login. SetSwitchIfPossible(true) lets
	/// GameSparks switch to the player already linked to this Facebook account.
	/// </summary>
	void GameSparksLoginAfterFB()
	{
		print("GS LOGIN AFTER FB NOW...");
		if(FB.IsLoggedIn) {
			new FacebookConnectRequest()
				.SetAccessToken(fbLoginToken)
				.SetSwitchIfPossible( true )
				.Send((response) => {
				if (response.HasErrors) {
					Debug.Log("Something failed when connecting with Facebook " + response.Errors.JSON);
					gameSparksView.PopOutHandler("Facebook Login Failed", true, null);
				}
				else {
					Debug.Log("Gamesparks Facebook Login Successful");
					GetCurrentPlayerDetails(() =>{
						gameSparksView.PopOutHandler("Facebook Login Successful", true, GoToSceneWrapper);
					});
				}
			});
		}
	}
	/// <summary>
	/// Same flow as the Facebook connect but with a Google+ token; it is gated on
	/// Social.localUser.authenticated and does nothing otherwise.
	/// </summary>
	void GameSparksLoginAfterGooglePlus()
	{
		print("GS LOGIN AFTER GOOGLE+ NOW...");
		if(Social.localUser.authenticated) {
			new GooglePlusConnectRequest()
				.SetAccessToken(googlePlusToken)
				.SetSwitchIfPossible( true )
				.Send((response) => {
				if (response.HasErrors) {
					Debug.Log("Something failed when connecting with Google+ " + response.Errors.JSON);
					gameSparksView.PopOutHandler("Google+ Login Failed", true, null);
				}
				else {
					Debug.Log("Gamesparks Google+ Login Successful");
					GetCurrentPlayerDetails(() =>{
						gameSparksView.PopOutHandler("Google+ Login Successful", true, GoToSceneWrapper);
					});
				}
			});
		}
	}

	void DeviceAuthenticationLogin()
	{
		new DeviceAuthenticationRequest()
			.Send((response) => {
				if (!response.HasErrors) {
					Debug.Log("Device Authentication Successful");
					GetCurrentPlayerDetails(() =>{
						gameSparksView.PopOutHandler("Guest Login Successful", true, GoToSceneWrapper);
					});
				} else {
					Debug.Log("Device Authentication Fail : " + response.Errors);
					string errorMsg = string.Empty;
					foreach(var errors in response.Errors.BaseData){
						errorMsg = errors.Key + ": " + errors.Value; 
					}
					gameSparksView.PopOutHandler(errorMsg, true, null);
				}
			});
	}

	/// <summary>
	/// Only logs the outcome; playerData and the cached lists are left as they are.
	/// </summary>
	public void LogoutGameSparksSession()
	{
		new EndSessionRequest().Send((response) => {
			if (response.HasErrors) {
				Debug.Log("End Session Request Failed. " + response.Errors.JSON);
			} else {
				Debug.Log("Session End Successful");
			}
		});
	}
	#region script data (collect/query data)
	/// <summary>
	/// Sends a PROG_UPDATE event whose server script applies VAL at PATH. onComplete runs only on
	/// success, so a waiting caller gets no call on error.
	/// </summary>
	public void ProgressPartialUpdate (string pathString, string valueString, Action onComplete)
	{
		new LogEventRequest ().SetEventKey ("PROG_UPDATE").SetEventAttribute ("PATH", pathString).SetEventAttribute ("VAL", valueString).Send ((response) => {
			if (response.HasErrors) {
				Debug.Log ("Error partial update");
			} else {
				Debug.Log ("Partial update success");
				onComplete ();
			}
		});
	}

	/// <summary>
	/// Copies the dictionary into GSRequestData so VAL is sent as a JSON object with string values,
	/// e.g. {"coins":"10"}.
	/// </summary>
	public void ProgressPartialUpdate (string pathString, Dictionary<string, string> data, Action onComplete)
	{
		GSRequestData dataList = new GSRequestData ();
		foreach (KeyValuePair<string, string> eachData in data) {
			dataList.Add (eachData.Key, eachData.Value);
		}

		new LogEventRequest ().SetEventKey ("PROG_UPDATE").SetEventAttribute ("PATH", pathString).SetEventAttribute ("VAL", dataList).Send ((response) => {
			if (response.HasErrors) {
				Debug.Log ("Error partial update");
			} else {
				Debug.Log ("Partial update success");
				onComplete ();
			}
		});
	}

	/// <summary>
	/// Unlike GetAllData, reads "player_Data" as a list, takes its first entry and passes the whole
	/// deserialized object on without unwrapping "data".
	/// </summary>
	public void GetSpecificDataQuery (string pathString, Action<Dictionary<string, object>> onComplete)
	{
		new LogEventRequest ().SetEventKey ("PROG_QUERY").SetEventAttribute ("PATH", pathString).Send ((response) => {
			if (response.HasErrors) {
				Debug.Log ("Error loading query");
			} else {
				Debug.Log ("Query data success");
				GSData queriedData = response.ScriptData.GetGSDataList ("player_Data") [0];
				var json = Json.Deserialize (queriedData.JSON) as Dictionary<string,object>;
				onComplete (json);
			}
		});
	}

	/// <summary>
	/// Each path gets a "data." prefix, e.g. ["level"] becomes ["data.level"]. The reply's nested
	/// objects are merged one level down and wrapped under the friend id: {"data":{"level":3}} with
	/// id "p1" becomes {"p1":{"level":3}}. onComplete is optional.
	/// </summary>
	public void GetSpecificFriendDataQuery (string id, List<string> pathStringList, Action<Dictionary<string, object>> onComplete = null)
	{
		List<string> friendPath = new List<string> ();
		foreach (string eachPath in pathStringList) {
			friendPath.Add ("data." + eachPath);
		}
		new LogEventRequest ().SetEventKey ("FRIEND_DATA_QUERY").SetEventAttribute ("ID", id).SetEventAttribute ("PATH", friendPath).Send ((response) => {
			if (response.HasErrors) {
				Debug.Log ("Error loading query");
			} else {
				Debug.Log ("Query data success");
				GSData queriedData = response.ScriptData.GetGSData ("player_Data");
				if (queriedData != null) {
					Dictionary<string,object> returnDict = new Dictionary<string, object> ();
					var json = Json.Deserialize (queriedData.JSON) as Dictionary<string,object>;
					foreach (KeyValuePair<string,object> eachKeyValuePair in json) {
						Dictionary<string,object> valueData = eachKeyValuePair.Value as Dictionary<string,object>;
						foreach (KeyValuePair<string,object> eachValuePair in valueData) {
							returnDict.Add (eachValuePair.Key, eachValuePair.Value);
						}
					}
					Dictionary<string,object> newReturnDict = new Dictionary<string, object> ();
					newReturnDict.Add (id, returnDict);
					if (onComplete != null) onComplete (newReturnDict);
				} else {
					if (onComplete != null) onComplete (new Dictionary<string, object> ());
				}
			}
		});
	}

	/// <summary>
	/// An empty PATH asks for the whole record; only its "data" object is passed on, or an empty
	/// map when "player_Data" is absent.
	/// </summary>
	public void GetAllData (Action<Dictionary<string, object>> onComplete)
	{
		new LogEventRequest ().SetEventKey ("PROG_QUERY").SetEventAttribute ("PATH", string.Empty).Send ((response) => {
			if (response.HasErrors) {
				Debug.Log ("Error loading query");
			} else {
				Debug.Log ("Query data success");
				GSData queriedData = response.ScriptData.GetGSData ("player_Data");
				if (queriedData != null) {
					var json = Json.Deserialize (queriedData.JSON) as Dictionary<string,object>;
					onComplete (json ["data"] as Dictionary<string,object>);
				} else {
					onComplete (new Dictionary<string,object> ());
				}
			}
		});
	}

	/// <summary>
	/// Same as GetAllData, but reads the record of the player with the given id through
	/// FRIEND_DATA_QUERY.
	/// </summary>
	public void GetAllFriendsData (string id, Action<Dictionary<string, object>> onComplete)
	{
		new LogEventRequest ().SetEventKey ("FRIEND_DATA_QUERY").SetEventAttribute ("ID", id).SetEventAttribute ("PATH", string.Empty).Send ((response) => {
			if (response.HasErrors) {
				Debug.Log ("Error loading query");
			} else {
				Debug.Log ("Query data success");
				GSData queriedData = response.ScriptData.GetGSData ("player_Data");
				// As in GetAllData, a friend with no stored data gives an empty map.
				if (queriedData != null) {
					var json = Json.Deserialize (queriedData.JSON) as Dictionary<string,object>;
					onComplete (json ["data"] as Dictionary<string,object>);
				} else {
					onComplete (new Dictionary<string,object> ());
				}
			}
		});
	}
	#endregion

	#region Friend List
	/// <summary>
	/// The list is cleared before the request, so it stays empty while the request runs and after
	/// an error. playerData must already be set by a login, because each member id is compared with
	/// it to drop the current player.
	/// </summary>
	public void GetGSFriendList(Action oncomplete)
	{
		friendsList.Clear();
		
		new GetTeamRequest()
			.SetTeamType("friendsList")
				.Send((response) => {
			if (response.HasErrors) {
				Debug.Log("Get friend list error!");
			}
			else {
				var _playerList = response.Members;
				foreach(var _player in _playerList) {
					if(_player.Id != playerData.playerGameSparkID) {
						PlayerData _playerData = new PlayerData();
						_playerData.playerGameSparkID = _player.Id;
						
						if(_player.ExternalIds != null) {
							_playerData.playerExternal_id = _player.ExternalIds.GetString("FB");
						}
						_playerData.playerName = _player.DisplayName;
						friendsList.Add(_playerData);
					}
				}
				oncomplete();
			}
		});
	}
	
	/// <summary>
	/// Runs the download coroutine on this component, so it stops if the GameObject is destroyed.
	/// </summary>
	public void GetFriendsPictureFacebook(Action onComplete = null)
	{
		StartCoroutine(GetFriendsPictureFromFacebook(onComplete));
	}
	
	/// <summary>
	/// Downloads 64-pixel pictures one friend at a time. The first failed download ends the loop
	/// for all later friends, and onComplete runs after each successful friend rather than once,
	/// e.g. up to three calls for three friends.
	/// </summary>
	IEnumerator GetFriendsPictureFromFacebook(Action onComplete = null)
	{
		foreach(var fData in friendsList) {
			WWW w = new WWW("https://graph.facebook.com/" + fData.playerExternal_id + "/picture?type=square&height=64&width=64");
			
			yield return w;
			if(!string.IsNullOrEmpty(w.error)) {
				print("Display pic texture failed : "+ w.error);
				break;
			}else {
				if(w.texture != null)
				{
					fData.picture = w.texture;
				}
			}
			if(onComplete != null) onComplete(); 
		}
	}
	#endregion

	#region Online Friend Request
	/// <summary>
	/// A friend request is sent as a GameSparks challenge with short code "friendRequest" that ends
	/// seven days after the current UTC time.
	/// </summary>
	public void InviteFriendToGSFriendList (List<string> listToInvite, Action onComplete = null)
	{
		new CreateChallengeRequest ().
			SetEndTime (DateTime.UtcNow.AddDays (7)).
			SetChallengeShortCode ("friendRequest").
			SetUsersToChallenge (listToInvite).Send ((response) => {
			if (response.HasErrors) {
				Debug.Log ("Error inviting friend to game");
			} else {
				if (onComplete != null) {
					onComplete ();
				}
			}
		});
	}

	/// <summary>
	/// Passes gsID as the friendRequestId attribute, e.g. a MessageDetails.friendRequestID from
	/// GetFriendRequests.
	/// </summary>
	public void AcceptFriendRequest_GS (string gsID, Action onComplete = null)
	{
		new LogEventRequest ().SetEventKey ("ACCEPT_FRIEND_REQUEST").SetEventAttribute ("friendRequestId", gsID).Send ((response) => {
			if (response.HasErrors) {
				Debug.Log ("Error accepting friend request!");
			} else {
				Debug.Log ("Friend accept success!");
				if (onComplete != null)
					onComplete ();
			}
		});
	}

	/// <summary>
	/// Same attribute as AcceptFriendRequest_GS, under the DENY_FRIEND_REQUEST event.
	/// </summary>
	public void DenyFriendRequest_GS (string gsID, Action onComplete = null)
	{
		new LogEventRequest ().SetEventKey ("DENY_FRIEND_REQUEST").SetEventAttribute ("friendRequestId", gsID).Send ((response) => {
			if (response.HasErrors) {
				Debug.Log ("Error denying friend request!");
			} else {
				Debug.Log ("Friend denied success!");
				if (onComplete != null)
					onComplete ();
			}
		});
	}
	//Random Friend list
	public void FindRandomPlayers(Action<List<Dictionary<string, object>>> onComplete = null)
	{
		// Asks the server script for three entries; the callback gets one deserialized map per
		// "random_player" entry, however many come back.
		int playerCount = 3;
		new LogEventRequest()
			.SetEventKey("FIND_RANDOM_PLAYER")
				.SetEventAttribute("entryCount", playerCount)
					.Send ((response) => {
			if (response.HasErrors) {
				Debug.Log ("Error finding random players!");
			} else {
				Debug.Log ("Random friend find success!");
				List<Dictionary<string, object>> randomPlayers = new List<Dictionary<string, object>>();
				List<GSData> queriedPlayers = response.ScriptData.GetGSDataList("random_player");
				for(int i = 0; i < queriedPlayers.Count; i++){
					var json = Json.Deserialize (queriedPlayers[i].JSON) as Dictionary<string,object>;
					randomPlayers.Add(json);
				}
				if(onComplete != null)  onComplete(randomPlayers);
			}
		});
	}
	#endregion
	
	#region Message
	/// <summary>
	/// Keeps only entries typed "message". Both branches of the count check call onComplete, so a
	/// successful fetch always reaches the callback, with an empty list when no messages are
	/// returned.
	/// </summary>
	public void GetMessageRequest(Action<List<MessageDetails>> onComplete)
	{
		messageList.Clear();
		
		new ListMessageRequest()
			.SetEntryCount(0)
				.Send((response) => {
			if (response.HasErrors) {
				Debug.Log ("Error getting Message Request!");
			} else {
				Debug.Log ("Get Message Request success!");
				
				var messages = response.BaseData.GetGSDataList("messageList");
				if(messages.Count!=0) {
					for (int i = 0; i < messages.Count; i++) {
						
						var data = messages[i].GetGSData("data");
						MessageDetails _messageData = new MessageDetails();
						// A message with no messageType, or one not listed, is skipped.
						if (data == null || !System.Enum.TryParse(data.GetString("messageType"), out _messageData.messageType)) {
							continue;
						}
						_messageData.message = data.GetString("message");
						_messageData.senderID = data.GetString("senderId");
						_messageData.friendRequestID = data.GetString("friendRequestId");
						_messageData.messageID = messages[i].GetString("messageId");
						
						if(_messageData.messageType == MessageDetails.MessageType.message) {
							messageList.Add(_messageData);
						}
					}
					onComplete(messageList);
				}else {
					onComplete( messageList );
				}
			}
		});
	}
	
	/// <summary>
	/// Fetches up to ten messages and keeps only "friendRequest" entries, so a friend request only
	/// appears here when it is among those ten.
	/// </summary>
	public void GetFriendRequests(Action<List<MessageDetails>> onComplete)
	{
		friendRequestList.Clear();
		
		new ListMessageRequest()
			.SetEntryCount(10)
				.Send((response) => {
			if (response.HasErrors) {
				Debug.Log ("Error getting Message Request!");
			} else {
				Debug.Log ("Get Message Request success!");
				
				var messages = response.BaseData.GetGSDataList("messageList");
				if(messages.Count!=0) {
					for (int i = 0; i < messages.Count; i++) {
						
						var data = messages[i].GetGSData("data");
						MessageDetails _messageData = new MessageDetails();
						// A message with no messageType, or one not listed, is skipped.
						if (data == null || !System.Enum.TryParse(data.GetString("messageType"), out _messageData.messageType)) {
							continue;
						}
						_messageData.message = data.GetString("message");
						_messageData.senderID = data.GetString("senderId");
						_messageData.friendRequestID = data.GetString("friendRequestId");
						_messageData.messageID = messages[i].GetString("messageId");
						
						if(_messageData.messageType == MessageDetails.MessageType.friendRequest) {
							friendRequestList.Add(_messageData);
						}
					}
					onComplete(friendRequestList);
				}else {
					onComplete( friendRequestList );
				}
			}
		});
	}
	
	/// <summary>
	/// onComplete is optional and runs only when the dismiss succeeds.
	/// </summary>
	public void DismissMessageRequest(string messageID, Action onComplete = null)
	{
		new DismissMessageRequest()
			.SetMessageId(messageID)
				.Send((response) => {
			if (response.HasErrors) {
				Debug.Log ("Dissmiss Msg error!");
			} else {
				Debug.Log ("Dissmiss Msg success!");
				if(onComplete != null) onComplete();
			}
		});
	}
	#endregion
	#endregion
	
	#region FB AUTH
	#region FB AUTHENTICATION	
	#region Init
	/// <summary>
	/// The IsInitialized check skips a second FB.Init if another instance runs Awake.
	/// </summary>
	void CallFBInit() {
		if (!FB.IsInitialized) {
			FB.Init(OnInitComplete, OnHideUnity);
		}
	}
	/// <summary>
	/// The flag is cleared and saved first so the next launch does not log in again automatically.
	/// AuthCallback also calls this on cancel or error, which ends the GameSparks session as well.
	/// </summary>
	public void FBLogout(){
		socialLoggedIn = false;
		UpdateLocalBool("SocialLoggedIn", socialLoggedIn);
		FB.LogOut();
		
		LogoutGameSparksSession();
	}
	/// <summary>
	/// Resumes Facebook login automatically when the previous run ended logged in through a social
	/// account.
	/// </summary>
	void OnInitComplete() {
		Debug.Log("FB.Init completed: " + FB.IsInitialized);
		if(GetLocalBool("SocialLoggedIn") ) {
			CallFBLogin();
		}
	}
	
	void OnHideUnity(bool isGameShown) {
		Debug.Log("Is game showing? " + isGameShown);
	}	
	#endregion
	
	#region login
	/// <summary>
	/// The permissions requested here cover the fields that AuthCallback then queries from /me.
	/// </summary>
	public void CallFBLogin() {
		var perms = new List<string>(){"public_profile", "email", "user_friends", "user_location", "user_birthday"};
		FB.LogInWithReadPermissions(perms, AuthCallback);
	}

	/// <summary>
	/// Three outcomes: a cancel logs out silently, an error logs out and shows the SDK's error
	/// text, and success queries /me and continues in APICallback.
	/// </summary>
	void AuthCallback(ILoginResult result) {
		if (result.Cancelled) {			
			FBLogout();
			Debug.Log("User cancelled login");
		}
		else if(!string.IsNullOrEmpty(result.Error)) {
			Debug.Log("Error Occured");
			FBLogout();
			gameSparksView.PopOutHandler(result.Error, true, null);
		}
		else {
			gameSparksView.PopOutHandler("Facebook logging in...", false, null);
			AccessToken accessToken = AccessToken.CurrentAccessToken;
			FB.API("/me?fields=name,friends,id,email,location,birthday", HttpMethod.GET, APICallback);
		}
	}
	
	/// <summary>
	/// The flag is saved before the GameSparks connect request is sent, so it does not depend on
	/// that request's result.
	/// </summary>
	void APICallback(IGraphResult result)
	{
		userName = GetStringFromDict(result, "name");
		fbID = GetStringFromDict(result, "id");
		email = GetStringFromDict(result, "email");
		fbLoginToken = AccessToken.CurrentAccessToken.TokenString;
		GetLocation(result);
		GetBirthday(result);
		gender = GetStringFromDict(result, "gender");
		
		socialLoggedIn = true;
		UpdateLocalBool("SocialLoggedIn", socialLoggedIn);
		
		GameSparksLoginAfterFB();
	}
	
	/// <summary>
	/// Fetches the user's own 64-pixel picture into fbMePicture; on error it only prints and leaves
	/// the field unchanged.
	/// </summary>
	IEnumerator GetMyPicture()
	{
		WWW w = new WWW("https://graph.facebook.com/"+fbID+"/picture?type=square&height=64&width=64");

		yield return w;
		if(!string.IsNullOrEmpty(w.error)) {
			print("Display pic texture failed : "+ w.error);
		}else{
			if(w.texture != null)
			{
				fbMePicture = w.texture;
			}
		}
	}
	#endregion
	#region FACEBOOK LIST
	/// <summary>
	/// Setting the field to null before adding means only the latest caller is notified. When
	/// Facebook is not logged in, the callback runs at once with the list just cleared.
	/// </summary>
	public void RequestFriendListFromFB(Action _onCompleteAction)
	{
		fb_friendsList.Clear();
		
		if(FB.IsLoggedIn) {
			FB.API("/me/friends?fields=id,name", HttpMethod.GET, GetFriendsInfoWrapper);
			onCompleteAction = null;
			onCompleteAction += _onCompleteAction;
		}else {
			Debug.Log("User cancelled request");
			_onCompleteAction();
		}
	}
	
	void GetFriendsInfoWrapper(IGraphResult result)
	{
		StartCoroutine(GetFriendsInfo(result));
	}

	/// <summary>
	/// Downloads each friend's picture in turn and adds the friend only after the download. The
	/// first failed download stops the loop, so that friend and all later ones are missing, but
	/// onCompleteAction still runs.
	/// </summary>
	IEnumerator GetFriendsInfo(IGraphResult result)
	{
		
		List<object> tempList = (List<object>)result.ResultDictionary["data"];
		List<string> friendIDList = new List<string>();
		if(tempList.Count > 0) {
			
			for(int i = 0; i < tempList.Count; i++) {
				var temp = tempList[i] as Dictionary<string, object>;
				PlayerData fData = new PlayerData();
				fData.playerName = temp["name"] as string;
				fData.playerExternal_id = temp["id"] as string;
				WWW w = new WWW("https://graph.facebook.com/"+fData.playerExternal_id+"/picture?type=square&height=64&width=64");
				
				yield return w;
				if(!string.IsNullOrEmpty(w.error)) {
					print("Display pic texture failed : "+ w.error);
					break;
				}else {
					if(w.texture != null)
					{
						fData.picture = w.texture;
					}
				}
				fb_friendsList.Add(fData);
				friendIDList.Add(fData.playerExternal_id);
			}
		}
		if(onCompleteAction != null)
			onCompleteAction();
	}
	#endregion
	#region get info checker
	/// <summary>
	/// A missing key gives ""; a present value that is not a string gives null through the as cast.
	/// </summary>
	string GetStringFromDict(IGraphResult result, string parameter)
	{
		string tempString = string.Empty;
		if(result.ResultDictionary.ContainsKey(parameter)) {			
			tempString = result.ResultDictionary[parameter] as string;
			print("Get "+tempString+" success!");
		}else{
			tempString = string.Empty;
		}
		return tempString;
	}
	
	/// <summary>
	/// Stores only the location's "name" entry, or "" when the result has no location.
	/// </summary>
	void GetLocation(IGraphResult result)
	{
		if(result.ResultDictionary.ContainsKey("location")) {
			var locationDict = result.ResultDictionary["location"] as Dictionary<string,object>; 
			location = locationDict["name"] as string;
			print("Get Location success!");
		}else {
			location = string.Empty;
		}
	}
	
	/// <summary>
	/// Parses with Convert.ToDateTime, which uses the current culture, and writes the date without
	/// zero padding, e.g. 7 March 1990 becomes "1990/3/7".
	/// </summary>
	void GetBirthday(IGraphResult result)
	{
		if (result.ResultDictionary.ContainsKey ("birthday")) {
			string rawBirthday = result.ResultDictionary ["birthday"] as string;
			DateTime birthdayTime = System.Convert.ToDateTime (rawBirthday);
			string year = birthdayTime.Year.ToString ();
			string month = birthdayTime.Month.ToString ();
			string day = birthdayTime.Day.ToString ();
			if (string.IsNullOrEmpty (year)) {
				birthday = string.Empty;
			} else {
				birthday = year+"/"+month+"/"+day;
				print("Get Birthday success!");
			}
		}else {
			birthday = string.Empty;
		}
	}
	#endregion
	#endregion
	#endregion

	#region GOOGLE+AUTH
	// GOOGLE+
	public void GooglePlusLogin()
	{
		// Hands GameSparksLoginAfterGooglePlus to the Google Play controller as its login
		// callback.
		GooglePlayServiceController.Instance.Login(GameSparksLoginAfterGooglePlus);
	}
	#endregion

	#region HELPER FUNCTIONS
	void GiveStaminaToFriend(long friendID)
	{
	}
	#endregion
}
