// Stand-in for the game's server: sign-up, status check and save hand-over (json_record/json_read), kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;

public class GameServer {
	readonly HttpListener listener = new HttpListener();
	readonly Dictionary<string, string> users = new Dictionary<string, string>();
	readonly Dictionary<string, string[]> records = new Dictionary<string, string[]>();
	readonly Random random = new Random();
	readonly object gate = new object();
	static readonly JsonSerializerOptions json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

	public string BaseUrl { get; private set; }

	public GameServer(int port) {
		BaseUrl = "http://127.0.0.1:" + port + "/";
		listener.Prefixes.Add(BaseUrl);
	}

	public void Start() {
		listener.Start();
		new Thread(Loop) { IsBackground = true }.Start();
	}

	public void Stop() {
		if (listener.IsListening) listener.Stop();
		listener.Close();
	}

	void Loop() {
		while (listener.IsListening) {
			HttpListenerContext ctx;
			try {
				ctx = listener.GetContext();
			} catch (Exception) {
				return;
			}
			ThreadPool.QueueUserWorkItem(_ => Serve(ctx));
		}
	}

	void Serve(HttpListenerContext ctx) {
		try {
			Dictionary<string, string> form = new Dictionary<string, string>();
			using (StreamReader reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) {
				foreach (string pair in reader.ReadToEnd().Split('&', StringSplitOptions.RemoveEmptyEntries)) {
					int eq = pair.IndexOf('=');
					string name = eq < 0 ? pair : pair.Substring(0, eq);
					form[WebUtility.UrlDecode(name)] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
				}
			}
			Dictionary<string, string> reply;
			lock (gate) {
				reply = Handle(ctx.Request.Url.AbsolutePath.TrimEnd('/'), form);
			}
			byte[] body = reply == null ? Encoding.UTF8.GetBytes("not found") : JsonSerializer.SerializeToUtf8Bytes(reply, json);
			ctx.Response.StatusCode = reply == null ? 404 : 200;
			ctx.Response.ContentType = reply == null ? "text/plain" : "application/json; charset=utf-8";
			ctx.Response.ContentLength64 = body.Length;
			ctx.Response.OutputStream.Write(body, 0, body.Length);
		} catch (Exception e) {
			Console.Error.WriteLine(e.Message);
		} finally {
			ctx.Response.Close();
		}
	}

	Dictionary<string, string> Handle(string path, Dictionary<string, string> form) {
		string uuid = Field(form, "UUID");
		if (path.EndsWith("/signup")) {
			if (uuid == "") return Failure("UUIDがありません。");
			string id;
			if (!users.TryGetValue(uuid, out id)) {
				do id = random.Next(100000000, 1000000000).ToString(); while (users.ContainsValue(id));
				users[uuid] = id;
			}
			return new Dictionary<string, string> { { "result_code", "0" }, { "usrId", id } };
		}
		if (path.EndsWith("/status_check")) return new Dictionary<string, string> { { "result_code", "0" } };
		if (path.EndsWith("/json_record")) {
			string[] data = { Field(form, "save_data1"), Field(form, "save_data2"), Field(form, "save_data3") };
			if (data[0] == "" || data[1] == "" || data[2] == "") return Failure("データがありません。");
			string code;
			do code = random.Next(10000000, 100000000).ToString(); while (records.ContainsKey(code));
			const string chars = "abcdefghijkmnpqrstuvwxyz23456789";
			char[] pass = new char[6];
			for (int i = 0; i < pass.Length; i++) pass[i] = chars[random.Next(chars.Length)];
			string password = new string(pass);
			records[code] = new[] { password, data[0], data[1], data[2] };
			return new Dictionary<string, string> { { "result_code", "0" }, { "relation_code", code }, { "password", password }, { "usrId", Field(form, "usrId") } };
		}
		if (path.EndsWith("/json_read")) {
			string[] rec;
			if (!records.TryGetValue(Field(form, "relation_code"), out rec) || rec[0] != Field(form, "password")) return Failure("引き継ぎコードかパスワードが違います。");
			return new Dictionary<string, string> { { "result_code", "0" }, { "save_data1", rec[1] }, { "save_data2", rec[2] }, { "save_data3", rec[3] } };
		}
		return null;
	}

	static string Field(Dictionary<string, string> form, string name) {
		string v;
		return form.TryGetValue(name, out v) ? v : "";
	}

	static Dictionary<string, string> Failure(string message) {
		return new Dictionary<string, string> { { "result_code", "1" }, { "message", message } };
	}
}

static class Program {
	public static int Main(string[] args) {
		int port;
		if (args.Length < 1 || !int.TryParse(args[0], out port)) {
			Console.Error.WriteLine("usage: Server PORT");
			return 2;
		}
		GameServer server = new GameServer(port);
		try {
			server.Start();
		} catch (HttpListenerException e) {
			Console.Error.WriteLine("cannot listen on " + server.BaseUrl + ": " + e.Message);
			return 1;
		}
		Console.Error.WriteLine("listening on " + server.BaseUrl);
		ManualResetEventSlim stop = new ManualResetEventSlim();
		using PosixSignalRegistration onInt = PosixSignalRegistration.Create(PosixSignal.SIGINT, c => { c.Cancel = true; stop.Set(); });
		using PosixSignalRegistration onTerm = PosixSignalRegistration.Create(PosixSignal.SIGTERM, c => { c.Cancel = true; stop.Set(); });
		stop.Wait();
		server.Stop();
		return 0;
	}
}
