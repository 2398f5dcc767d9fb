// Stand-in for GameSparks.Api (GSTypedRequest, GSTypedResponse): requests answered by GameSparksServer on a later frame.
using System;
using System.Collections.Generic;
using GameSparks.Core;

namespace GameSparks.Api
{
	/// <summary>A request: Set* calls fill its fields, Send posts it.</summary>
	public abstract class GSTypedRequest<TRequest, TResponse> where TRequest : GSTypedRequest<TRequest, TResponse>
	{
		readonly string requestType;
		readonly Func<GSData, TResponse> makeResponse;
		readonly Dictionary<string, object> request = new Dictionary<string, object>();

		protected GSTypedRequest(string requestType, Func<GSData, TResponse> makeResponse)
		{
			this.requestType = requestType;
			this.makeResponse = makeResponse;
		}

		protected TRequest Set(string key, object value)
		{
			request[key] = GameSparksServer.Copy(value);
			return (TRequest)this;
		}

		/// <summary>The callback runs on a later frame with the server's answer.</summary>
		public void Send(Action<TResponse> callback)
		{
			GameSparksServer.Send(requestType, request, answer => callback(makeResponse(new GSData(answer))));
		}
	}

	/// <summary>An answer: an "error" object when it failed, "scriptData" for events.</summary>
	public abstract class GSTypedResponse
	{
		protected GSTypedResponse(GSData data)
		{
			BaseData = data;
		}

		public GSData BaseData { get; private set; }

		public bool HasErrors {
			get { return Errors != null; }
		}

		public GSData Errors {
			get { return BaseData.GetGSData("error"); }
		}

		public GSData ScriptData {
			get { return BaseData.GetGSData("scriptData"); }
		}
	}
}
