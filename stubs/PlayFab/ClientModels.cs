// Stand-in for the PlayFab client models (PlayFab.ClientModels): the request and result types the game sends and reads.
using System;
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
	public enum UserDataPermission
	{
		Private,
		Public
	}

	/// <summary>
	/// This stub has only some of the service's options; the real class can also request inventory,
	/// virtual currency, the player profile and more.
	/// </summary>
	[Serializable]
	public class GetPlayerCombinedInfoRequestParams
	{
		public bool GetPlayerStatistics;
		public List<string> PlayerStatisticNames;
		public bool GetUserData;
		public List<string> UserDataKeys;
		public bool GetUserAccountInfo;
		public bool GetTitleData;
		public List<string> TitleDataKeys;
	}

	[Serializable]
	public class GetPlayerCombinedInfoResultPayload
	{
		public List<StatisticValue> PlayerStatistics;
		public Dictionary<string, UserDataRecord> UserData;
		public UserAccountInfo AccountInfo;
		public Dictionary<string, string> TitleData;
	}

	[Serializable]
	public class UserAccountInfo
	{
		public string PlayFabId;
		public UserTitleInfo TitleInfo;
	}

	[Serializable]
	public class UserTitleInfo
	{
		public string DisplayName;
		public string AvatarUrl;
	}

	[Serializable]
	public class LoginWithCustomIDRequest
	{
		public string TitleId;
		public bool? CreateAccount;
		public string CustomId;
		public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
	}

	[Serializable]
	public class LoginResult
	{
		public string PlayFabId;
		public bool NewlyCreated;
		public GetPlayerCombinedInfoResultPayload InfoResultPayload;
	}

	/// <summary>
	/// There is no Version field here; the service's statistic values also carry a version number.
	/// </summary>
	[Serializable]
	public class StatisticValue
	{
		public string StatisticName;
		public int Value;
	}

	[Serializable]
	public class StatisticUpdate
	{
		public string StatisticName;
		public int Value;
	}

	[Serializable]
	public class UpdatePlayerStatisticsRequest
	{
		public List<StatisticUpdate> Statistics;
	}

	[Serializable]
	public class UpdatePlayerStatisticsResult
	{
	}

	[Serializable]
	public class GetPlayerStatisticsRequest
	{
		public List<string> StatisticNames;
	}

	[Serializable]
	public class GetPlayerStatisticsResult
	{
		public List<StatisticValue> Statistics;
	}

	[Serializable]
	public class PlayerProfileViewConstraints
	{
		public bool ShowAvatarUrl;
		public bool ShowDisplayName;
	}

	[Serializable]
	public class PlayerProfileModel
	{
		public string PlayerId;
		public string DisplayName;
		public string AvatarUrl;
	}

	[Serializable]
	public class PlayerLeaderboardEntry
	{
		public string DisplayName;
		public string PlayFabId;
		public int Position;
		public int StatValue;
		public PlayerProfileModel Profile;
	}

	[Serializable]
	public class GetLeaderboardRequest
	{
		public string StatisticName;
		public int StartPosition;
		public int? MaxResultsCount;
		public PlayerProfileViewConstraints ProfileConstraints;
	}

	[Serializable]
	public class GetLeaderboardResult
	{
		public List<PlayerLeaderboardEntry> Leaderboard;
	}

	[Serializable]
	public class GetLeaderboardAroundPlayerRequest
	{
		public string StatisticName;
		public int? MaxResultsCount;
		public PlayerProfileViewConstraints ProfileConstraints;
	}

	[Serializable]
	public class GetLeaderboardAroundPlayerResult
	{
		public List<PlayerLeaderboardEntry> Leaderboard;
	}

	[Serializable]
	public class UserDataRecord
	{
		public string Value;
		public UserDataPermission? Permission;
		public DateTime LastUpdated;
	}

	[Serializable]
	public class GetUserDataRequest
	{
		public string PlayFabId;
		public List<string> Keys;
	}

	[Serializable]
	public class GetUserDataResult
	{
		public Dictionary<string, UserDataRecord> Data;
	}

	/// <summary>
	/// There is no KeysToRemove here, so this request can only set keys, while the service's
	/// request can also delete them.
	/// </summary>
	[Serializable]
	public class UpdateUserDataRequest
	{
		public Dictionary<string, string> Data;
		public UserDataPermission? Permission;
	}

	[Serializable]
	public class UpdateUserDataResult
	{
	}

	[Serializable]
	public class UpdateUserTitleDisplayNameRequest
	{
		public string DisplayName;
	}

	[Serializable]
	public class UpdateUserTitleDisplayNameResult
	{
		public string DisplayName;
	}

	[Serializable]
	public class UpdateAvatarUrlRequest
	{
		public string ImageUrl;
	}

	[Serializable]
	public class EmptyResult
	{
	}

	[Serializable]
	public class LinkFacebookAccountRequest
	{
		public string AccessToken;
		public bool? ForceLink;
	}

	[Serializable]
	public class LinkFacebookAccountResult
	{
	}

	[Serializable]
	public class GetTitleDataRequest
	{
		public List<string> Keys;
	}

	[Serializable]
	public class GetTitleDataResult
	{
		public Dictionary<string, string> Data;
	}

	[Serializable]
	public class AddFriendRequest
	{
		public string FriendPlayFabId;
	}

	[Serializable]
	public class AddFriendResult
	{
		public bool Created;
	}

	/// <summary>
	/// This request is empty here; the service's request can also take Facebook and Steam friend
	/// flags and profile constraints.
	/// </summary>
	[Serializable]
	public class GetFriendsListRequest
	{
	}

	[Serializable]
	public class FriendInfo
	{
		public string FriendPlayFabId;
		public string TitleDisplayName;
	}

	[Serializable]
	public class GetFriendsListResult
	{
		public List<FriendInfo> Friends;
	}

	[Serializable]
	public class GetContentDownloadUrlRequest
	{
		public string Key;
	}

	[Serializable]
	public class GetContentDownloadUrlResult
	{
		public string URL;
	}

	[Serializable]
	public class ItemInstance
	{
		public string ItemId;
		public string ItemInstanceId;
	}

	[Serializable]
	public class PurchaseItemRequest
	{
		public string ItemId;
		public string VirtualCurrency;
		public int Price;
	}

	[Serializable]
	public class PurchaseItemResult
	{
		public List<ItemInstance> Items;
	}

	/// <summary>
	/// The trade status and offered inventory items that the service reports are missing here.
	/// </summary>
	[Serializable]
	public class TradeInfo
	{
		public string TradeId;
		public string OfferingPlayerId;
		public List<string> AllowedPlayerIds;
		public List<string> RequestedCatalogItemIds;
		public string AcceptedPlayerId;
	}

	/// <summary>
	/// The service's request also names the offered inventory instances, which this stub leaves
	/// out.
	/// </summary>
	[Serializable]
	public class OpenTradeRequest
	{
		public List<string> AllowedPlayerIds;
		public List<string> RequestedCatalogItemIds;
	}

	[Serializable]
	public class OpenTradeResult
	{
		public TradeInfo Trade;
	}

	[Serializable]
	public class GetPlayerTradesRequest
	{
	}

	[Serializable]
	public class GetPlayerTradesResult
	{
		public List<TradeInfo> OpenedTrades;
		public List<TradeInfo> AcceptedTrades;
	}
}
