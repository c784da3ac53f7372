/*
 * Stand-in for the Facebook SDK: no sign-in service here. Init and Login succeed at once;
 * AppRequest plays the friend picker with the ids in the environment variable FB_FRIENDS
 * (comma-separated); Feed prints the link it would post.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

public class FBResult {
	public string Text { get; private set; }
	public string Error { get; private set; }

	public FBResult(string text, string error = null) {
		Text = text;
		Error = error;
	}
}

public static class FB {
	static int requests;

	public static bool IsInitialized { get; private set; }
	public static bool IsLoggedIn { get; private set; }

	public static void Init(Action onInitComplete, Action<bool> onHideUnity) {
		IsInitialized = true;
		onInitComplete();
	}

	public static void Login(string scope, Action<FBResult> callback) {
		IsLoggedIn = true;
		callback(new FBResult(JsonSerializer.Serialize(new { is_logged_in = true, scope = scope })));
	}

	public static void Logout() {
		IsLoggedIn = false;
	}

	/// <summary>Picks the FB_FRIENDS ids not in excludeIds, at most maxRecipients of them.</summary>
	public static void AppRequest(string message, string[] to, List<object> filters, string[] excludeIds, int? maxRecipients, string data, string title, Action<FBResult> callback) {
		string friends = Environment.GetEnvironmentVariable("FB_FRIENDS") ?? "";
		IEnumerable<string> picked = friends.Split(',').Select(id => id.Trim()).Where(id => id != "")
			.Except(excludeIds ?? new string[0]);
		if (maxRecipients.HasValue) {
			picked = picked.Take(maxRecipients.Value);
		}
		requests++;
		callback(new FBResult(JsonSerializer.Serialize(new { request = "" + requests, to = picked.ToArray() })));
	}

	public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "", string picture = "", string mediaSource = "", string actionName = "", string actionLink = "", string reference = "", Dictionary<string, string[]> properties = null, Action<FBResult> callback = null) {
		Console.WriteLine("[facebook] feed " + link);
		if (callback != null) {
			callback(new FBResult(JsonSerializer.Serialize(new { id = "post" })));
		}
	}
}
