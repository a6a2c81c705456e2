// Stand-in for the PlayFab title's server: accounts, statistics, leaderboards, user data and names kept in <ServerStatePath>/playfab.json; title data read from <ServerContentPath>/playfab/TitleData.json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PlayFab.ClientModels;

namespace PlayFab
{
	public static class PlayFabServerStandIn
	{
		const string StateFileName = "playfab.json";
		const int MinNameLength = 3;
		const int MaxNameLength = 25;
		const int MaxResults = 100;
		const int DefaultResults = 10;

		sealed class Stat
		{
			public int Value;
			public long Order;
		}

		sealed class Record
		{
			public string Value;
			public bool Public;
			public DateTime LastUpdated;
		}

		sealed class Item
		{
			public string ItemId;
			public string ItemInstanceId;
		}

		sealed class Account
		{
			public string PlayFabId;
			public string CustomId;
			public string DisplayName;
			public string AvatarUrl;
			public string FacebookAccessToken;
			public DateTime Created;
			public Dictionary<string, Stat> Statistics = new Dictionary<string, Stat>();
			public Dictionary<string, Record> UserData = new Dictionary<string, Record>();
			public Dictionary<string, Record> PublisherData = new Dictionary<string, Record>();
			public List<string> Friends = new List<string>();
			public Dictionary<string, int> VirtualCurrency = new Dictionary<string, int>();
			public List<Item> Inventory = new List<Item>();
		}

		sealed class State
		{
			public long NextId = 1;
			public long NextOrder = 1;
			public List<Account> Accounts = new List<Account>();
			public List<TradeInfo> Trades = new List<TradeInfo>();
		}

		internal sealed class Refusal : Exception
		{
			internal Refusal(PlayFabErrorCode code, string message, int httpCode = 400) : base(message)
			{
				Error = new PlayFabError { Error = code, ErrorMessage = message, HttpCode = httpCode };
			}

			internal PlayFabError Error { get; }
		}

		static State s_State;
		static Dictionary<string, string> s_TitleData;
		static readonly Dictionary<string, string> s_TitleDataOverrides = new Dictionary<string, string>();

		static PlayFabServerStandIn()
		{
			UnityEngine.Engine.Resetting += () =>
			{
				s_State = null;
				s_TitleData = null;
				s_TitleDataOverrides.Clear();
			};
		}

		// Stand-in only: what the start or a test does as the title's administrator.
		// Adds another player (or updates the one with this display name) and returns its PlayFabId.
		public static string AddPlayer(string displayName, Dictionary<string, int> statistics, string avatarUrl = null)
		{
			if (displayName == null || displayName.Length < MinNameLength || displayName.Length > MaxNameLength)
			{
				throw new ArgumentException("A display name has 3 to 25 characters.", nameof(displayName));
			}
			State state = Load();
			Account account = state.Accounts.FirstOrDefault(a => string.Equals(a.DisplayName, displayName, StringComparison.OrdinalIgnoreCase));
			if (account == null)
			{
				account = NewAccount(state, null);
				account.DisplayName = displayName;
			}
			if (avatarUrl != null)
			{
				account.AvatarUrl = avatarUrl;
			}
			if (statistics != null)
			{
				foreach (var pair in statistics)
				{
					SetStat(state, account, pair.Key, pair.Value);
				}
			}
			Save();
			return account.PlayFabId;
		}

		public static void SetStatistic(string playFabId, string statisticName, int value)
		{
			State state = Load();
			SetStat(state, Find(playFabId) ?? throw new ArgumentException("No such player: " + playFabId), statisticName, value);
			Save();
		}

		public static int? GetStatistic(string playFabId, string statisticName)
		{
			Account account = Find(playFabId);
			return account != null && account.Statistics.TryGetValue(statisticName, out Stat stat) ? stat.Value : null;
		}

		public static void SetUserData(string playFabId, string key, string value, bool isPublic = true)
		{
			Account account = Find(playFabId) ?? throw new ArgumentException("No such player: " + playFabId);
			PutRecord(account.UserData, key, value, isPublic);
			Save();
		}

