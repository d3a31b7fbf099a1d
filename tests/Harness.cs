using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Reflection.Emit;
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
		// A new process: the game's and the plug-ins' static state starts over. (Invoking a type
		// initializer by reflection does nothing once it has run; a call from emitted code runs it again.)
		foreach (Type t in typeof(GameDataManager).Assembly.GetTypes().Concat(typeof(Kamcord).Assembly.GetTypes())) {
			if (t.ContainsGenericParameters) continue;
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, null);
			if (t.TypeInitializer == null) continue;
			var init = new DynamicMethod("init", null, Type.EmptyTypes, t.Module, true);
			ILGenerator il = init.GetILGenerator();
			il.Emit(OpCodes.Call, t.TypeInitializer);
			il.Emit(OpCodes.Ret);
			init.Invoke(null, null);
		}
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
	// The save as stored, read back.
	public static SaveData Reload() {
		GameDataManager.getSaveData();
		return GameDataManager.saveData;
	}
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
