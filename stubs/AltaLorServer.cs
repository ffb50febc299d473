// Stand-in for the AltaLor account service (a sign-in service): a plain HTTP server on 127.0.0.1,
// on a free port, holding the accounts and badges its starter gives it. POST /api/login,
// /api/forgotpassword and /api/redeem take JSON and answer JSON; a refusal is
// {"code": n, "message": "..."}.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;

public class AltaLorServer : IDisposable
{
	private readonly HttpListener listener = new HttpListener();
	private readonly Dictionary<string, string> accounts;
	private readonly List<string> badges;
	private readonly HashSet<string> redeemed = new HashSet<string>();
	private readonly object gate = new object();

	public AltaLorServer(Dictionary<string, string> accounts, IEnumerable<string> badges)
	{
		this.accounts = new Dictionary<string, string>(accounts, StringComparer.OrdinalIgnoreCase);
		this.badges = new List<string>(badges);
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Url = "http://127.0.0.1:" + port + "/api";
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	public string Url { get; private set; }

	/// <summary>
	/// Every request path served, in order.
	/// </summary>
	public readonly List<string> Requests = new List<string>();

	public void Dispose()
	{
		listener.Close();
	}

	private void Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try
			{
				context = listener.GetContext();
			}
			catch (Exception)
			{
				return;
			}
			string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
			string answer;
			lock (gate)
			{
				Requests.Add(context.Request.Url.AbsolutePath);
				answer = Answer(context.Request.Url.AbsolutePath, body);
			}
			byte[] bytes = Encoding.UTF8.GetBytes(answer);
			context.Response.ContentType = "application/json";
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}
	}

	private string Answer(string path, string body)
	{
		Dictionary<string, JsonElement> request;
		try
		{
			request = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(body);
		}
		catch (JsonException)
		{
			return Refuse(400, "Bad request.");
		}
		string email = Text(request, "email");
		if (!Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$")) return Refuse(301, "Invalid email address.");
		if (!accounts.ContainsKey(email)) return Refuse(306, "No account exists for this email address.");
		if (path == "/api/forgotpassword") return "{\"success\":true}";
		if (path == "/api/login")
		{
			if (accounts[email] != Text(request, "password")) return Refuse(303, "Incorrect password.");
			return User(email);
		}
		if (path == "/api/redeem")
		{
			string badge = Text(request, "badge");
			if (!badges.Contains(badge)) return Refuse(404, "Unknown badge.");
			if (!redeemed.Add(email.ToLowerInvariant() + "/" + badge)) return Refuse(5, "Badge already redeemed.");
			return "{\"success\":true}";
		}
		return Refuse(400, "Bad request.");
	}

	private static string Text(Dictionary<string, JsonElement> request, string key)
	{
		JsonElement value;
		return request != null && request.TryGetValue(key, out value) && value.ValueKind == JsonValueKind.String ? value.GetString() : string.Empty;
	}

	private static string Refuse(int code, string message)
	{
		return JsonSerializer.Serialize(new Dictionary<string, object> { { "code", code }, { "message", message } });
	}

	private string User(string email)
	{
		string local = email.Substring(0, email.IndexOf('@'));
		Dictionary<string, object> user = new Dictionary<string, object>();
		user["id"] = "user-" + local;
		user["firstName"] = local;
		user["lastName"] = "Player";
		user["email"] = email;
		user["password"] = null;
		user["dobDate"] = 1;
		user["dobMonth"] = 1;
		user["dobYear"] = 2000;
		user["goldBalance"] = 0;
		user["tokensBalance"] = 0;
		user["sex"] = null;
		user["citizenLevel"] = 1;
		user["defaultAvatar"] = null;
		user["permissions"] = new string[0];
		return JsonSerializer.Serialize(user);
	}
}
