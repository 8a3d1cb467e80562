/*
 * Tests GameServerClient against a GameServer that the Service fixture runs in-process on a
 * loopback port, shared by every test in the class. Client attaches a GUIText to a new GameObject,
 * adds the client and connects it to the service URL. Run starts one request coroutine, advances
 * two frames and returns the GUIText text, which is where every result is read. Because server
 * state lasts across tests in this class, each test registers its own user names.
 */
using System;
using System.Collections;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The web service's stand-in, started in-process on a free loopback port.</summary>
public sealed class Service : IDisposable
{
	public readonly int Port;
	readonly GameServer server;

	public Service()
	{
		// Binding to port 0 lets the operating system choose a free port. The listener is stopped
		// so that GameServer can bind the same port.
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		Port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		server = new GameServer(Port);
	}

	public void Dispose() => server.Stop();
}

/// <summary>The web-service client: GameServerClient on an object with a GUIText, in the frame loop.</summary>
public class WebServiceTests : Scene, IClassFixture<Service>
{
	readonly GameServerClient client;

	public WebServiceTests(Service service)
	{
		client = Client("http://127.0.0.1:" + service.Port + "/");
		// Two frames let the client's start-up post finish, and the first test reads its result.
		Engine.Frames(2);
	}

	static GameServerClient Client(string url)
	{
		var go = new GameObject("MyUnityObject");
		go.AddComponent<GUIText>();
		var client = go.AddComponent<GameServerClient>();
		Sandbox.Connect(client, url);
		return client;
	}

	string Run(IEnumerator request)
	{
		// Two frames are enough for one request to finish against the local server, so the
		// returned text is final.
		client.StartCoroutine_Auto(request);
		Engine.Frames(2);
		return client.gameObject.guiText.text;
	}

	/// <summary>
	/// The text is split at '?' or newline, and the piece after the first one is unescaped and
	/// passed to GameServer.Xor. The digits between "&amp;RecID=" and the next "&amp;" are
	/// returned, or an empty string when nothing matches.
	/// </summary>
	static string SentRecord(string text) => Regex.Match(GameServer.Xor(Uri.UnescapeDataString(text.Split('?', '\n')[1])), "&RecID=([0-9]+)&").Groups[1].Value;

	[Fact]
	public void PlayedOnStartKeepsTheRecordIdForLaterPosts()
	{
		var first = client.gameObject.guiText.text;
		Assert.EndsWith("It worked!!!! ", first);
		// The start-up post sends record id 0. The later posts must send the non-zero id the
		// service returned, and send the same one each time.
		Assert.Equal("0", SentRecord(first));
		var second = SentRecord(Run(client.PostPlayed("ann", "Maze", "Sandbox", 2, "&Year=2026")));
		Assert.NotEqual("0", second);
		Assert.Equal(second, SentRecord(Run(client.PostPlayed("ann", "Maze", "Sandbox", 3, "&Year=2026"))));
	}

	[Fact]
	public void RegisterTellsAddedExistingBadAddressAndFailed()
	{
		Assert.Equal("New user added: \nNew user added.", Run(client.Register("reg", "pw", "reg@example.org")));
		Assert.StartsWith("User exists allready!", Run(client.Register("reg", "pw", "reg@example.org")));
		Assert.StartsWith("There was a problem finding your email address", Run(client.Register("reg2", "pw", "nowhere")));
		// An empty user name produces the failure message rather than an add.
		Assert.StartsWith("Regetration did not work", Run(client.Register("", "pw", "x@example.org")));
	}

