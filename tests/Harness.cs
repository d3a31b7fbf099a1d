using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as ./play does: the example's scene builders and command loop, a fresh save
// folder, and the server stand-in on a local port (or a closed port, for a phone with no network).
public sealed class Play : IDisposable {
	static GameServer server;
	static readonly TextWriter console = Console.Out;
	public readonly string SaveDir;
	public readonly List<string> Errors = new List<string>();
	readonly StringWriter output = new StringWriter();

	public Play(bool withServer = true, string saveDir = null) {
		SaveDir = saveDir ?? Directory.CreateTempSubdirectory("save").FullName;
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", SaveDir);
		if (withServer && server == null) {
			server = new GameServer(FreePort());
			server.Start();
		}
		Environment.SetEnvironmentVariable("SERVER_BASE_URL", (withServer ? server.BaseUrl : "http://127.0.0.1:" + FreePort() + "/") + "gunma/tool");
		// A new process: the game's static state starts over.
		foreach (Type t in typeof(GameDataManager).Assembly.GetTypes())
			if (t.TypeInitializer != null && !t.ContainsGenericParameters) t.TypeInitializer.Invoke(null, null);
		Console.SetOut(output);
		Program.Boot();
		EngineHost.OnError = (where, e) => Errors.Add(where + ": " + e);
	}

	static int FreePort() {
		var l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	// Runs command lines as typed into ./play; returns what they printed.
	public string Do(params string[] lines) {
		int mark = output.GetStringBuilder().Length;
		foreach (string line in lines) Program.Command(line);
		return output.ToString().Substring(mark);
	}

	public string Printed => output.ToString();
	public string Scene => Application.loadedLevelName;
	public static T Get<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
	public static string Label(string name) => GameObject.Find(name).GetComponent<UILabel>().text;

	// From the splash to the title screen, as a player who skips the splash.
	public Play ToTitle() {
		Do("wait 2", "SplashSceneManager.skipPushed", "wait 3");
		Assert.Equal("TitleScene", Scene);
		return this;
	}

	public void Dispose() {
		Console.SetOut(console);
		EngineHost.Reset();
		try { Directory.Delete(SaveDir, true); } catch (IOException) { }
	}
}