		public static string GetUserData(string playFabId, string key)
		{
			Account account = Find(playFabId);
			return account != null && account.UserData.TryGetValue(key, out Record record) ? record.Value : null;
		}

		public static string GetDisplayName(string playFabId)
		{
			return Find(playFabId)?.DisplayName;
		}

		public static string GetAvatarUrl(string playFabId)
		{
			return Find(playFabId)?.AvatarUrl;
		}

		public static string GetFacebookLink(string playFabId)
		{
			return Find(playFabId)?.FacebookAccessToken;
		}

		// Overrides one title-data value until the next Engine.Reset (null removes the key).
		public static void SetTitleData(string key, string value)
		{
			s_TitleDataOverrides[key] = value;
		}

		public static string LoggedInPlayFabId
		{
			get { return PlayFabClientAPI.SessionPlayFabId; }
		}

		static string StateFile
		{
			get
			{
				string dir = UnityEngine.Engine.ServerStatePath;
				return string.IsNullOrEmpty(dir) ? null : Path.Combine(dir, StateFileName);
			}
		}

		static State Load()
		{
			if (s_State == null)
			{
				string file = StateFile;
				s_State = file != null && File.Exists(file) ? JsonConvert.DeserializeObject<State>(File.ReadAllText(file)) : new State();
			}
			return s_State;
		}

		static void Save()
		{
			string file = StateFile;
			if (file == null || s_State == null)
			{
				return;
			}
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllText(file, JsonConvert.SerializeObject(s_State, Formatting.Indented));
		}

		static Account Find(string playFabId)
		{
			return playFabId == null ? null : Load().Accounts.FirstOrDefault(a => a.PlayFabId == playFabId);
		}

		static Account Caller(string playFabId)
		{
			return Find(playFabId) ?? throw new Refusal(PlayFabErrorCode.NotAuthenticated, "The session's account no longer exists.", 401);
		}

		static string NewId(State state)
		{
			return unchecked((ulong)state.NextId++ * 0x9E3779B97F4A7C15UL).ToString("X16", CultureInfo.InvariantCulture);
		}

		static Account NewAccount(State state, string customId)
		{
			var account = new Account { PlayFabId = NewId(state), CustomId = customId, Created = DateTime.UtcNow };
			state.Accounts.Add(account);
			return account;
		}

		static void SetStat(State state, Account account, string name, int value)
		{
			if (string.IsNullOrEmpty(name))
			{
				throw new ArgumentException("A statistic needs a name.", nameof(name));
			}
			account.Statistics[name] = new Stat { Value = value, Order = state.NextOrder++ };
		}

		static void PutRecord(Dictionary<string, Record> data, string key, string value, bool isPublic)
		{
			if (value == null)
			{
				data.Remove(key);
			}
			else
			{
				data[key] = new Record { Value = value, Public = isPublic, LastUpdated = DateTime.UtcNow };
			}
		}

		static List<StatisticValue> Statistics(Account account, List<string> names)
		{
			IEnumerable<string> keys = names ?? account.Statistics.Keys.ToList();
			return keys.Where(account.Statistics.ContainsKey).Distinct()
				.Select(k => new StatisticValue { StatisticName = k, Value = account.Statistics[k].Value }).ToList();
		}

		static Dictionary<string, UserDataRecord> Records(Dictionary<string, Record> data, List<string> keys, bool publicOnly)
		{
			var result = new Dictionary<string, UserDataRecord>();
			foreach (var pair in data)
			{
				if ((keys == null || keys.Contains(pair.Key)) && (!publicOnly || pair.Value.Public))
				{
					result[pair.Key] = new UserDataRecord
					{
						Value = pair.Value.Value,
						Permission = pair.Value.Public ? UserDataPermission.Public : UserDataPermission.Private,
						LastUpdated = pair.Value.LastUpdated
					};
				}
			}
			return result;
		}

