// Stand-in for the game's web service: answers the paths of WebServiceClient and the leaderboard on 127.0.0.1, and
// the Game Localizer's localization/Language_Country.json with the sheets of the game's Resources,
// keeping users, game data, solar systems and scores in memory, and in a file when given one, so that a later run
// finds them; errors are HTTP 400 with {"error": code}.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

public class GameServer
{
	// The service's error codes (WebError.cs).
	const int InternalError = 1, NotAuthorized = 5, DownloadError = 60, EmailInvalid = 106, EmailExists = 107, LoginFailed = 108;

	class User
	{
		public string Id, Email, Password, Name, Platform, SocialId, Picture, SystemId, GameData;
		public int Level;
		public string[] Connections = new string[0];
	}

	class SolarSystem
	{
		public string Id, OwnerId, Token, Configuration;
	}

	class Score
	{
		public string UserId, Board;
		public long Value, Time;
	}

	// What the service keeps.
	class Store
	{
		public List<User> Users = new List<User>();
		public List<SolarSystem> Systems = new List<SolarSystem>();
		public List<Score> Scores = new List<Score>();
	}

	static readonly JsonSerializerOptions storeFormat = new JsonSerializerOptions { IncludeFields = true };

	readonly HttpListener listener = new HttpListener();
	readonly Store store;
	readonly string storePath;
	readonly List<User> users;
	readonly List<SolarSystem> systems;
	readonly List<Score> scores;
	readonly Random random;

	/// <summary>
	/// The base address, ending in a slash.
	/// </summary>
	public string Url { get; private set; }

	GameServer(string storePath, int? seed)
	{
		this.storePath = storePath;
		random = seed == null ? new Random() : new Random(seed.Value);
		store = storePath != null && File.Exists(storePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(storePath), storeFormat) : new Store();
		users = store.Users;
		systems = store.Systems;
		scores = store.Scores;
	}

