// Stand-in for the GetJar SDK's page responses: parsed from the JSON the page answers with.
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GetJar.Android.SDK.Unity.Response
{
	public abstract class Response
	{
		// Null for anything that is not a known response.
		public static Response GetInstance(string json)
		{
			try
			{
				JsonNode n = JsonNode.Parse(json);
				return (string)n?["type"] switch
				{
					"Close" => new CloseResponse(),
					"PurchaseSucceeded" => new PurchaseSucceededResponse { productId = (string)n["productId"] },
					_ => null,
				};
			}
			catch (JsonException) { return null; }
		}
	}

	public class CloseResponse : Response { }

	public class PurchaseSucceededResponse : Response { public string productId; }
}