		internal static Dictionary<string, string> TitleData(List<string> keys)
		{
			if (s_TitleData == null)
			{
				s_TitleData = new Dictionary<string, string>();
				string root = UnityEngine.Engine.ServerContentPath;
				string file = string.IsNullOrEmpty(root) ? null : Path.Combine(root, "playfab", "TitleData.json");
				if (file != null && File.Exists(file))
				{
					foreach (JProperty p in JObject.Parse(File.ReadAllText(file)).Properties())
					{
						s_TitleData[p.Name] = p.Value.Type == JTokenType.String ? (string)p.Value : p.Value.ToString(Formatting.None);
					}
				}
			}
			var all = new Dictionary<string, string>(s_TitleData);
			foreach (var pair in s_TitleDataOverrides)
			{
				if (pair.Value == null)
				{
					all.Remove(pair.Key);
				}
				else
				{
					all[pair.Key] = pair.Value;
				}
			}
			return keys == null ? all : all.Where(p => keys.Contains(p.Key)).ToDictionary(p => p.Key, p => p.Value);
		}

		static List<(Account Account, Stat Stat)> Ranking(string statisticName)
		{
			if (string.IsNullOrEmpty(statisticName))
			{
				throw new Refusal(PlayFabErrorCode.InvalidParams, "StatisticName is required.");
			}
			return Load().Accounts.Where(a => a.Statistics.ContainsKey(statisticName))
				.Select(a => (Account: a, Stat: a.Statistics[statisticName]))
				.OrderByDescending(e => e.Stat.Value).ThenBy(e => e.Stat.Order).ToList();
		}

		static int Count(int? requested)
		{
			int count = requested ?? DefaultResults;
			if (count < 0 || count > MaxResults)
			{
				throw new Refusal(PlayFabErrorCode.InvalidParams, "MaxResultsCount must be between 0 and 100.");
			}
			return count;
		}

		static PlayerLeaderboardEntry Entry(Account account, int value, int position, PlayerProfileViewConstraints constraints)
		{
			return new PlayerLeaderboardEntry
			{
				DisplayName = account.DisplayName,
				PlayFabId = account.PlayFabId,
				Position = position,
				StatValue = value,
				Profile = new PlayerProfileModel
				{
					PlayerId = account.PlayFabId,
					DisplayName = constraints == null || constraints.ShowDisplayName ? account.DisplayName : null,
					AvatarUrl = constraints != null && constraints.ShowAvatarUrl ? account.AvatarUrl : null
				}
			};
		}

		// The client calls, run on the main loop by PlayFabClientAPI; a Refusal becomes the error callback.
		internal static LoginResult LoginWithCustomID(LoginWithCustomIDRequest request)
		{
			if (string.IsNullOrEmpty(request.TitleId) && string.IsNullOrEmpty(PlayFabSettings.TitleId))
			{
				throw new Refusal(PlayFabErrorCode.InvalidTitleId, "The title id must be set.");
			}
			if (string.IsNullOrEmpty(request.CustomId))
			{
				throw new Refusal(PlayFabErrorCode.InvalidParams, "CustomId is required.");
			}
			State state = Load();
			Account account = state.Accounts.FirstOrDefault(a => a.CustomId == request.CustomId);
			bool created = false;
			if (account == null)
			{
				if (request.CreateAccount != true)
				{
					throw new Refusal(PlayFabErrorCode.AccountNotFound, "User not found.");
				}
				account = NewAccount(state, request.CustomId);
				created = true;
				Save();
			}
			var result = new LoginResult { PlayFabId = account.PlayFabId, NewlyCreated = created };
			GetPlayerCombinedInfoRequestParams info = request.InfoRequestParameters;
			if (info != null)
			{
				result.InfoResultPayload = new GetPlayerCombinedInfoResultPayload
				{
					PlayerStatistics = info.GetPlayerStatistics ? Statistics(account, info.PlayerStatisticNames) : null,
					UserData = info.GetUserData ? Records(account.UserData, info.UserDataKeys, false) : null,
					AccountInfo = info.GetUserAccountInfo
						? new UserAccountInfo { PlayFabId = account.PlayFabId, TitleInfo = new UserTitleInfo { DisplayName = account.DisplayName, AvatarUrl = account.AvatarUrl } }
						: null,
					TitleData = info.GetTitleData ? TitleData(info.TitleDataKeys) : null
				};
			}
			return result;
		}