	[Fact]
	public void CheckCredentialsConfirmsOnlyTheRightPassword()
	{
		Run(client.Register("chk", "secret", "chk@example.org"));
		Assert.Equal("Credentials confirmed: \nCredentials are confirmed.", Run(client.CheckCredentials("chk", "secret")));
		// Once the coroutine is over the status goes back to none, not to failed.
		Assert.Equal(0, typeof(GameServerClient).GetField("iLogginVerified", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(client));
		// A wrong password for a registered user is refused.
		Assert.StartsWith("Credentials are not confirmed", Run(client.CheckCredentials("chk", "guess")));
	}

	[Fact]
	public void UpdateCredentialsNeedsTheOldPassword()
	{
		Run(client.Register("upd", "old", "upd@example.org"));
		// A wrong old password fails the update.
		Assert.StartsWith("Update Failed", Run(client.UpdateCredentials("upd", "upd2", "wrong", "new", "upd@example.org")));
		Run(client.Register("own", "pw", "own@example.org"));
		// Renaming to a name that is already registered fails even when the password is right.
		Assert.StartsWith("Update Failed", Run(client.UpdateCredentials("upd", "own", "old", "new", "upd@example.org")));
		Assert.StartsWith("Update succeful", Run(client.UpdateCredentials("upd", "upd2", "old", "new", "upd@example.org")));
		// After the update, only the new name and password are checked.
		Assert.StartsWith("Credentials confirmed", Run(client.CheckCredentials("upd2", "new")));
	}

	[Fact]
	public void ForgotPasswordMailsAKnownAddressOnly()
	{
		Run(client.Register("fgt", "pw", "fgt@example.org"));
		Assert.Equal("Update Failed: \nNo profile with that e-mail address.", Run(client.ForgotPassword("who@example.org")));
		Assert.Equal("Sent: \nProfile detail emailed", Run(client.ForgotPassword("fgt@example.org")));
	}

	[Fact]
	public void PostedScoresComeBackBestFirstWithRanks()
	{
		foreach (var (name, score) in new[] { ("ann", 10), ("bob", 30), ("cat", 20) })
			Assert.EndsWith("It workedPostToLeaderBoard!!!! ", Run(client.postToLeaderBoard(name, "Race", "Sandbox", score)));
		// This score is posted under another site, so the Sandbox board leaves it out even though
		// it is the highest.
		Run(client.postToLeaderBoard("dan", "Race", "Other", 40));
		// Names come best first, then their scores, then ranks 1 to 3, and each value ends with a
		// newline.
		Assert.Equal("bob\ncat\nann\n30\n20\n10\n1\n2\n3\n", Run(client.getLeaderBoard("Race", "Sandbox", "ann")));
	}

	[Fact]
	public void GetLevelBuildsWallsEnemyItemFloorAndMovesThePlayerToItsStart()
	{
		Transform Prefab(string name)
		{
			var go = new GameObject(name, true);
			// The expected x and z positions below are multiples of 2, the same as this scale.
			go.transform.localScale = new Vector3(2, 1, 2);
			return go.transform;
		}
		(client.WallPrefab, client.Enemy1Prefab, client.ItemSpherePrefab, client.Floor) = (Prefab("Wall"), Prefab("Enemy"), Prefab("Item"), Prefab("Floor"));
		(client.wallPosY, client.FloorY, client.PlayerPosY, client.EnemyPosY) = (1, -1, 2, 3);
		// The Player tag is set so that getLevel can find this object and move it.
		var player = new GameObject("Player") { tag = "Player" };
		player.AddComponent<Rigidbody>();

		Run(client.getLevel("Sandbox", "Maze", "1"));
		// Extra frames give the level objects time to be created after the response arrives.
		Engine.Frames(3);

		// Only instantiated copies match, because Unity names each clone with a "(Clone)" suffix.
		string[] Made(string name) => GameObject.FindGameObjectsWithTag("Untagged").Where(o => o.name == name + "(Clone)").Select(o => o.transform.position.ToString()).ToArray();
		// Each y value in the expected positions matches the height set above: walls at 1, enemy
		// at 3, item and player at 2, floor at -1.
		Assert.Equal(new[] { "(2.0, 1.0, -2.0)", "(4.0, 1.0, -2.0)", "(6.0, 1.0, -2.0)", "(6.0, 1.0, -4.0)", "(6.0, 1.0, -6.0)" }, Made("Wall"));
		Assert.Equal(new[] { "(2.0, 3.0, -6.0)" }, Made("Enemy"));
		Assert.Equal(new[] { "(4.0, 2.0, -6.0)" }, Made("Item"));
		Assert.Equal(9, Made("Floor").Length);
		Assert.Contains("(6.0, -1.0, -6.0)", Made("Floor"));
		Assert.Equal("(4.0, 2.0, -4.0)", player.transform.position.ToString());
		Assert.False(player.rigidbody.isKinematic);
	}

	[Fact]
	public void CountLevelCountsTheGamesLevels()
	{
		Run(client.CountLevel("Sandbox", "Maze"));
		Assert.Equal(2, client.iNumberOfLevels);
	}

	[Fact]
	public void SkipPingReachesTheServiceThroughTheProxySetting()
	{
		// The proxy is the service's base URL, taken from PostPlayed_url with "PostPlayed"
		// removed. It is cleared in the finally block so that later tests do not inherit it.
		Environment.SetEnvironmentVariable("http_proxy", client.PostPlayed_url.Replace("PostPlayed", ""));
		try
		{
			Assert.Equal("Working", Run(client.SkipCount()));
		}
		finally
		{
			Environment.SetEnvironmentVariable("http_proxy", null);
		}
	}

	[Fact]
	public void ServiceDownShowsTheError()
	{
		// The test expects this port to refuse connections, so this client's start-up post reports
		// the error.
		var down = Client("http://127.0.0.1:9/");
		Engine.Frames(2);
		Assert.Contains("There was an error posting the high score: Connection refused", down.gameObject.guiText.text);
		// Adding "Typo" to the URL points the request at a path the service does not serve, so it
		// answers 404.
		client.CheckCredentials_url += "Typo";
		Assert.Equal("Credentials not confirmed: \nResponse status code does not indicate success: 404 (Not Found).", Run(client.CheckCredentials("chk", "secret")));
		// Both requests report a failure under the "Update Failed" heading.
		foreach (var request in new[] { down.UpdateCredentials("a", "b", "c", "d", "e@f"), down.ForgotPassword("e@f") })
		{
			down.StartCoroutine_Auto(request);
			Engine.Frames(2);
			Assert.Equal("Update Failed: \nConnection refused (127.0.0.1:9)", down.gameObject.guiText.text);
		}
	}

	[Fact]
	public void SignedInPageHandsTheUserToOnKongregateAPILoaded()
	{
		// The value has three fields separated by '|', and the assertion below reads them as user
		// id, user name and token.
		Environment.SetEnvironmentVariable("KONGREGATE_USER", "42|ann|token7");
		try
		{
			// The earlier client's object is renamed so that only the new client's object carries
			// the name MyUnityObject.
			client.gameObject.name = "Earlier";
			var signedIn = Client("http://127.0.0.1:9/");
			Assert.Equal((true, 42, "ann", "token7"), (signedIn.isKongregate, signedIn.userId, signedIn.username, signedIn.gameAuthToken));
		}
		finally
		{
			Environment.SetEnvironmentVariable("KONGREGATE_USER", null);
		}
	}
}
