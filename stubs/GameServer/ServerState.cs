// Stand-in for the game's server: answers each Method that the game's requests send, with what the
// commands' Success() read, from and into what it keeps in memory: devices and email accounts, each
// player's state (profile fields, layout, army, research, contracts, collectors, single-player, VIP,
// shield, attacks suffered), battles, alliances and their mail, telemetry. Refusals that the
// game reads from the reply (register, login_email, update_account) come as an "error" key; requests
// it can't serve get an HTTP error status, which the game treats as a failed request.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	internal class ServerState
	{
		public struct Reply
		{
			public int Status;
			public string Body;
		}

		private const string Validation = "jalnemex";
		// The game's EntityType and CurrencyType numbers of the buildings that hold loot.
		private const int Headquarters = 10100, WaterPump = 20200, WaterStorage = 20300, GoldMine = 20400, GoldStorage = 20500;
		private const int Water = 1, Gold = 2;
		/// <summary>Share of a defender's stored gold and water that its storages and headquarters offer as loot.</summary>
		private const double LootShare = 0.2;
		/// <summary>Trophies at stake between equal players; each TrophyStep of difference moves one from the penalty to the reward.</summary>
		private const int TrophyStake = 15, TrophyStep = 20;
		private const int TopSize = 100;
		/// <summary>A league season's length; seasons follow each other from 1970-01-01 UTC.</summary>
		private const long SeasonMilliseconds = 7L * 24 * 3600 * 1000;
		/// <summary>The name of a player who hasn't chosen one: the game's default, which its name quest and prompt look for.</summary>
		private const string DefaultName = "Player";
		private const int InviteOnly = 1;

		private static readonly string[] ProfileNumbers = { "Xp", "Gold", "Water", "Ruby", "Trophies", "BestTrophies", "AttacksWon", "DefencesWon", "TroopsDonated", "TroopsReceived" };
		private static readonly string[] SyncedFields = ProfileNumbers.Concat(new[] { "Name", "Power", "TutorialFinished" }).ToArray();
		private static readonly string[] StateUpdates = { "update_army", "Army", "update_research", "Research", "update_contracts", "Contracts", "update_single_player", "SinglePlayer", "update_vip", "VipData" };
		private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		private readonly object gate = new object();
		private readonly string serverName;
		private readonly int apiVersion;
		private readonly Dictionary<string, PlayerRecord> players = new Dictionary<string, PlayerRecord>();
		/// <summary>Device id (MPID) to its player.</summary>
		private readonly Dictionary<string, string> devices = new Dictionary<string, string>();
		/// <summary>PlayerID that a device sends to the player of the email account it logged into.</summary>
		private readonly Dictionary<string, string> links = new Dictionary<string, string>();
		private readonly Dictionary<string, AccountRecord> accounts = new Dictionary<string, AccountRecord>(StringComparer.OrdinalIgnoreCase);
		private readonly Dictionary<string, AllianceRecord> alliances = new Dictionary<string, AllianceRecord>();
		private readonly Dictionary<int, BattleRecord> battles = new Dictionary<int, BattleRecord>();
		private readonly JsonArray specialOffers = new JsonArray();
		/// <summary>What update_default_layout sent: the layout and currencies a new player starts with.</summary>
		private string defaultLayout;
		private readonly Dictionary<string, string> defaultCurrencies = new Dictionary<string, string>();
		private int playersCreated, lastBattleId, lastAllianceId;

		public ServerState(string serverName, int apiVersion)
		{
			this.serverName = serverName;
			this.apiVersion = apiVersion;
		}

		public void AddSpecialOffer(string offerJson)
		{
			lock (gate)
			{
				specialOffers.Add(JsonNode.Parse(offerJson));
			}
		}

		/// <summary>What update_default_layout sends: Layout, and the Gold, Water and Ruby that a new player starts with.</summary>
		public void UpdateDefaultLayout(Dictionary<string, string> form)
		{
			lock (gate)
			{
				defaultLayout = Layout(form);
				foreach (string currency in new[] { "Gold", "Water", "Ruby" })
				{
					if (form.ContainsKey(currency))
					{
						defaultCurrencies[currency] = form[currency];
					}
				}
			}
		}

		/// <summary>What the server keeps between runs.</summary>
		private class Kept
		{
			public Dictionary<string, PlayerRecord> Players;
			public Dictionary<string, string> Devices, Links, DefaultCurrencies;
			public Dictionary<string, AccountRecord> Accounts;
			public Dictionary<string, AllianceRecord> Alliances;
			public Dictionary<int, BattleRecord> Battles;
			public string DefaultLayout;
			public int PlayersCreated, LastBattleId, LastAllianceId;
		}

		private static readonly JsonSerializerOptions KeptOptions = new JsonSerializerOptions { IncludeFields = true };

		public string Save()
		{
			lock (gate)
			{
				return JsonSerializer.Serialize(new Kept
				{
					Players = players, Devices = devices, Links = links, DefaultCurrencies = defaultCurrencies, Accounts = accounts, Alliances = alliances,
					Battles = battles, DefaultLayout = defaultLayout, PlayersCreated = playersCreated, LastBattleId = lastBattleId, LastAllianceId = lastAllianceId
				}, KeptOptions);
			}
		}

		public void Load(string saved)
		{
			lock (gate)
			{
				var kept = JsonSerializer.Deserialize<Kept>(saved, KeptOptions);
				Copy(kept.Players, players);
				Copy(kept.Devices, devices);
				Copy(kept.Links, links);
				Copy(kept.DefaultCurrencies, defaultCurrencies);
				Copy(kept.Accounts, accounts);
				Copy(kept.Alliances, alliances);
				Copy(kept.Battles, battles);
				defaultLayout = kept.DefaultLayout;
				playersCreated = kept.PlayersCreated;
				lastBattleId = kept.LastBattleId;
				lastAllianceId = kept.LastAllianceId;
			}
		}

		private static void Copy<TKey, TValue>(Dictionary<TKey, TValue> from, Dictionary<TKey, TValue> to)
		{
			foreach (var pair in from)
			{
				to[pair.Key] = pair.Value;
			}
		}

		public Reply Answer(Dictionary<string, string> form)
		{
			lock (gate)
			{
				try
				{
					return Dispatch(form);
				}
				catch (Exception e) when (e is JsonException || e is FormatException || e is InvalidOperationException || e is OverflowException)
				{
					return Error(400, e.Message);
				}
			}
		}

		private Reply Dispatch(Dictionary<string, string> form)
		{
			if ((Get(form, "validation") ?? Get(form, "Validation")) != Validation)
			{
				return Error(400, "validation missing");
			}
			string method = Get(form, "Method");
			if (method == "login")
			{
				return Login(Get(form, "MPID"));
			}
			string session = Get(form, "PlayerID") ?? Get(form, "PlayerId");
			PlayerRecord player = Resolve(session);
			if (player == null)
			{
				return Error(403, "unknown player");
			}
			int update = Array.IndexOf(StateUpdates, method);
			if (update >= 0)
			{
				player.State[StateUpdates[update + 1]] = JsonNode.Parse(Required(form, StateUpdates[update + 1]));
				return Ok();
			}
			switch (method)
			{
				case "special_offers":
					return Ok(new JsonObject { ["SpecialOffers"] = specialOffers.DeepClone() });
				case "get_player":
					return GetPlayer(player);
				case "get_player_profile":
					return Ok(Profile(player));
				case "update_player_profile":
				case "update_player":
					return UpdatePlayer(player, form);
				case "update_homesite":
					player.Layout = Layout(form);
					return Ok();
				case "update_default_layout":
					UpdateDefaultLayout(form);
					return Ok();
				case "update_collectors":
					player.State["Collectors"] = Csv(Get(form, "Collectors") ?? string.Empty);
					return Ok();
				case "get_contracts":
					return Ok(player.State.ContainsKey("Contracts") ? new JsonObject { ["Contracts"] = Clone(player.State["Contracts"]) } : new JsonObject());
				case "register":
					return Register(player, form);
				case "login_email":
					return LoginEmail(session, form);
				case "link_email":
					return accounts.ContainsKey(Get(form, "Email") ?? string.Empty) ? LoginEmail(session, form) : Register(player, form);
				case "update_account":
					return UpdateAccount(player, form);
				case "forgot_password":
					return accounts.ContainsKey(Get(form, "Email") ?? string.Empty) ? Ok() : Refused("unknown email");
				case "logout":
					links.Remove(session);
					return Ok();
				case "reset_profile":
					return ResetProfile(session, player);
				case "get_defences":
					return GetDefences(player, int.Parse(Required(form, "ShieldRemaining")));
				case "get_battlebase2":
					return GetBattlebase(player, JsonNode.Parse(Get(form, "Army") ?? "[]"));
				case "battle_result":
					return BattleResult(player, form);
				case "get_battle_loot":
					return GetBattleLoot(player, int.Parse(Required(form, "BattleID")));
				case "buy_shield":
					player.ShieldType = Required(form, "ShieldType");
					return Ok();
				case "get_top":
					return GetTop(player);
				case "telemetry":
					return Telemetry(player, form);
				case "join_alliance":
					return JoinAlliance(player, Required(form, "Alliance"));
				case "get_alliance":
					return GetAlliance(Required(form, "Alliance"));
				case "mail_alliance":
					return MailAlliance(player, Required(form, "Message"));
				default:
					return Error(400, "unknown method " + method);
			}
		}

		private Reply Login(string device)
		{
			if (string.IsNullOrEmpty(device))
			{
				return Error(400, "MPID missing");
			}
			string id;
			if (!devices.TryGetValue(device, out id) || !players.ContainsKey(id))
			{
				var player = new PlayerRecord { Id = Guid.NewGuid().ToString("N"), Created = ++playersCreated, Layout = defaultLayout ?? "[]" };
				player.Fields["Name"] = DefaultName;
				foreach (var currency in defaultCurrencies)
				{
					player.Fields[currency.Key] = currency.Value;
				}
				players.Add(player.Id, player);
				devices[device] = id = player.Id;
			}
			return Ok(new JsonObject { ["PlayerID"] = id, ["Server1"] = serverName, ["Server2"] = serverName, ["Server3"] = serverName });
		}

		private PlayerRecord Resolve(string session)
		{
			string id;
			PlayerRecord player;
			if (session == null || !links.TryGetValue(session, out id))
			{
				id = session;
			}
			return id != null && players.TryGetValue(id, out player) ? player : null;
		}

		private Reply GetPlayer(PlayerRecord player)
		{
			var reply = new JsonObject { ["Version"] = apiVersion, ["Layout"] = player.Layout, ["Profile"] = Clone(player.State["Profile"]) };
			foreach (var pair in player.State)
			{
				if (pair.Key != "Profile")
				{
					reply[pair.Key] = Clone(pair.Value);
				}
			}
			return Ok(reply);
		}

		private static JsonObject Profile(PlayerRecord player)
		{
			var profile = new JsonObject { ["Name"] = player.Name };
			foreach (string key in ProfileNumbers)
			{
				profile[key] = player.Number(key);
			}
			return profile;
		}

		private static Reply UpdatePlayer(PlayerRecord player, Dictionary<string, string> form)
		{
			foreach (string key in SyncedFields)
			{
				if (form.ContainsKey(key))
				{
					player.Fields[key] = form[key];
				}
			}
			string profile = Get(form, "Profile");
			if (!string.IsNullOrEmpty(profile))
			{
				player.State["Profile"] = JsonNode.Parse(profile);
			}
			return Ok();
		}

		/// <summary>The layout field, checked to be a JSON array of {id, type, x, y, level}.</summary>
		private static string Layout(Dictionary<string, string> form)
		{
			string layout = Required(form, "Layout");
			JsonNode.Parse(layout).AsArray();
			return layout;
		}

		private static List<JsonObject> LayoutItems(PlayerRecord player)
		{
			return JsonNode.Parse(player.Layout).AsArray().Select(item => item.AsObject()).ToList();
		}

		/// <summary>Collectors come as CSV text with a header row and go back as objects keyed by that header.</summary>
		private static JsonArray Csv(string text)
		{
			var rows = new JsonArray();
			string[] lines = text.Replace("\r", string.Empty).Split('\n', StringSplitOptions.RemoveEmptyEntries);
			for (int i = 1; i < lines.Length; i++)
			{
				string[] header = lines[0].Split(','), values = lines[i].Split(',');
				var row = new JsonObject();
				for (int j = 0; j < header.Length && j < values.Length; j++)
				{
					int number;
					row[header[j]] = int.TryParse(values[j], out number) ? (JsonNode)number : values[j];
				}
				rows.Add(row);
			}
			return rows;
		}

		private AccountRecord AccountOf(PlayerRecord player)
		{
			return accounts.Values.FirstOrDefault(account => account.PlayerId == player.Id);
		}

		private Reply Register(PlayerRecord player, Dictionary<string, string> form)
		{
			string email = Get(form, "Email"), password = Get(form, "Password");
			if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty(password))
			{
				return Refused("email and password needed");
			}
			if (accounts.ContainsKey(email))
			{
				return Refused("email already registered");
			}
			if (AccountOf(player) != null)
			{
				return Refused("player already registered");
			}
			accounts[email] = new AccountRecord { Email = email, Password = password, PlayerId = player.Id };
			return Ok();
		}

		/// <summary>From now on the device's PlayerID stands for the account's player.</summary>
		private Reply LoginEmail(string session, Dictionary<string, string> form)
		{
			AccountRecord account;
			if (!accounts.TryGetValue(Get(form, "Email") ?? string.Empty, out account) || account.Password != Get(form, "Password"))
			{
				return Refused("wrong email or password");
			}
			if (account.PlayerId == session)
			{
				links.Remove(session);
			}
			else
			{
				links[session] = account.PlayerId;
			}
			return Ok();
		}

		private Reply UpdateAccount(PlayerRecord player, Dictionary<string, string> form)
		{
			AccountRecord account = AccountOf(player);
			string email = Get(form, "Email"), password = Get(form, "Password");
			if (account == null)
			{
				return Refused("player not registered");
			}
			if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty(password))
			{
				return Refused("email and password needed");
			}
			AccountRecord other;
			if (accounts.TryGetValue(email, out other) && other != account)
			{
				return Refused("email already registered");
			}
			accounts.Remove(account.Email);
			account.Email = email;
			account.Password = password;
			accounts[email] = account;
			return Ok();
		}

		/// <summary>Drops the player's state, accounts and device entries: the next login makes a new player.</summary>
		private Reply ResetProfile(string session, PlayerRecord player)
		{
			LeaveAlliance(player);
			players.Remove(player.Id);
			foreach (var account in accounts.Values.Where(account => account.PlayerId == player.Id).ToList())
			{
				accounts.Remove(account.Email);
			}
			foreach (var device in devices.Where(device => device.Value == player.Id || device.Value == session).ToList())
			{
				devices.Remove(device.Key);
			}
			foreach (var link in links.Where(link => link.Value == player.Id).ToList())
			{
				links.Remove(link.Key);
			}
			links.Remove(session);
			return Ok();
		}

		/// <summary>Records the shield the player reports and hands out (once) the attacks its base suffered, AttackTime as an offset from now.</summary>
		private static Reply GetDefences(PlayerRecord player, int shieldRemaining)
		{
			player.ShieldUntil = DateTime.UtcNow.AddSeconds(shieldRemaining);
			long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			var defences = new JsonArray();
			foreach (JsonObject defence in player.Defences)
			{
				var entry = defence.DeepClone().AsObject();
				entry["AttackTime"] = (int)((long)defence["AttackTime"] - now);
				defences.Add(entry);
			}
			player.Defences.Clear();
			return Ok(new JsonObject { ["defenses"] = defences });
		}

		/// <summary>Picks the unshielded player with a base whose trophies are nearest (not the last one offered when there is another), and remembers the battle.</summary>
		private Reply GetBattlebase(PlayerRecord player, JsonNode army)
		{
			PlayerRecord previous = player.Battle == null ? null : Find(player.Battle.DefenderId);
			List<PlayerRecord> candidates = players.Values.Where(other => other != player && other.ShieldUntil <= DateTime.UtcNow && LayoutItems(other).Count > 0).ToList();
			if (candidates.Count > 1)
			{
				candidates.Remove(previous);
			}
			player.Battle = null;
			if (candidates.Count == 0)
			{
				return Ok(new JsonObject { ["opponents"] = new JsonArray() });
			}
			int trophies = player.Number("Trophies");
			PlayerRecord defender = candidates.OrderBy(other => Math.Abs(other.Number("Trophies") - trophies)).ThenBy(other => other.Created).First();
			var battle = new BattleRecord { Id = ++lastBattleId, AttackerId = player.Id, DefenderId = defender.Id, Army = army };
			battles[battle.Id] = battle;
			player.Battle = battle;

			List<JsonObject> items = LayoutItems(defender);
			var entities = new JsonArray();
			foreach (JsonObject item in items)
			{
				entities.Add(string.Join("-", Int(item["id"]), Int(item["type"]), Int(item["level"]), Int(item["x"]), Int(item["y"])));
			}
			int reward = Math.Clamp(TrophyStake + (defender.Number("Trophies") - trophies) / TrophyStep, 1, 2 * TrophyStake - 1);
			return Ok(new JsonObject
			{
				["opponents"] = new JsonArray(new JsonObject
				{
					["id"] = battle.Id,
					["name"] = defender.Name,
					["opponentID"] = defender.Id,
					["trophyReward"] = reward,
					["trophyPenalty"] = reward - 2 * TrophyStake,
					["entities"] = entities,
					["entityLoot"] = OfferLoot(defender, items, battle)
				})
			});
		}

		/// <summary>Storages and the headquarters share LootShare of the stored gold and water; gold mines and water pumps offer what they have produced.</summary>
		private static JsonArray OfferLoot(PlayerRecord defender, List<JsonObject> items, BattleRecord battle)
		{
			var loot = new JsonArray();
			foreach (int currency in new[] { Water, Gold })
			{
				int stock = defender.Number(currency == Gold ? "Gold" : "Water");
				int storage = currency == Gold ? GoldStorage : WaterStorage;
				List<JsonObject> holders = items.Where(item => Int(item["type"]) == Headquarters || Int(item["type"]) == storage).ToList();
				battle.Stock[currency] = stock;
				int share = holders.Count == 0 ? 0 : (int)(stock * LootShare) / holders.Count;
				foreach (JsonObject holder in share > 0 ? holders : new List<JsonObject>())
				{
					loot.Add(new JsonObject { ["id"] = Int(holder["id"]), ["type"] = currency, ["amount"] = share });
					battle.Offered[currency] += share;
				}
			}
			foreach (JsonNode collector in defender.State["Collectors"] as JsonArray ?? new JsonArray())
			{
				JsonObject item = items.FirstOrDefault(i => Int(i["id"]) == Int(collector["ID"]));
				int type = item == null ? 0 : Int(item["type"]), amount = Int(collector["ProducedAmount"]);
				if ((type == GoldMine || type == WaterPump) && amount > 0)
				{
					int currency = type == GoldMine ? Gold : Water;
					loot.Add(new JsonObject { ["id"] = Int(item["id"]), ["type"] = currency, ["amount"] = amount });
					battle.Offered[currency] += amount;
				}
			}
			return loot;
		}

		/// <summary>Keeps the result with the battle last handed out and queues the attack for the defender's get_defences.</summary>
		private Reply BattleResult(PlayerRecord player, Dictionary<string, string> form)
		{
			var result = new JsonObject();
			foreach (string key in new[] { "Victory", "Stars", "Cups", "Destroyed", "HqDestroyed" })
			{
				result[key] = int.Parse(Required(form, key));
			}
			result["Loot"] = JsonNode.Parse(Get(form, "Loot") ?? "[]").AsArray();
			result["Troops"] = JsonNode.Parse(Get(form, "Troops") ?? "[]").AsArray();
			BattleRecord battle = player.Battle ?? new BattleRecord { Id = ++lastBattleId, AttackerId = player.Id };
			battles[battle.Id] = battle;
			battle.Result = result;
			player.Battle = null;
			PlayerRecord defender = Find(battle.DefenderId);
			if (defender == null)
			{
				return Ok();
			}
			var looted = new int[3];
			foreach (JsonNode loot in result["Loot"].AsArray())
			{
				int type = Int(loot["type"]);
				if (type == Gold || type == Water)
				{
					looted[type] += Int(loot["amount"]);
				}
			}
			var army = new JsonArray();
			foreach (JsonNode troop in result["Troops"].AsArray())
			{
				army.Add(new JsonObject { ["EntityType"] = Int(troop["type"]), ["Level"] = Int(troop["level"]), ["Count"] = Int(troop["amount"]) });
			}
			defender.Defences.Add(new JsonObject
			{
				["AttackTime"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
				["AttackerName"] = player.Name,
				["AttackerClan"] = ClanName(player),
				["AttackerRank"] = Ranking().IndexOf(player) + 1,
				["AttackerCups"] = player.Number("Trophies"),
				["Damage"] = Int(result["Destroyed"]),
				["StarsGained"] = Int(result["Stars"]),
				["CupsDifference"] = -Int(result["Cups"]),
				["AvailableGold"] = Percent(battle.Offered[Gold], battle.Stock[Gold]),
				["AvailableWater"] = Percent(battle.Offered[Water], battle.Stock[Water]),
				["LootedGold"] = Percent(looted[Gold], battle.Offered[Gold]),
				["LootedWater"] = Percent(looted[Water], battle.Offered[Water]),
				["AttackerArmy"] = army
			});
			return Ok();
		}

		private Reply GetBattleLoot(PlayerRecord player, int battleId)
		{
			BattleRecord battle;
			if (!battles.TryGetValue(battleId, out battle) || battle.AttackerId != player.Id || battle.Result == null)
			{
				return Error(404, "unknown battle");
			}
			return Ok(new JsonObject { ["BattleID"] = battleId, ["Loot"] = Clone(battle.Result["Loot"]) });
		}

		private List<PlayerRecord> Ranking()
		{
			return players.Values.OrderByDescending(player => player.Number("Trophies")).ThenBy(player => player.Created).ToList();
		}

		/// <summary>The players by trophies, and the current season's end; RankPrev is the rank at the previous get_top.</summary>
		private Reply GetTop(PlayerRecord player)
		{
			List<PlayerRecord> ranking = Ranking();
			var top = new JsonArray();
			int playerIndex = -1;
			for (int i = 0; i < ranking.Count && i < TopSize; i++)
			{
				PlayerRecord entry = ranking[i];
				top.Add(new JsonObject
				{
					["Name"] = entry.Name,
					["ClanName"] = ClanName(entry),
					["Rank"] = i + 1,
					["RankPrev"] = entry.LastRank == 0 ? i + 1 : entry.LastRank,
					["AttacksWin"] = entry.Number("AttacksWon"),
					["DefencesWin"] = entry.Number("DefencesWon"),
					["Cups"] = entry.Number("Trophies"),
					["Power"] = entry.Number("Power")
				});
				if (entry == player)
				{
					playerIndex = i;
				}
			}
			for (int i = 0; i < ranking.Count; i++)
			{
				ranking[i].LastRank = i + 1;
			}
			long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
			return Ok(new JsonObject { ["top"] = top, ["playerIndex"] = playerIndex, ["seasonEnd"] = (now / SeasonMilliseconds + 1) * SeasonMilliseconds });
		}

		private static Reply Telemetry(PlayerRecord player, Dictionary<string, string> form)
		{
			var record = new JsonObject { ["params"] = JsonNode.Parse(Get(form, "params") ?? "[]") };
			foreach (var field in form.Where(field => field.Key == "Version" || field.Key.StartsWith("SysInfo_")))
			{
				record[field.Key] = field.Value;
			}
			player.Telemetry.Add(record);
			return Ok();
		}

		/// <summary>The telemetry requests the player has sent, each as the JSON record kept of it.</summary>
		public List<string> TelemetryOf(string playerId)
		{
			lock (gate)
			{
				PlayerRecord player = Find(playerId);
				return player == null ? new List<string>() : player.Telemetry.Select(record => record.ToJsonString(JsonOptions)).ToList();
			}
		}

		private AllianceRecord AllianceOf(PlayerRecord player)
		{
			AllianceRecord alliance;
			return player.AllianceId != null && alliances.TryGetValue(player.AllianceId, out alliance) ? alliance : null;
		}

		private string ClanName(PlayerRecord player)
		{
			AllianceRecord alliance = AllianceOf(player);
			return alliance == null ? string.Empty : (string)alliance.Info["Name"];
		}

		private JsonObject AllianceModel(AllianceRecord alliance)
		{
			var members = new JsonArray();
			foreach (PlayerRecord member in alliance.MemberIds.Select(Find))
			{
				members.Add(new JsonObject
				{
					["Id"] = member.Id,
					["Name"] = member.Name,
					["Trophies"] = member.Number("Trophies"),
					["LeagueType"] = Int(member.State["Profile"]?["League"]?["Type"]),
					// The game never sends its level (only Xp), so none is known here.
					["Level"] = 0,
					["TroopsDonated"] = member.Number("TroopsDonated"),
					["TroopsReceived"] = member.Number("TroopsReceived")
				});
			}
			return new JsonObject { ["Info"] = alliance.Info.DeepClone(), ["Members"] = members };
		}

		/// <summary>
		/// Adds an alliance with no members yet, as other players made it (the game makes its own alliances
		/// offline): Name, Description, Location, ClanType, MinimumTrophies, BadgeBackgroundId, BadgeIconId. Returns its Id.
		/// </summary>
		public string AddAlliance(string infoJson)
		{
			lock (gate)
			{
				JsonObject info = JsonNode.Parse(infoJson).AsObject();
				var alliance = new AllianceRecord { Info = new JsonObject() };
				foreach (string key in new[] { "Name", "Description", "Location", "BadgeBackgroundId", "BadgeIconId" })
				{
					alliance.Info[key] = info[key] is JsonValue value ? value.ToString() : null;
				}
				alliance.Info["ClanType"] = Int(info["ClanType"]);
				alliance.Info["MinimumTrophies"] = Int(info["MinimumTrophies"]);
				alliance.Info["Id"] = "A" + ++lastAllianceId;
				alliances.Add(alliance.Id, alliance);
				return alliance.Id;
			}
		}

		/// <summary>The mail sent to the alliance, each as the JSON record kept of it (Id, Name, Text, Timestamp).</summary>
		public List<string> MailOf(string allianceId)
		{
			lock (gate)
			{
				AllianceRecord alliance;
				return alliances.TryGetValue(allianceId, out alliance) ? alliance.Mail.Select(mail => mail.ToJsonString(JsonOptions)).ToList() : new List<string>();
			}
		}

		private Reply JoinAlliance(PlayerRecord player, string allianceId)
		{
			AllianceRecord alliance;
			if (!alliances.TryGetValue(allianceId, out alliance))
			{
				return Error(404, "unknown alliance");
			}
			if (Int(alliance.Info["ClanType"]) == InviteOnly || player.Number("Trophies") < Int(alliance.Info["MinimumTrophies"]))
			{
				return Error(403, "alliance closed to this player");
			}
			if (player.AllianceId != alliance.Id)
			{
				LeaveAlliance(player);
				alliance.MemberIds.Add(player.Id);
				player.AllianceId = alliance.Id;
			}
			return Ok(AllianceModel(alliance));
		}

		private void LeaveAlliance(PlayerRecord player)
		{
			AllianceRecord alliance = AllianceOf(player);
			player.AllianceId = null;
			if (alliance != null && alliance.MemberIds.Remove(player.Id) && alliance.MemberIds.Count == 0)
			{
				alliances.Remove(alliance.Id);
			}
		}

		private Reply GetAlliance(string allianceId)
		{
			AllianceRecord alliance;
			return alliances.TryGetValue(allianceId, out alliance) ? Ok(AllianceModel(alliance)) : Error(404, "unknown alliance");
		}

		private Reply MailAlliance(PlayerRecord player, string message)
		{
			AllianceRecord alliance = AllianceOf(player);
			if (alliance == null)
			{
				return Error(403, "not in an alliance");
			}
			alliance.Mail.Add(new JsonObject { ["Id"] = player.Id, ["Name"] = player.Name, ["Text"] = message, ["Timestamp"] = DateTime.UtcNow.Ticks.ToString() });
			return Ok();
		}

		private PlayerRecord Find(string id)
		{
			PlayerRecord player;
			return id != null && players.TryGetValue(id, out player) ? player : null;
		}

		private static int Percent(int part, int whole)
		{
			return whole <= 0 ? 0 : Math.Clamp((int)(part * 100L / whole), 0, 100);
		}

		private static int Int(JsonNode node)
		{
			int value;
			return node is JsonValue number && number.TryGetValue(out value) ? value : 0;
		}

		private static JsonNode Clone(JsonNode node)
		{
			return node == null ? null : node.DeepClone();
		}

		private static string Get(Dictionary<string, string> form, string key)
		{
			string value;
			return form.TryGetValue(key, out value) ? value : null;
		}

		private static string Required(Dictionary<string, string> form, string key)
		{
			return Get(form, key) ?? throw new FormatException(key + " missing");
		}

		private static Reply Ok(JsonNode body = null)
		{
			return new Reply { Status = 200, Body = (body ?? new JsonObject()).ToJsonString(JsonOptions) };
		}

		/// <summary>A refusal the game reads from the reply.</summary>
		private static Reply Refused(string reason)
		{
			return Ok(new JsonObject { ["error"] = reason });
		}

		private static Reply Error(int status, string reason)
		{
			return new Reply { Status = status, Body = new JsonObject { ["error"] = reason }.ToJsonString(JsonOptions) };
		}
	}
}
