// Stand-in for the GetJar Android SDK for Unity: the exchange page and user sign-in, answering by message.
using System.Text.Json;
using UnityEngine;

namespace GetJar.Android.SDK.Unity
{
	public class GetJarContext { }

	public static class GetJarManager
	{
		// Test-only: the user accepts the exchange on the page.
		public static bool AcceptExchange;

		public static GetJarContext CreateContext(string applicationToken, string encryptionKey)
		{
			AndroidDevice.Record("getjar", $"GetJarManager.CreateContext({applicationToken}, {encryptionKey})");
			return new GetJarContext();
		}
	}

	public abstract class GetJarService(GetJarContext context)
	{
		protected readonly GetJarContext Context = context;

		protected void Record(string call) => AndroidDevice.Record("getjar", GetType().Name + "." + call);

		public void Dispose() => Record("Dispose()");
	}

	public class GetJarPage(GetJarContext context) : GetJarService(context)
	{
		string productId;

		public void SetConsumableProduct(string productId, string name, string description, long cost)
		{
			this.productId = productId;
			Record($"SetConsumableProduct({productId}, {name}, {description}, {cost})");
		}

		public void ShowPageAsync(string objectName, string method)
		{
			Record($"ShowPageAsync({objectName}, {method})");
			// The page answers at once with a purchase or a close, chosen only by AcceptExchange,
			// whereas the real page waits for the user to choose.
			Host.SendMessageTo(objectName, method, GetJarManager.AcceptExchange
				? JsonSerializer.Serialize(new { type = "PurchaseSucceeded", productId })
				: "{\"type\":\"Close\"}");
		}
	}

	public class GetJarLocalization(GetJarContext context) : GetJarService(context) { }

	public class Licensing(GetJarContext context) : GetJarService(context) { }

	public class UserAuth(GetJarContext context) : GetJarService(context)
	{
		public void EnsureUserAsync(string title, string objectName, string method)
		{
			Record($"EnsureUserAsync({title}, {objectName}, {method})");
			// Always reports the same user at once, with no sign-in prompt.
			Host.SendMessageTo(objectName, method, "{\"user\":{\"id\":\"getjar-user-1\"}}");
		}
	}
}
