// Stand-in for the Facebook SDK for Unity (Facebook.Unity): one local player, no network.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();

	public delegate void HideUnityDelegate(bool isUnityShown);

	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod
	{
		GET,
		POST
	}

	public interface IResult
	{
		string Error { get; }
		IDictionary<string, object> ResultDictionary { get; }
		string RawResult { get; }
		bool Cancelled { get; }
	}

	public interface ILoginResult : IResult
	{
	}

	public interface IGraphResult : IResult
	{
		Texture2D Texture { get; }
	}

	public interface IShareResult : IResult
	{
	}

	class Result : ILoginResult, IGraphResult, IShareResult
	{
		public string Error { get; set; }
		public IDictionary<string, object> ResultDictionary { get; set; } = new Dictionary<string, object>();
		public string RawResult { get; set; }
		public bool Cancelled { get; set; }
		public AccessToken AccessToken { get; set; }
		public Texture2D Texture { get; set; }
		public string PostId { get; set; }

		public static Result Ok(IDictionary<string, object> dict) => new Result { ResultDictionary = dict, RawResult = JsonConvert.SerializeObject(dict) };

		public static Result Fail(string error) => new Result { Error = error, RawResult = JsonConvert.SerializeObject(new { error = new { message = error } }) };
	}

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get; internal set; }

		public string TokenString { get; internal set; }
		public string UserId { get; internal set; }
		public IEnumerable<string> Permissions { get; internal set; }
		public DateTime ExpirationTime { get; internal set; }
	}

	/// <summary>A link shared through FB.ShareLink (stand-in record).</summary>
	public class SharedLink
	{
		public Uri ContentUrl, PhotoUrl;
		public string Title, Description, PostId;
	}

	/// <summary>A Graph API POST made through FB.API (stand-in record).</summary>
	public class GraphPost
	{
		public string Query, Id;
		public WWWForm Form;
	}

	public static class FB
	{
		/// <summary>The local player's Facebook profile.</summary>
		public const string LocalUserId = "100000000000001", LocalFirstName = "Local", LocalLastName = "Player", LocalEmail = "player@localhost";

		static int s_NextId = 1;

		/// <summary>Links shared, oldest first (stand-in only).</summary>
		public static readonly List<SharedLink> SharedLinks = new List<SharedLink>();
		/// <summary>Graph POSTs made, e.g. photo uploads to me/photos (stand-in only).</summary>
		public static readonly List<GraphPost> Posts = new List<GraphPost>();

		static FB()
		{
			Engine.Resetting += () =>
			{
				IsInitialized = false;
				AccessToken.CurrentAccessToken = null;
				SharedLinks.Clear();
				Posts.Clear();
				s_NextId = 1;
			};
		}

		public static bool IsInitialized { get; private set; }

		public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;

		/// <summary>
		/// onHideUnity and authResponse are ignored in this stub, and only the completion callback
		/// runs, on a later update; the SDK calls onHideUnity when its web overlays hide or show
		/// the game.
		/// </summary>
		public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
		{
			Engine.Post(() =>
			{
				IsInitialized = true;
				onInitComplete?.Invoke();
			});
		}

		public static void ActivateApp()
		{
			Debug.Log("[Facebook] app activated");
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null) => LogIn(permissions, callback);

		public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null) => LogIn(permissions, callback);

		/// <summary>
		/// No login dialog appears: once Init has run, the local player is always logged in with
		/// the old permissions plus every one asked for, so the player can never decline or cancel
		/// as in the SDK.
		/// </summary>
		static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			string[] asked = permissions?.ToArray() ?? new string[0];
			Engine.Post(() =>
			{
				if (!IsInitialized)
				{
					callback?.Invoke(Result.Fail("Facebook SDK is not initialized"));
					return;
				}
				IEnumerable<string> had = AccessToken.CurrentAccessToken?.Permissions ?? Enumerable.Empty<string>();
				AccessToken token = new AccessToken
				{
					UserId = LocalUserId,
					TokenString = "local-token-" + LocalUserId,
					Permissions = had.Union(asked).ToList(),
					ExpirationTime = DateTime.Now.AddDays(60)
				};
				AccessToken.CurrentAccessToken = token;
				Result result = Result.Ok(new Dictionary<string, object>
				{
					{ "user_id", token.UserId },
					{ "access_token", token.TokenString },
					{ "permissions", string.Join(",", token.Permissions) }
				});
				result.AccessToken = token;
				callback?.Invoke(result);
			});
		}

		public static void LogOut()
		{
			AccessToken.CurrentAccessToken = null;
		}

		/// <summary>
		/// The link is recorded and reported as posted at once, with no share dialog, so the result
		/// is never cancelled, unlike the SDK's dialog, which the player can dismiss.
		/// </summary>
		public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
		{
			SharedLink link = new SharedLink { ContentUrl = contentURL, Title = contentTitle, Description = contentDescription, PhotoUrl = photoURL, PostId = LocalUserId + "_" + s_NextId++ };
			SharedLinks.Add(link);
			Debug.Log($"[Facebook] shared link {contentURL} \"{contentTitle}\"");
			Result result = Result.Ok(new Dictionary<string, object> { { "id", link.PostId }, { "postId", link.PostId } });
			result.PostId = link.PostId;
			Engine.Post(() => callback?.Invoke(result));
		}

		/// <summary>
		/// This overload drops formData, so the request carries no form fields, unlike the SDK,
		/// which sends them.
		/// </summary>
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null) => Graph(query, method, callback, null);

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, WWWForm formData) => Graph(query, method, callback, formData);

		static void Graph(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, WWWForm form)
		{
			Result result = Answer(query ?? string.Empty, method, form);
			Engine.Post(() => callback?.Invoke(result));
		}

		/// <summary>
		/// Only GET me, GET me/picture and POST me/photos are answered and all else fails, while
		/// the Graph API serves any endpoint the token allows; the picture is a blank 50x50
		/// texture, not the profile photo.
		/// </summary>
		static Result Answer(string query, HttpMethod method, WWWForm form)
		{
			if (!IsLoggedIn)
			{
				return Result.Fail("An active access token must be used to query information about the current user.");
			}
			string path = query.TrimStart('/');
			string fields = null;
			int q = path.IndexOf('?');
			if (q >= 0)
			{
				foreach (string pair in path.Substring(q + 1).Split('&'))
				{
					if (pair.StartsWith("fields="))
					{
						fields = Uri.UnescapeDataString(pair.Substring(7));
					}
				}
				path = path.Substring(0, q);
			}

			if (method == HttpMethod.GET && path == "me")
			{
				Dictionary<string, object> profile = new Dictionary<string, object>
				{
					{ "id", LocalUserId },
					{ "name", LocalFirstName + " " + LocalLastName },
					{ "first_name", LocalFirstName },
					{ "last_name", LocalLastName },
					{ "email", LocalEmail }
				};
				string[] wanted = (fields ?? "name").Split(',').Select(f => f.Trim()).Append("id").ToArray();
				return Result.Ok(profile.Where(kv => wanted.Contains(kv.Key)).ToDictionary(kv => kv.Key, kv => kv.Value));
			}
			if (method == HttpMethod.GET && path == "me/picture")
			{
				Result picture = Result.Ok(new Dictionary<string, object>());
				picture.RawResult = string.Empty;
				picture.Texture = new Texture2D(50, 50);
				return picture;
			}
			if (method == HttpMethod.POST && path == "me/photos")
			{
				GraphPost post = new GraphPost { Query = query, Form = form, Id = LocalUserId + "_" + s_NextId++ };
				Posts.Add(post);
				Debug.Log("[Facebook] photo uploaded: " + post.Id);
				return Result.Ok(new Dictionary<string, object> { { "id", post.Id }, { "post_id", post.Id } });
			}
			return Result.Fail($"Unsupported {method} request for '{query}'");
		}
	}
}
