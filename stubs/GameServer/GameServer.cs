// Stand-in for the game's web service, which can't be had: a small HTTP service on this machine that
// answers GameServerClient's requests from what it is sent, keeping users and scores in memory and
// levels in levels.csv. Its port is a setting: the first argument, else GAMESERVER_PORT, else 5080.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

public class GameServer
{
	readonly HttpListener listener = new HttpListener();
	readonly Dictionary<string, (string password, string email)> users = new Dictionary<string, (string, string)>();
	readonly Dictionary<(string game, string type, string name), int> scores = new Dictionary<(string, string, string), int>();
	readonly HashSet<int> records = new HashSet<int>();
	readonly string[][] levels = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "levels.csv"))
		.Where(l => !l.StartsWith("#")).Select(l => l.Split(',')).ToArray();

	public static void Main(string[] args)
	{
		var server = new GameServer(int.Parse(args.FirstOrDefault() ?? Environment.GetEnvironmentVariable("GAMESERVER_PORT") ?? "5080"));
		Console.WriteLine("Game server stand-in listening");
		Thread.Sleep(Timeout.Infinite);
	}

	/// <summary>Takes requests on any host name, so that those sent through http_proxy reach it too.</summary>
	public GameServer(int port)
	{
		listener.Prefixes.Add("http://+:" + port + "/");
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	public void Stop() => listener.Close();

	void Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try { context = listener.GetContext(); }
			catch (HttpListenerException) { return; }
			catch (ObjectDisposedException) { return; }
			var answer = Answer(context.Request.Url.AbsolutePath.Split('/').Last(), Decode(context.Request.RawUrl));
			if (answer == null)
				context.Response.StatusCode = 404;
			var body = Encoding.ASCII.GetBytes(answer ?? "Not found");
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}
	}

	/// <summary>The protocol's encoding: each byte XORed with 5, as the client's cryptStr does.</summary>
	public static string Xor(string text) => new string(text.Select(c => (char)(c ^ 5)).ToArray());

	static string Decode(string rawUrl)
	{
		int query = rawUrl.IndexOf('?');
		return query < 0 ? "" : Xor(Uri.UnescapeDataString(rawUrl.Substring(query + 1)));
	}

	string Answer(string path, string query)
	{
		var values = query.Split('&').Select(p => p.Split('=', 2)).Where(p => p.Length == 2).GroupBy(p => p[0]).ToDictionary(g => g.Key, g => g.First()[1]);
		string Value(string name) => values.TryGetValue(name, out var v) ? v : "";
		switch (path)
		{
			case "Register":
				if (Value("UserName") == "")
					return "New user failed to add!";
				if (users.ContainsKey(Value("UserName")))
					return "User exists allready!";
				if (!Value("emailAddress").Contains("@"))
					return "Email Address error!";
				users[Value("UserName")] = (Value("password"), Value("emailAddress"));
				return "New user added.";
			case "CheckCredentials":
				return users.TryGetValue(Value("UserName"), out var user) && user.password == Value("password") ? "Credentials are confirmed." : "Wrong user name or password.";
			case "UpdateCredentials":
				if (!users.TryGetValue(Value("oldusername"), out var old) || old.password != Value("oldpassword"))
					return "User not updated: wrong user name or password.";
				if (Value("UserName") != Value("oldusername") && users.ContainsKey(Value("UserName")))
					return "User exists allready!";
				users.Remove(Value("oldusername"));
				users[Value("UserName")] = (Value("password"), Value("emailAddress"));
				return "User updated.";
			case "ForgotPassword":
				return users.Values.Any(u => u.email == Value("emailAddress")) ? "Profile detail emailed" : "No profile with that e-mail address.";
			case "PostPlayed":
				if (!int.TryParse(Value("RecID"), out int record) || !records.Contains(record))
					records.Add(record = records.Count + 1);
				return "RecID:" + record;
			case "PostLeaderBoard":
				scores[(Value("GameName"), Value("GameType"), Value("UserName"))] = int.Parse(Value("score"));
				return "Score posted.";
			case "GetLeaderBoard":
				return string.Concat(scores.Where(s => s.Key.game == Value("GameName") && s.Key.type == Value("GameType")).OrderByDescending(s => s.Value).Select(s => s.Key.name + "," + s.Value + "|"));
			case "Query":
				return Xor(Select(Value("Query"), Value));
			case "skiplogin.htm":
				return "OK";
			default:
				return null;
		}
	}

	/// <summary>Answers the client's two queries, with the values of their parameters: a level's rows, or the number of a game's levels.</summary>
	string Select(string sql, Func<string, string> Value)
	{
		var game = levels.Where(l => l[0] == Value("GameName") && l[1] == Value("GameType"));
		if (sql.Contains("count(distinct ln)"))
			return game.Select(l => l[2]).Distinct().Count() + "|";
		return string.Concat(game.Where(l => l[2] == Value("LevelName")).Select(l => string.Join(",", l.Skip(3)) + "|")) + "^|";
	}
}
