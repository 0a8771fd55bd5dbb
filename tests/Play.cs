// Test helper: starts the server stand-in and plays the game from scene 0 on typed commands, as a
// player at the terminal would, one command a frame.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Play : IDisposable
{
	readonly TcpListener m_server;
	readonly string m_data;

	public GameServer.GameState Server { get { return GameServer.Program.State; } }
	public GameServer.Account Me { get { return Server.Find("1001"); } }

	/// <summary>A fresh server, an empty data folder and the accounts file's device.</summary>
	public Play()
	{
		m_server = GameServer.Program.Start(0);
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + ((IPEndPoint)m_server.LocalEndpoint).Port);
		m_data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", m_data);
		Activity.Current = null;
		NativeManager.ppFacade = null;
		GlobalValue.nUnregister = 0;
		// A new program: the account's state of an earlier test is not kept.
		typeof(UserInfoManager).GetField("s_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
	}

	/// <summary>Loads scene 0, as the program's start does.</summary>
	public Play Start()
	{
		Engine.Reset();
		// The same draws every time, so that a run plays alike in every test.
		UnityEngine.Random.seed = 1;
		Scenes.Register();
		Engine.LoadLevel(0);
		return this;
	}

	/// <summary>Applies typed commands, each at the start of a frame; a wait lets its game time pass.</summary>
	public Play Do(params string[] commands)
	{
		foreach (string command in commands)
		{
			if (Engine.Quitting) break;
			float until = Engine.Command(command);
			do Engine.Frame(); while (Time.realtimeSinceStartup < until && !Engine.Quitting);
		}
		return this;
	}

	/// <summary>
	/// In a run: attacks all along and jumps where the road ahead ends, as a player watching the screen
	/// does, until the condition holds or the steps (0.1 s each) run out.
	/// </summary>
	public bool Until(Func<bool> done, int steps = 90)
	{
		RaycastHit hit;
		for (int i = 0; i < steps && !done(); i++)
		{
			Transform player = GameObject.Find("MovePlayer").transform;
			bool bGap = !Physics.Raycast(player.position + new Vector3(150f, 0f, 0f), Vector3.down, out hit, 300f);
			Do(bGap && player.GetComponent<CharacterController>().isGrounded ? "click PanelGameUI/RightButtonPos/ButtonJump" : "click PanelGameUI/LeftButtonPos/ButtonAttack", "wait 0.1");
		}
		return done();
	}

	/// <summary>Logs in from the title and takes the two login notices away: the lobby shows.</summary>
	public Play Login()
	{
		Start().Do("wait 10");
		Do("click " + Box() + "/Buttons/ButtonOC_OK", "wait 2");
		return Do("click " + Box() + "/Buttons/ButtonOK", "wait 5");
	}

	/// <summary>The path of the message box on top, or null when none shows.</summary>
	public static string Box()
	{
		MessageBox top = UnityEngine.Object.FindObjectsOfType(typeof(MessageBox)).Cast<MessageBox>()
			.Where(b => b.bActive).OrderBy(b => b.nMessaeBoxID).LastOrDefault();
		return top == null ? null : "UI/MessageBoxManager/" + top.name;
	}

	/// <summary>Every text shown under the object at path, joined by '|'.</summary>
	public static string Texts(string path)
	{
		GameObject go = path == null ? null : GameObject.Find(path);
		if (go == null) return null;
		StringBuilder sb = new StringBuilder();
		foreach (UILabel label in go.GetComponentsInChildren<UILabel>())
			if (label.text.Length > 0) sb.Append(label.text).Append('|');
		return sb.ToString();
	}

	public void Dispose()
	{
		m_server.Stop();
		if (Directory.Exists(m_data)) Directory.Delete(m_data, true);
	}
}