		internal static UpdatePlayerStatisticsResult UpdatePlayerStatistics(string playFabId, UpdatePlayerStatisticsRequest request)
		{
			if (request.Statistics == null || request.Statistics.Count == 0)
			{
				throw new Refusal(PlayFabErrorCode.InvalidParams, "Statistics is required.");
			}
			if (request.Statistics.Any(u => u == null || string.IsNullOrEmpty(u.StatisticName)))
			{
				throw new Refusal(PlayFabErrorCode.InvalidParams, "Every statistic needs a name.");
			}
			State state = Load();
			Account account = Caller(playFabId);
			foreach (StatisticUpdate update in request.Statistics)
			{
				SetStat(state, account, update.StatisticName, update.Value);
			}
			Save();
			return new UpdatePlayerStatisticsResult();
		}

		internal static GetPlayerStatisticsResult GetPlayerStatistics(string playFabId, GetPlayerStatisticsRequest request)
		{
			return new GetPlayerStatisticsResult { Statistics = Statistics(Caller(playFabId), request.StatisticNames) };
		}

		internal static GetLeaderboardResult GetLeaderboard(string playFabId, GetLeaderboardRequest request)
		{
			if (request.StartPosition < 0)
			{
				throw new Refusal(PlayFabErrorCode.InvalidParams, "StartPosition must not be negative.");
			}
			int count = Count(request.MaxResultsCount);
			var ranking = Ranking(request.StatisticName);
			var entries = new List<PlayerLeaderboardEntry>();
			for (int i = request.StartPosition; i < ranking.Count && entries.Count < count; i++)
			{
				entries.Add(Entry(ranking[i].Account, ranking[i].Stat.Value, i, request.ProfileConstraints));
			}
			return new GetLeaderboardResult { Leaderboard = entries };
		}

		internal static GetLeaderboardAroundPlayerResult GetLeaderboardAroundPlayer(string playFabId, GetLeaderboardAroundPlayerRequest request)
		{
			int count = Count(request.MaxResultsCount);
			Account caller = Caller(playFabId);
			var ranking = Ranking(request.StatisticName);
			int position = ranking.FindIndex(e => e.Account == caller);
			if (position < 0)
			{
				ranking.Add((caller, new Stat()));
				position = ranking.Count - 1;
			}
			int start = Math.Max(0, Math.Min(position - count / 2, ranking.Count - count));
			var entries = new List<PlayerLeaderboardEntry>();
			for (int i = start; i < ranking.Count && entries.Count < count; i++)
			{
				entries.Add(Entry(ranking[i].Account, ranking[i].Stat.Value, i, request.ProfileConstraints));
			}
			return new GetLeaderboardAroundPlayerResult { Leaderboard = entries };
		}

		internal static GetUserDataResult GetUserData(string playFabId, GetUserDataRequest request, bool publisherData)
		{
			Account caller = Caller(playFabId);
			Account target = caller;
			if (!string.IsNullOrEmpty(request.PlayFabId))
			{
				target = Find(request.PlayFabId) ?? throw new Refusal(PlayFabErrorCode.AccountNotFound, "User not found: " + request.PlayFabId);
			}
			return new GetUserDataResult { Data = Records(publisherData ? target.PublisherData : target.UserData, request.Keys, target != caller) };
		}

		internal static UpdateUserDataResult UpdateUserData(string playFabId, UpdateUserDataRequest request)
		{
			Account account = Caller(playFabId);
			if (request.Data != null)
			{
				foreach (var pair in request.Data)
				{
					if (string.IsNullOrEmpty(pair.Key))
					{
						throw new Refusal(PlayFabErrorCode.InvalidParams, "User data keys must not be empty.");
					}
				}
				foreach (var pair in request.Data)
				{
					PutRecord(account.UserData, pair.Key, pair.Value, request.Permission == UserDataPermission.Public);
				}
			}
			Save();
			return new UpdateUserDataResult();
		}