	/// <summary>
	/// Starts listening on the port, or on a free one when it is 0; with a store path the data is
	/// read from that file and written back after every request; a seed draws its random systems
	/// and journeys the same in every run.
	/// </summary>
	public static GameServer Start(int port, string storePath = null, int? seed = null)
	{
		if (port == 0)
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
		}
		GameServer server = new GameServer(storePath, seed);
		server.Url = "http://127.0.0.1:" + port + "/";
		server.listener.Prefixes.Add(server.Url);
		server.listener.Start();
		server.listener.BeginGetContext(server.OnRequest, null);
		return server;
	}

	void OnRequest(IAsyncResult result)
	{
		HttpListenerContext context = listener.EndGetContext(result);
		listener.BeginGetContext(OnRequest, null);
		Dictionary<string, string> query = Parse(context.Request.Url.Query.TrimStart('?'));
		string body = new StreamReader(context.Request.InputStream).ReadToEnd();
		foreach (KeyValuePair<string, string> field in Parse(body))
		{
			query[field.Key] = field.Value;
		}
		string reply;
		int status = 200;
		lock (users)
		{
			try
			{
				JsonNode answer = Answer(context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath.Trim('/'), query);
				reply = answer == null ? "null" : answer.ToJsonString();
			}
			catch (Exception e)
			{
				ServiceError error = e as ServiceError ?? new ServiceError(InternalError, 500);
				status = error.Status;
				reply = new JsonObject { ["error"] = error.Code }.ToJsonString();
			}
			if (storePath != null)
			{
				File.WriteAllText(storePath + ".new", JsonSerializer.Serialize(store, storeFormat));
				File.Move(storePath + ".new", storePath, true);
			}
		}
		byte[] bytes = Encoding.UTF8.GetBytes(reply);
		context.Response.StatusCode = status;
		context.Response.ContentType = "application/json";
		context.Response.OutputStream.Write(bytes, 0, bytes.Length);
		context.Response.Close();
	}

	static Dictionary<string, string> Parse(string form)
	{
		Dictionary<string, string> values = new Dictionary<string, string>();
		foreach (string pair in form.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
		{
			string[] parts = pair.Split(new[] { '=' }, 2);
			values[WebUtility.UrlDecode(parts[0])] = parts.Length > 1 ? WebUtility.UrlDecode(parts[1]) : string.Empty;
		}
		return values;
	}

	class ServiceError : Exception
	{
		public int Code, Status;

		public ServiceError(int code, int status = 400)
		{
			Code = code;
			Status = status;
		}
	}

	JsonNode Answer(string request, Dictionary<string, string> p)
	{
		// The Game Localizer's sheets of a locale, as the game's Resources hold them.
		if (request.StartsWith("GET localization/"))
		{
			string sheet = Path.Combine(UnityEngine.Resources.RootPath, "Localization", Path.GetFileName(request));
			if (!File.Exists(sheet)) throw new ServiceError(DownloadError, 404);
			return JsonNode.Parse(File.ReadAllText(sheet));
		}
		switch (request)
		{
			case "POST user/register":
				if (!p["email"].Contains("@")) throw new ServiceError(EmailInvalid);
				if (users.Any(u => u.Email == p["email"])) throw new ServiceError(EmailExists);
				return Profile(NewUser("email", string.Empty, p["name"], string.Empty, p["email"], p["password"]));
			case "POST user/load":
				if (p.ContainsKey("email"))
				{
					User user = users.FirstOrDefault(u => u.Email == p["email"] && u.Password == p["password"]);
					if (user == null) throw new ServiceError(LoginFailed, 401);
					return Profile(user);
				}
				User social = users.FirstOrDefault(u => u.Platform == p["social_platform"] && u.SocialId == p["social_id"])
					?? NewUser(p["social_platform"], p["social_id"], p["name"], p["picture"], string.Empty, string.Empty);
				social.Name = p["name"];
				social.Picture = p["picture"];
				return Profile(social);
			case "GET user/load":
				return Array(Ids(p["user_id"]).Select(id => users.FirstOrDefault(u => u.Id == id)).Where(u => u != null).Select(Profile));
			case "POST user/change-password":
				LoginUser(p).Password = p["new_password"];
				return new JsonObject();
			case "POST user/name":
				LoginUser(p).Name = p["new_name"];
				return new JsonObject();
			case "POST forgot-password":
				if (!users.Any(u => u.Email == p["email"])) throw new ServiceError(EmailInvalid);
				Console.WriteLine("[GameServer] password reset mail sent to " + p["email"]);
				return new JsonObject();
			case "POST update/connections":
				User owner = UserById(p["user_id"]);
				string[] socialIds = JsonNode.Parse(p["connections"]).AsArray().Select(id => (string)id).ToArray();
				owner.Connections = users.Where(u => u.Platform == owner.Platform && socialIds.Contains(u.SocialId)).Select(u => u.Id).ToArray();
				return new JsonObject { ["connections"] = Array(owner.Connections.Select(id => (JsonNode)id)) };
			case "GET user/gamedata":
				string gameData = UserById(p["user_id"]).GameData;
				return gameData == null ? null : JsonNode.Parse(gameData);
			case "POST user/gamedata":
				User player = UserById(p["user_id"]);
				player.GameData = p["gamedata"];
				player.Level = int.Parse(p["level"]);
				return new JsonObject();
			case "GET basic-solar-system":
				if (p.ContainsKey("token"))
				{
					return Basic(systems.FirstOrDefault(s => s.Token == p["token"]) ?? throw new ServiceError(DownloadError, 404));
				}
				return Array(Systems(p["solar_system_id"]).Select(Basic));
			case "GET random-solar-system":
				// One of the systems whose owners' level is nearest the level asked for.
				Func<SolarSystem, int> gap = s => Math.Abs(UserById(s.OwnerId).Level - int.Parse(p["level"]));
				SolarSystem[] others = systems.Where(s => s.OwnerId != p["user_id"] && s.Configuration != null).ToArray();
				if (others.Length == 0) throw new ServiceError(DownloadError, 404);
				int nearest = others.Min(gap);
				others = others.Where(s => gap(s) == nearest).ToArray();
				return Basic(others[random.Next(others.Length)]);
			case "GET solar-system-configuration":
				return Array(Systems(p["solar_system_id"]).Select(s => new JsonObject {
					["id"] = s.Id,
					["configuration"] = s.Configuration == null ? null : JsonNode.Parse(s.Configuration)
				}));
			case "POST solar-system-configuration":
				SolarSystem system = systems.FirstOrDefault(s => s.Id == p["solar_system_id"]) ?? throw new ServiceError(DownloadError, 404);
				system.Configuration = p["configuration"];
				return Basic(system);
			case "GET galaxymap":
				// A player without an account has no friends on the map.
				User viewer = users.FirstOrDefault(u => u.Id == p["user_id"]) ?? new User();
				SolarSystem[] played = systems.Where(s => s.OwnerId != p["user_id"] && s.Configuration != null).OrderBy(s => random.Next()).ToArray();
				SolarSystem[] friends = played.Where(s => viewer.Connections.Contains(s.OwnerId)).Take(int.Parse(p["friends"])).ToArray();
				return new JsonObject {
					["friendSystems"] = Array(friends.Select(s => (JsonNode)s.Id)),
					["randomSystems"] = Array(played.Except(friends).Take(int.Parse(p["random"])).Select(s => (JsonNode)s.Id)),
					["journeys"] = Array(Enumerable.Range(0, played.Length < 5 ? 0 : int.Parse(p["journeys"])).Select(i => new JsonObject {
						["systems"] = Array(played.OrderBy(s => random.Next()).Take(5).Select(s => (JsonNode)s.Id)),
						["progress"] = 0
					}))
				};
			case "POST score/save":
				scores.Add(new Score { UserId = UserById(p["user_id"]).Id, Board = p["leaderboard_id"], Value = long.Parse(p["score"]), Time = DateTimeOffset.Now.ToUnixTimeSeconds() });
				return new JsonObject();
			case "GET score/leaderboard":
				return Leaderboard(p);
			case "POST api/feedback":
			case "POST push-notification/register-device":
			case "POST push-notification/unregister-device":
				Console.WriteLine("[GameServer] " + request + ": " + string.Join(", ", p.Values));
				return new JsonObject();
		}
		throw new ServiceError(DownloadError, 404);
	}

	/// <summary>
	/// Each player's best score on the board, highest first; weekly and monthly count only scores of the last 7 or 30 days.
	/// </summary>
	JsonNode Leaderboard(Dictionary<string, string> p)
	{
		long now = DateTimeOffset.Now.ToUnixTimeSeconds();
		long age = p["type"] == "weekly" ? 7 * 86400 : p["type"] == "monthly" ? 30 * 86400 : long.MaxValue;
		string userId = p.ContainsKey("user_id") ? p["user_id"] : null;
		string[] circle = userId != null && p["connections"] == "true" ? UserById(userId).Connections.Concat(new[] { userId }).ToArray() : null;
		var best = scores.Where(s => s.Board == p["leaderboard_id"] && now - s.Time < age && (circle == null || circle.Contains(s.UserId)))
			.GroupBy(s => s.UserId).Select(g => g.OrderByDescending(s => s.Value).First()).OrderByDescending(s => s.Value).ToList();
		Func<Score, JsonObject> entry = s => new JsonObject {
			["id"] = s.UserId,
			["score"] = s.Value,
			["rank"] = best.IndexOf(s) + 1,
			["player"] = Profile(UserById(s.UserId))["user_details"].DeepClone()
		};
		Score own = best.FirstOrDefault(s => s.UserId == userId);
		return new JsonObject {
			["scores"] = Array(best.Skip(int.Parse(p["offset"])).Take(int.Parse(p["limit"])).Select(entry)),
			["player_score"] = own == null ? null : entry(own),
			["collection_info"] = new JsonObject { ["total"] = best.Count }
		};
	}

	User NewUser(string platform, string socialId, string name, string picture, string email, string password)
	{
		User user = new User { Id = (users.Count + 1).ToString(), Platform = platform, SocialId = socialId, Name = name, Picture = picture, Email = email, Password = password };
		user.SystemId = (systems.Count + 1).ToString();
		systems.Add(new SolarSystem { Id = user.SystemId, OwnerId = user.Id, Token = Guid.NewGuid().ToString("N") });
		users.Add(user);
		return user;
	}

	User UserById(string id)
	{
		return users.FirstOrDefault(u => u.Id == id) ?? throw new ServiceError(NotAuthorized, 401);
	}

	User LoginUser(Dictionary<string, string> p)
	{
		return users.FirstOrDefault(u => u.Email == p["email"] && u.Password == p["password"]) ?? throw new ServiceError(LoginFailed, 401);
	}

	IEnumerable<SolarSystem> Systems(string ids)
	{
		return Ids(ids).Select(id => systems.FirstOrDefault(s => s.Id == id)).Where(s => s != null);
	}

	static string[] Ids(string ids)
	{
		return ids.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
	}

	static JsonArray Array(IEnumerable<JsonNode> items)
	{
		return new JsonArray(items.ToArray());
	}

	JsonObject Profile(User user)
	{
		return new JsonObject {
			["id"] = user.Id,
			["level"] = user.Level,
			["user_details"] = new JsonObject {
				["social_platform"] = user.Platform,
				["social_id"] = user.SocialId,
				["name"] = user.Name,
				["email"] = user.Email,
				["picture"] = user.Picture
			},
			["connections"] = Array(user.Connections.Select(id => (JsonNode)id)),
			["solarsystem"] = user.SystemId
		};
	}

	JsonObject Basic(SolarSystem system)
	{
		return new JsonObject { ["id"] = system.Id, ["owner_id"] = system.OwnerId, ["link"] = Url + "?solar_system_token=" + system.Token };
	}
}
