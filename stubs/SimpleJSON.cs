// Stand-in for the SimpleJSON library (not served by NuGet): hands on to System.Text.Json.
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string text)
		{
			return new JSONNode(JsonNode.Parse(text));
		}
	}

	// A missing key gives a node wrapping null, whose string is null.
	public class JSONNode : IEnumerable<JSONNode>
	{
		protected readonly JsonNode node;

		public JSONNode(JsonNode node)
		{
			this.node = node;
		}

		public JSONNode this[string key]
		{
			get { return new JSONNode(node is JsonObject o && o.TryGetPropertyValue(key, out JsonNode v) ? v : null); }
		}

		public JSONArray AsArray
		{
			// Never null here: a non-array gives a JSONArray that enumerates nothing, unlike
			// SimpleJSON, which returns null.
			get { return new JSONArray(node as JsonArray); }
		}

		public string Value
		{
			get
			{
				if (node == null)
					return null;
				return node.GetValueKind() == JsonValueKind.String ? node.GetValue<string>() : node.ToJsonString();
			}
		}

		public static implicit operator string(JSONNode n)
		{
			return n == null ? null : n.Value;
		}

		public IEnumerator<JSONNode> GetEnumerator()
		{
			if (node is JsonArray a)
				foreach (JsonNode item in a)
					yield return new JSONNode(item);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	public class JSONArray : JSONNode
	{
		public JSONArray(JsonArray array) : base(array)
		{
		}
	}
}
