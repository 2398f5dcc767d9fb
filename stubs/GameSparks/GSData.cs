// Stand-in for GameSparks.Core (GSData, GSRequestData): a JSON-like map of plain values.
using System.Collections.Generic;
using System.Text.Json;

namespace GameSparks.Core
{
	/// <summary>
	/// Wraps a map whose values are string, long, double, bool, null, nested maps
	/// (Dictionary&lt;string, object&gt;) and lists (List&lt;object&gt;).
	/// </summary>
	public class GSData
	{
		protected Dictionary<string, object> data;

		public GSData()
		{
			data = new Dictionary<string, object>();
		}

		public GSData(Dictionary<string, object> data)
		{
			this.data = data;
		}

		public IDictionary<string, object> BaseData {
			get { return data; }
		}

		public string JSON {
			get { return JsonSerializer.Serialize(data); }
		}

		/// <summary>Null when the key is missing or not a string.</summary>
		public string GetString(string key)
		{
			object value;
			return data.TryGetValue(key, out value) ? value as string : null;
		}

		/// <summary>Null when the key is missing or not an object.</summary>
		public GSData GetGSData(string key)
		{
			object value;
			data.TryGetValue(key, out value);
			Dictionary<string, object> map = value as Dictionary<string, object>;
			return map == null ? null : new GSData(map);
		}

		/// <summary>The objects of a list; null when the key is missing or not a list.</summary>
		public List<GSData> GetGSDataList(string key)
		{
			object value;
			data.TryGetValue(key, out value);
			List<object> items = value as List<object>;
			if (items == null)
				return null;
			List<GSData> result = new List<GSData>();
			foreach (object item in items) {
				Dictionary<string, object> map = item as Dictionary<string, object>;
				if (map != null)
					result.Add(new GSData(map));
			}
			return result;
		}

		public override string ToString()
		{
			return JSON;
		}
	}

	/// <summary>A GSData built by the caller to send with a request.</summary>
	public class GSRequestData : GSData
	{
		public GSRequestData Add(string key, string value)
		{
			data[key] = value;
			return this;
		}
	}
}