		internal static UpdateUserTitleDisplayNameResult UpdateUserTitleDisplayName(string playFabId, UpdateUserTitleDisplayNameRequest request)
		{
			Account account = Caller(playFabId);
			string name = request.DisplayName;
			if (name == null || name.Length < MinNameLength || name.Length > MaxNameLength)
			{
				throw new Refusal(PlayFabErrorCode.InvalidParams, "DisplayName must be between 3 and 25 characters.");
			}
			if (Load().Accounts.Any(a => a != account && string.Equals(a.DisplayName, name, StringComparison.OrdinalIgnoreCase)))
			{
				throw new Refusal(PlayFabErrorCode.NameNotAvailable, "Name not available.");
			}
			account.DisplayName = name;
			Save();
			return new UpdateUserTitleDisplayNameResult { DisplayName = name };
		}

		internal static EmptyResult UpdateAvatarUrl(string playFabId, UpdateAvatarUrlRequest request)
		{
			Account account = Caller(playFabId);
			if (string.IsNullOrEmpty(request.ImageUrl))
			{
				throw new Refusal(PlayFabErrorCode.InvalidParams, "ImageUrl is required.");
			}
			account.AvatarUrl = request.ImageUrl;
			Save();
			return new EmptyResult();
		}

		internal static LinkFacebookAccountResult LinkFacebookAccount(string playFabId, LinkFacebookAccountRequest request)
		{
			Account account = Caller(playFabId);
			if (string.IsNullOrEmpty(request.AccessToken))
			{
				throw new Refusal(PlayFabErrorCode.InvalidParams, "AccessToken is required.");
			}
			// Any non-empty token is accepted without asking Facebook to check it, and two players
			// clash only when their token strings are equal. PlayFab validates the token and links
			// by the Facebook user behind it.
			Account other = Load().Accounts.FirstOrDefault(a => a != account && a.FacebookAccessToken == request.AccessToken);
			if (other != null)
			{
				if (request.ForceLink != true)
				{
					throw new Refusal(PlayFabErrorCode.LinkedAccountAlreadyClaimed, "This Facebook account is already linked to another player.");
				}
				other.FacebookAccessToken = null;
			}
			account.FacebookAccessToken = request.AccessToken;
			Save();
			return new LinkFacebookAccountResult();
		}

		internal static AddFriendResult AddFriend(string playFabId, AddFriendRequest request)
		{
			Account account = Caller(playFabId);
			// Only FriendPlayFabId is used to find the friend, while the PlayFab AddFriend call
			// can also find one by username, email or title display name.
			Account friend = Find(request.FriendPlayFabId) ?? throw new Refusal(PlayFabErrorCode.AccountNotFound, "User not found: " + request.FriendPlayFabId);
			if (friend == account)
			{
				throw new Refusal(PlayFabErrorCode.InvalidParams, "A player cannot befriend themselves.");
			}
			if (account.Friends.Contains(friend.PlayFabId))
			{
				throw new Refusal(PlayFabErrorCode.UsersAlreadyFriends, "Already friends.");
			}
			account.Friends.Add(friend.PlayFabId);
			Save();
			return new AddFriendResult { Created = true };
		}

		internal static GetFriendsListResult GetFriendsList(string playFabId, GetFriendsListRequest request)
		{
			return new GetFriendsListResult
			{
				Friends = Caller(playFabId).Friends.Select(Find).Where(a => a != null)
					.Select(a => new FriendInfo { FriendPlayFabId = a.PlayFabId, TitleDisplayName = a.DisplayName }).ToList()
			};
		}

