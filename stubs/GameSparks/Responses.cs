// Stand-in for GameSparks.Api.Responses: the answers to the game's requests.
using System.Collections.Generic;
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
	public class RegistrationResponse : GSTypedResponse
	{
		public RegistrationResponse(GSData data) : base(data) { }
	}

	public class AuthenticationResponse : GSTypedResponse
	{
		public AuthenticationResponse(GSData data) : base(data) { }
	}

	public class AccountDetailsResponse : GSTypedResponse
	{
		public AccountDetailsResponse(GSData data) : base(data) { }
		public string UserId { get { return BaseData.GetString("userId"); } }
		public string DisplayName { get { return BaseData.GetString("displayName"); } }
		/// <summary>Linked accounts by network, e.g. "FB".</summary>
		public GSData ExternalIds { get { return BaseData.GetGSData("externalIds"); } }
	}

	public class EndSessionResponse : GSTypedResponse
	{
		public EndSessionResponse(GSData data) : base(data) { }
	}

	public class LogEventResponse : GSTypedResponse
	{
		public LogEventResponse(GSData data) : base(data) { }
	}

	public class GetTeamResponse : GSTypedResponse
	{
		public GetTeamResponse(GSData data) : base(data) { }

		public class _Player
		{
			public string Id { get; internal set; }
			public string DisplayName { get; internal set; }
			public GSData ExternalIds { get; internal set; }
		}

		/// <summary>The team's players, the signed-in player among them.</summary>
		public List<_Player> Members {
			get {
				List<_Player> members = new List<_Player>();
				foreach (GSData m in BaseData.GetGSDataList("members")) {
					_Player p = new _Player();
					p.Id = m.GetString("id");
					p.DisplayName = m.GetString("displayName");
					p.ExternalIds = m.GetGSData("externalIds");
					members.Add(p);
				}
				return members;
			}
		}
	}

	public class CreateChallengeResponse : GSTypedResponse
	{
		public CreateChallengeResponse(GSData data) : base(data) { }
	}

	/// <summary>"messageList" in BaseData: each entry has "messageId" and "data".</summary>
	public class ListMessageResponse : GSTypedResponse
	{
		public ListMessageResponse(GSData data) : base(data) { }
	}

	public class DismissMessageResponse : GSTypedResponse
	{
		public DismissMessageResponse(GSData data) : base(data) { }
	}
}
