// Stand-in for Firebase Cloud Messaging for Unity (Firebase.Messaging): no push arrives unless FirebaseMessaging.Deliver or DeliverToken is called.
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
		public MessageReceivedEventArgs(FirebaseMessage message)
		{
			Message = message;
		}

		public FirebaseMessage Message { get; }
	}

	public sealed class TokenReceivedEventArgs : EventArgs
	{
		public TokenReceivedEventArgs(string token)
		{
			Token = token;
		}

		public string Token { get; }
	}

	public static class FirebaseMessaging
	{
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

		// Stand-in only: a push message arrives; handlers run on the main loop in the next frame.
		public static void Deliver(FirebaseMessage message)
		{
			if (message == null)
			{
				throw new ArgumentNullException(nameof(message));
			}
			message.From ??= string.Empty;
			message.Data ??= new Dictionary<string, string>();
			UnityEngine.Engine.Post(() => MessageReceived?.Invoke(null, new MessageReceivedEventArgs(message)));
		}

		// Stand-in only: a registration token arrives; handlers run on the main loop in the next frame.
		public static void DeliverToken(string token)
		{
			UnityEngine.Engine.Post(() => TokenReceived?.Invoke(null, new TokenReceivedEventArgs(token)));
		}
	}
}