		internal static GetContentDownloadUrlResult GetContentDownloadUrl(GetContentDownloadUrlRequest request)
		{
			string root = UnityEngine.Engine.ServerContentPath;
			string key = (request.Key ?? string.Empty).Replace('\\', '/').Trim('/');
			if (key.Length == 0 || key.Split('/').Any(p => p == ".." || p == "."))
			{
				throw new Refusal(PlayFabErrorCode.InvalidParams, "Key is required.");
			}
			string file = string.IsNullOrEmpty(root) ? null : Path.GetFullPath(Path.Combine(root, "playfab", "content", key));
			if (file == null || !File.Exists(file))
			{
				throw new Refusal(PlayFabErrorCode.FileNotFound, "No content under " + key + ".", 404);
			}
			// The URL is a file URI for a local file under the server content path, while PlayFab
			// returns a web address for the title's content on its content delivery network.
			return new GetContentDownloadUrlResult { URL = new Uri(file).AbsoluteUri };
		}

		internal static PurchaseItemResult PurchaseItem(string playFabId, PurchaseItemRequest request)
		{
			Account account = Caller(playFabId);
			// Any ItemId is accepted with no catalog behind it, and the client's own Price is what
			// gets charged. PlayFab refuses an item that is not in the catalog or a price that
			// differs from the catalog price.
			if (string.IsNullOrEmpty(request.ItemId) || string.IsNullOrEmpty(request.VirtualCurrency) || request.Price < 0)
			{
				throw new Refusal(PlayFabErrorCode.InvalidParams, "ItemId, VirtualCurrency and a price of 0 or more are required.");
			}
			account.VirtualCurrency.TryGetValue(request.VirtualCurrency, out int balance);
			if (request.Price > balance)
			{
				throw new Refusal(PlayFabErrorCode.InsufficientFunds, "Insufficient funds in " + request.VirtualCurrency + ".");
			}
			account.VirtualCurrency[request.VirtualCurrency] = balance - request.Price;
			var item = new Item { ItemId = request.ItemId, ItemInstanceId = NewId(Load()) };
			account.Inventory.Add(item);
			Save();
			return new PurchaseItemResult { Items = new List<ItemInstance> { new ItemInstance { ItemId = item.ItemId, ItemInstanceId = item.ItemInstanceId } } };
		}

		internal static OpenTradeResult OpenTrade(string playFabId, OpenTradeRequest request)
		{
			Account account = Caller(playFabId);
			State state = Load();
			var allowed = request.AllowedPlayerIds?.ToList();
			foreach (string id in allowed ?? new List<string>())
			{
				if (Find(id) == null)
				{
					throw new Refusal(PlayFabErrorCode.AccountNotFound, "User not found: " + id);
				}
			}
			// Unlike PlayFab, where a trade offers item instances from the player's inventory, no
			// offered instances are read or taken from the inventory here.
			var trade = new TradeInfo
			{
				TradeId = NewId(state),
				OfferingPlayerId = account.PlayFabId,
				AllowedPlayerIds = allowed,
				RequestedCatalogItemIds = request.RequestedCatalogItemIds?.ToList()
			};
			state.Trades.Add(trade);
			Save();
			return new OpenTradeResult { Trade = Copy(trade) };
		}

		internal static GetPlayerTradesResult GetPlayerTrades(string playFabId, GetPlayerTradesRequest request)
		{
			Account account = Caller(playFabId);
			List<TradeInfo> trades = Load().Trades;
			return new GetPlayerTradesResult
			{
				OpenedTrades = trades.Where(t => t.OfferingPlayerId == account.PlayFabId).Select(Copy).ToList(),
				AcceptedTrades = trades.Where(t => t.AcceptedPlayerId == account.PlayFabId).Select(Copy).ToList()
			};
		}

		static TradeInfo Copy(TradeInfo trade)
		{
			return new TradeInfo
			{
				TradeId = trade.TradeId,
				OfferingPlayerId = trade.OfferingPlayerId,
				AllowedPlayerIds = trade.AllowedPlayerIds?.ToList(),
				RequestedCatalogItemIds = trade.RequestedCatalogItemIds?.ToList(),
				AcceptedPlayerId = trade.AcceptedPlayerId
			};
		}
	}
}
