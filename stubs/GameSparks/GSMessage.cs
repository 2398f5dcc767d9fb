// Stand-in for GameSparks.Api.Messages: the handler for pushed messages (the stand-in server pushes none).
using System;

namespace GameSparks.Api.Messages
{
	public class GSMessage
	{
		public string JSONString { get; internal set; }
	}

	public static class GSMessageHandler
	{
		public static Action<GSMessage> _AllMessages;
	}
}
