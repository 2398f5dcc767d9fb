// Stand-in for GameSparks.Api.Requests: the requests the game sends, with their Set* calls.
using System;
using System.Collections.Generic;
using GameSparks.Core;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests
{
	public class RegistrationRequest : GSTypedRequest<RegistrationRequest, RegistrationResponse>
	{
		public RegistrationRequest() : base(".RegistrationRequest", d => new RegistrationResponse(d)) { }
		public RegistrationRequest SetUserName(string userName) { return Set("userName", userName); }
		public RegistrationRequest SetPassword(string password) { return Set("password", password); }
		public RegistrationRequest SetDisplayName(string displayName) { return Set("displayName", displayName); }
	}

	public class AuthenticationRequest : GSTypedRequest<AuthenticationRequest, AuthenticationResponse>
	{
		public AuthenticationRequest() : base(".AuthenticationRequest", d => new AuthenticationResponse(d)) { }
		public AuthenticationRequest SetUserName(string userName) { return Set("userName", userName); }
		public AuthenticationRequest SetPassword(string password) { return Set("password", password); }
	}

	/// <summary>Signs in the guest account of this device.</summary>
	public class DeviceAuthenticationRequest : GSTypedRequest<DeviceAuthenticationRequest, AuthenticationResponse>
	{
		public DeviceAuthenticationRequest() : base(".DeviceAuthenticationRequest", d => new AuthenticationResponse(d)) { }
	}

	public class FacebookConnectRequest : GSTypedRequest<FacebookConnectRequest, AuthenticationResponse>
	{
		public FacebookConnectRequest() : base(".FacebookConnectRequest", d => new AuthenticationResponse(d)) { }
		public FacebookConnectRequest SetAccessToken(string accessToken) { return Set("accessToken", accessToken); }
		public FacebookConnectRequest SetSwitchIfPossible(bool switchIfPossible) { return Set("switchIfPossible", switchIfPossible); }
	}

	public class GooglePlusConnectRequest : GSTypedRequest<GooglePlusConnectRequest, AuthenticationResponse>
	{
		public GooglePlusConnectRequest() : base(".GooglePlusConnectRequest", d => new AuthenticationResponse(d)) { }
		public GooglePlusConnectRequest SetAccessToken(string accessToken) { return Set("accessToken", accessToken); }
		public GooglePlusConnectRequest SetSwitchIfPossible(bool switchIfPossible) { return Set("switchIfPossible", switchIfPossible); }
	}

	public class AccountDetailsRequest : GSTypedRequest<AccountDetailsRequest, AccountDetailsResponse>
	{
		public AccountDetailsRequest() : base(".AccountDetailsRequest", d => new AccountDetailsResponse(d)) { }
	}

	public class EndSessionRequest : GSTypedRequest<EndSessionRequest, EndSessionResponse>
	{
		public EndSessionRequest() : base(".EndSessionRequest", d => new EndSessionResponse(d)) { }
	}

	/// <summary>Runs a server event named by its key, with attributes.</summary>
	public class LogEventRequest : GSTypedRequest<LogEventRequest, LogEventResponse>
	{
		public LogEventRequest() : base(".LogEventRequest", d => new LogEventResponse(d)) { }
		public LogEventRequest SetEventKey(string eventKey) { return Set("eventKey", eventKey); }
		public LogEventRequest SetEventAttribute(string key, string value) { return Set(key, value); }
		public LogEventRequest SetEventAttribute(string key, long value) { return Set(key, value); }
		public LogEventRequest SetEventAttribute(string key, GSData value) { return Set(key, value); }
		public LogEventRequest SetEventAttribute(string key, List<string> value) { return Set(key, value); }
	}

	public class GetTeamRequest : GSTypedRequest<GetTeamRequest, GetTeamResponse>
	{
		public GetTeamRequest() : base(".GetTeamRequest", d => new GetTeamResponse(d)) { }
		public GetTeamRequest SetTeamType(string teamType) { return Set("teamType", teamType); }
	}

	public class CreateChallengeRequest : GSTypedRequest<CreateChallengeRequest, CreateChallengeResponse>
	{
		public CreateChallengeRequest() : base(".CreateChallengeRequest", d => new CreateChallengeResponse(d)) { }
		public CreateChallengeRequest SetEndTime(DateTime endTime) { return Set("endTime", endTime.ToString("o")); }
		public CreateChallengeRequest SetChallengeShortCode(string shortCode) { return Set("challengeShortCode", shortCode); }
		public CreateChallengeRequest SetUsersToChallenge(List<string> userIds) { return Set("usersToChallenge", userIds); }
	}

	public class ListMessageRequest : GSTypedRequest<ListMessageRequest, ListMessageResponse>
	{
		public ListMessageRequest() : base(".ListMessageRequest", d => new ListMessageResponse(d)) { }
		public ListMessageRequest SetEntryCount(long entryCount) { return Set("entryCount", entryCount); }
	}

	public class DismissMessageRequest : GSTypedRequest<DismissMessageRequest, DismissMessageResponse>
	{
		public DismissMessageRequest() : base(".DismissMessageRequest", d => new DismissMessageResponse(d)) { }
		public DismissMessageRequest SetMessageId(string messageId) { return Set("messageId", messageId); }
	}
}
