// Test helper: starts the server stand-in and plays the game from scene 0 on typed commands, as a
// player at the terminal would.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Play : IDisposable
{
	readonly TcpListener m_server;
	readonly string m_data;

	public GameServer.GameState Server { get { return GameServer.Program.State; } }

	/// <summary>A fresh server and an empty data folder.</summary>
	public Play()
	{
		m_server = GameServer.Program.Start(0);
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + ((IPEndPoint)m_server.LocalEndpoint).Port);
		m_data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", m_data);
	}

	/// <summary>Starts the game at scene 0 and applies the commands, one a frame.</summary>
	public void Run(params string[] commands)
	{
		Engine.Reset();
		Scenes.Register();
		Engine.Run(new StringReader(string.Join("\n", commands)), false);
	}

	/// <summary>The text of the label at that path, or null when it is not shown.</summary>
	public static string Text(string path)
	{
		GameObject go = GameObject.Find(path);
		UILabel label = go != null ? go.GetComponent<UILabel>() : null;
		return label != null ? label.text : null;
	}

	/// <summary>The commands that log in from the title and take the two login notices away.</summary>
	public static readonly string[] Login =
	{
		"wait 10",
		"click UI/MessageBoxManager/MessageBox_2/Buttons/ButtonOC_OK",
		"wait 2",
		"click UI/MessageBoxManager/MessageBox_4/Buttons/ButtonOK",
		"wait 5",
	};

	public void Dispose()
	{
		m_server.Stop();
		if (Directory.Exists(m_data)) Directory.Delete(m_data, true);
	}
}
