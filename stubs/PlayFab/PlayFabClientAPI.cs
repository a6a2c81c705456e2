// Stand-in for the PlayFab client SDK for Unity (PlayFab): every call is answered by the in-process server in PlayFabServerStandIn, callbacks on the next frame.
using System;
using System.Collections.Generic;
using PlayFab.ClientModels;

namespace PlayFab
{
	public enum WebRequestType
	{
		UnityWww,
		HttpWebRequest
	}

	public static class PlayFabSettings
	{
		public static string TitleId;
		public static WebRequestType RequestType = WebRequestType.UnityWww;

		static PlayFabSettings()
		{
			UnityEngine.Engine.Resetting += () =>
			{
				TitleId = null;
				RequestType = WebRequestType.UnityWww;
			};
		}
	}

	public enum PlayFabErrorCode
	{
		Unknown,
		InvalidParams,
		AccountNotFound,
		InvalidTitleId,
		NotAuthenticated,
		NameNotAvailable,
		LinkedAccountAlreadyClaimed,
		UsersAlreadyFriends,
		InsufficientFunds,
		FileNotFound
	}

	public class PlayFabError
	{
		public int HttpCode;
		public PlayFabErrorCode Error;
		public string ErrorMessage;

		public override string ToString()
		{
			return Error + " (" + HttpCode + "): " + ErrorMessage;
		}
	}

	public static class PlayFabClientAPI
	{
		static string s_PlayFabId;

		static PlayFabClientAPI()
		{
			UnityEngine.Engine.Resetting += () => s_PlayFabId = null;
		}

		internal static string SessionPlayFabId
		{
			get { return s_PlayFabId; }
		}

		public static bool IsClientLoggedIn()
		{
			return s_PlayFabId != null;
		}

		static void Call<TRequest, TResult>(TRequest request, Action<TResult> resultCallback, Action<PlayFabError> errorCallback, Func<string, TRequest, TResult> serve, bool needsLogin = true)
		{
			UnityEngine.Engine.Post(() =>
			{
				TResult result;
				try
				{
					if (request == null)
					{
						throw new PlayFabServerStandIn.Refusal(PlayFabErrorCode.InvalidParams, "The request must not be null.");
					}
					if (needsLogin && s_PlayFabId == null)
					{
						throw new PlayFabServerStandIn.Refusal(PlayFabErrorCode.NotAuthenticated, "Must be logged in to call this method.", 401);
					}
					result = serve(s_PlayFabId, request);
				}
				catch (PlayFabServerStandIn.Refusal refusal)
				{
					errorCallback?.Invoke(refusal.Error);
					return;
				}
				resultCallback?.Invoke(result);
			});
		}

		/// <summary>
		/// The customData argument is dropped here and by every call below, while the PlayFab SDK
		/// hands it back as CustomData on the result or error it passes to the callbacks.
		/// </summary>
		public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			Call(request, resultCallback, errorCallback, (id, r) =>
			{
				LoginResult result = PlayFabServerStandIn.LoginWithCustomID(r);
				s_PlayFabId = result.PlayFabId;
				return result;
			}, false);
		}

		public static void UpdatePlayerStatistics(UpdatePlayerStatisticsRequest request, Action<UpdatePlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			Call(request, resultCallback, errorCallback, PlayFabServerStandIn.UpdatePlayerStatistics);
		}

		public static void GetPlayerStatistics(GetPlayerStatisticsRequest request, Action<GetPlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			Call(request, resultCallback, errorCallback, PlayFabServerStandIn.GetPlayerStatistics);
		}

		public static void GetLeaderboard(GetLeaderboardRequest request, Action<GetLeaderboardResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			Call(request, resultCallback, errorCallback, PlayFabServerStandIn.GetLeaderboard);
		}

		public static void GetLeaderboardAroundPlayer(GetLeaderboardAroundPlayerRequest request, Action<GetLeaderboardAroundPlayerResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			Call(request, resultCallback, errorCallback, PlayFabServerStandIn.GetLeaderboardAroundPlayer);
		}

		public static void GetUserData(GetUserDataRequest request, Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			Call(request, resultCallback, errorCallback, (id, r) => PlayFabServerStandIn.GetUserData(id, r, false));
		}

		public static void GetUserPublisherData(GetUserDataRequest request, Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			Call(request, resultCallback, errorCallback, (id, r) => PlayFabServerStandIn.GetUserData(id, r, true));
		}

		public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			Call(request, resultCallback, errorCallback, PlayFabServerStandIn.UpdateUserData);
		}

		public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest request, Action<UpdateUserTitleDisplayNameResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			Call(request, resultCallback, errorCallback, PlayFabServerStandIn.UpdateUserTitleDisplayName);
		}

		public static void UpdateAvatarUrl(UpdateAvatarUrlRequest request, Action<EmptyResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			Call(request, resultCallback, errorCallback, PlayFabServerStandIn.UpdateAvatarUrl);
		}

		public static void LinkFacebookAccount(LinkFacebookAccountRequest request, Action<LinkFacebookAccountResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			Call(request, resultCallback, errorCallback, PlayFabServerStandIn.LinkFacebookAccount);
		}

		public static void GetTitleData(GetTitleDataRequest request, Action<GetTitleDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			Call(request, resultCallback, errorCallback, (id, r) => new GetTitleDataResult { Data = PlayFabServerStandIn.TitleData(r.Keys) });
		}

		public static void AddFriend(AddFriendRequest request, Action<AddFriendResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			Call(request, resultCallback, errorCallback, PlayFabServerStandIn.AddFriend);
		}

		public static void GetFriendsList(GetFriendsListRequest request, Action<GetFriendsListResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			Call(request, resultCallback, errorCallback, PlayFabServerStandIn.GetFriendsList);
		}

		public static void GetContentDownloadUrl(GetContentDownloadUrlRequest request, Action<GetContentDownloadUrlResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			Call(request, resultCallback, errorCallback, (id, r) => PlayFabServerStandIn.GetContentDownloadUrl(r));
		}

		public static void PurchaseItem(PurchaseItemRequest request, Action<PurchaseItemResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			Call(request, resultCallback, errorCallback, PlayFabServerStandIn.PurchaseItem);
		}

		public static void OpenTrade(OpenTradeRequest request, Action<OpenTradeResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			Call(request, resultCallback, errorCallback, PlayFabServerStandIn.OpenTrade);
		}

		public static void GetPlayerTrades(GetPlayerTradesRequest request, Action<GetPlayerTradesResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			Call(request, resultCallback, errorCallback, PlayFabServerStandIn.GetPlayerTrades);
		}
	}
}
