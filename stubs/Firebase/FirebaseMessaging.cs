// Stand-in for Firebase Cloud Messaging for Unity (Firebase.Messaging): no push arrives.
using System;
using System.Collections.Generic;

namespace Firebase.Messaging
{
	public sealed class FirebaseNotification
	{
		public string Title { get; set; }
		public string Body { get; set; }
	}

	public sealed class FirebaseMessage
	{
		public string From { get; set; } = string.Empty;
		public IDictionary<string, string> Data { get; set; } = new Dictionary<string, string>();
		public FirebaseNotification Notification { get; set; }
	}

	public sealed class MessageReceivedEventArgs : EventArgs
	{
		public FirebaseMessage Message { get; }
	}

	public sealed class TokenReceivedEventArgs : EventArgs
	{
		public string Token { get; }
	}

	public static class FirebaseMessaging
	{
		/// <summary>
		/// Neither event is ever raised here, unlike the SDK, which raises them for a new token and
		/// for incoming messages.
		/// </summary>
		public static event EventHandler<MessageReceivedEventArgs> MessageReceived;
		public static event EventHandler<TokenReceivedEventArgs> TokenReceived;

		static FirebaseMessaging()
		{
			UnityEngine.Engine.Resetting += () =>
			{
				MessageReceived = null;
				TokenReceived = null;
			};
		}
	}
}
