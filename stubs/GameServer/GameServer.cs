// Stand-in for the PHP game server: an HttpListener on 127.0.0.1 that takes the form field "data"
// (AES-256 of the request dictionary, see Decrypt), reads "select" and answers from a small
// in-memory store per user (this file: listener, request decoding, answer helpers; the selects are
// in the Selects*.cs files of this project).
// Answer framing: the result code, a line break, then the value: records each ended by '&',
// fields split by '`'. Numbers in invariant culture.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

public sealed partial class GameServer : IDisposable
{
	// The key of the game's src/AES256.cs (AES256.m_Key); this project does not reference the game,
	// so the key and the plain request layout (url-encoded key=value pairs joined by '&') are copied here.
	const string Key = "PHPServerLayer-AES256-SharedKey!";
	static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

	readonly object m_Lock = new object();
	readonly Dictionary<string, Func<Req, string>> m_Selects = new Dictionary<string, Func<Req, string>>(StringComparer.OrdinalIgnoreCase);
	readonly Tables m_Tables;
	// The start's settings, read when the stand-in is made: the maintenance text the login announces (unset: none)
	// and the server's version (unset: 7, the game's own; above it the game asks for an update).
	readonly string m_Maintenance = Setting("GAME_SERVER_MAINTENANCE", ""), m_Version = Setting("GAME_SERVER_VERSION", "7");
	Random m_Rand = new Random();
	HttpListener m_Listener;
	Thread m_Thread;

	/// <summary>tableFolder: the game's Resources/GameTable folder (hero, item, rune... rows); null or missing keeps small built-in lists.</summary>
	public GameServer(string tableFolder = null)
	{
		m_Tables = new Tables(tableFolder);
		RegisterUser();
		RegisterItems();
		RegisterSocial();
		RegisterBattle();
	}

	/// <summary>The server's dice (summon pools, drops, the card game, enchant chances); a test may put loaded ones in.</summary>
	public Random Random { get { lock (m_Lock) return m_Rand; } set { lock (m_Lock) m_Rand = value; } }

	/// <summary>The address the game's layers post to, e.g. "http://127.0.0.1:PORT/".</summary>
	public string Url { get; private set; }

	/// <summary>Listens on 127.0.0.1:port; port 0 takes a free one.</summary>
	public void Start(int port = 0)
	{
		if (m_Listener != null) return;
		if (port == 0)
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
		}
		Url = "http://127.0.0.1:" + port.ToString(Inv) + "/";
		m_Listener = new HttpListener();
		m_Listener.Prefixes.Add(Url);
		m_Listener.Start();
		m_Thread = new Thread(Loop) { IsBackground = true, Name = "GameServer" };
		m_Thread.Start();
	}

	public void Stop()
	{
		if (m_Listener == null) return;
		m_Listener.Close();
		m_Listener = null;
		m_Thread.Join(2000);
	}

	public void Dispose() { Stop(); }

	void Loop()
	{
		HttpListener listener = m_Listener;
		while (listener.IsListening)
		{
			HttpListenerContext ctx;
			try { ctx = listener.GetContext(); }
			catch (HttpListenerException) { break; }
			catch (ObjectDisposedException) { break; }
			string answer;
			try
			{
				string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
				string data = ParseForm(body).TryGetValue("data", out string d) ? d : null;
				answer = data == null ? "0\n" : Answer(Decrypt(data));
			}
			catch (Exception e) { answer = "0\n"; Console.Error.WriteLine("GameServer: " + e.Message); }
			byte[] bytes = Encoding.UTF8.GetBytes(answer);
			ctx.Response.ContentType = "text/plain; charset=utf-8";
			ctx.Response.ContentLength64 = bytes.Length;
			ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
			ctx.Response.Close();
		}
	}

	static Dictionary<string, string> ParseForm(string body)
	{
		Dictionary<string, string> form = new Dictionary<string, string>();
		foreach (string pair in body.Split('&'))
		{
			int eq = pair.IndexOf('=');
			if (eq <= 0) continue;
			form[Uri.UnescapeDataString(pair.Substring(0, eq).Replace('+', ' '))] = Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
		}
		return form;
	}

	/// <summary>Base64 of IV (16 bytes) + AES-256-CBC ciphertext of the url-encoded request.</summary>
	static Dictionary<string, string> Decrypt(string data)
	{
		byte[] all = Convert.FromBase64String(data);
		using (Aes aes = Aes.Create())
		{
			aes.Key = Encoding.UTF8.GetBytes(Key);
			aes.IV = all.Take(16).ToArray();
			byte[] plain = aes.CreateDecryptor().TransformFinalBlock(all, 16, all.Length - 16);
			return ParseForm(Encoding.UTF8.GetString(plain));
		}
	}

	/// <summary>The answer text for one decoded request.</summary>
	public string Answer(Dictionary<string, string> request)
	{
		lock (m_Lock)
		{
			Req q = new Req(request);
			if (!m_Selects.TryGetValue(q["select"], out Func<Req, string> handler))
				return "0\n";
			if (!q["select"].Equals("login", StringComparison.OrdinalIgnoreCase) && !FindUser(q))
				return "0\n";
			// The player's battle rating, kept from every request that carries it (stage and day dungeon clears, team
			// changes: CurBattleRating; deck notices: BattleRating) for the rows other players see.
			string rating = q.Has("CurBattleRating") ? "CurBattleRating" : "BattleRating";
			if (q.U != null && q.Has(rating)) q.U.BattleRating = q.L(rating);
			return handler(q);
		}
	}

	//----------------------------------------------------------------------------
	// Answer helpers

	/// <summary>One record: fields joined by '`', ended by '&'.</summary>
	static string Rec(params object[] fields) { return string.Join("`", fields.Select(Fmt)) + "&"; }
	/// <summary>Code 1 with one record.</summary>
	static string Ok(params object[] fields) { return "1\n" + Rec(fields); }
	/// <summary>A code with one record.</summary>
	static string Code(string code, params object[] fields) { return code + "\n" + (fields.Length == 0 ? "" : Rec(fields)); }
	/// <summary>A code with the records given.</summary>
	static string Recs(string code, IEnumerable<string> records) { return code + "\n" + string.Concat(records); }
	static string Fmt(object o) { return o is IFormattable f ? f.ToString(null, Inv) : (o == null ? "" : o.ToString()); }
	/// <summary>Text as the answers carry it: no record or field separator, no line break.</summary>
	static string Clean(string s) { return new string((s ?? "").Where(c => c != '&' && c != '`' && c != '\n' && c != '\r').ToArray()); }
	static string Csv<T>(IEnumerable<T> items) { return string.Join(",", items.Select(i => Fmt(i))); }
	static long Now() { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
	int Rand(int min, int max) { return m_Rand.Next(min, max); }
	static string Setting(string name, string unset) { string v = Environment.GetEnvironmentVariable(name); return string.IsNullOrEmpty(v) ? unset : v; }

	void Register(string select, Func<Req, string> handler) { m_Selects[select] = handler; }

	/// <summary>A request: its keys and the user its UserID names.</summary>
	sealed class Req
	{
		readonly Dictionary<string, string> m_D;
		public User U;
		public Req(Dictionary<string, string> d) { m_D = d; }
		public string this[string key] { get { return m_D.TryGetValue(key, out string v) ? v : ""; } }
		public bool Has(string key) { return m_D.ContainsKey(key); }
		public int I(string key) { return int.TryParse(this[key], NumberStyles.Integer, Inv, out int v) ? v : 0; }
		public long L(string key) { return long.TryParse(this[key], NumberStyles.Integer, Inv, out long v) ? v : 0; }
		public double F(string key) { return double.TryParse(this[key], NumberStyles.Float, Inv, out double v) ? v : 0; }
		public List<int> Ints(string key) { return this[key].Split(',').Where(s => s.Length > 0).Select(s => int.Parse(s, Inv)).ToList(); }
	}

	//----------------------------------------------------------------------------
	// Game tables the answers need: the rows of Resources/GameTable/<NAME>.csv ('|'-separated, a header row
	// naming the columns). A row's key is its first column (the level for LVB, whose first column is its type).

	sealed class Row
	{
		readonly string[] m_Cells;
		readonly string[] m_Header;
		public Row(string[] header, string[] cells) { m_Header = header; m_Cells = cells; }
		public int Int(string column, int fallback = -1)
		{
			int c = Array.IndexOf(m_Header, column);
			return c >= 0 && c < m_Cells.Length && int.TryParse(m_Cells[c], NumberStyles.Integer, Inv, out int v) ? v : fallback;
		}
		public string Str(string column)
		{
			int c = Array.IndexOf(m_Header, column);
			return c >= 0 && c < m_Cells.Length ? m_Cells[c] : "";
		}
		public int Key { get { return Int(m_Header[0] == "MODE_INDEX" ? "STAGE_INDEX" : m_Header[0]); } }
	}

	sealed class Tables
	{
		readonly string m_Folder;
		readonly Dictionary<string, List<Row>> m_Rows = new Dictionary<string, List<Row>>();
		public Tables(string folder) { m_Folder = folder; }

		public List<Row> Rows(string name)
		{
			if (m_Rows.TryGetValue(name, out List<Row> rows)) return rows;
			rows = new List<Row>();
			string path = m_Folder == null ? null : Path.Combine(m_Folder, name + ".csv");
			if (path != null && File.Exists(path))
			{
				string[] lines = File.ReadAllText(path).Replace("\r\n", "\n").Split('\n');
				string[] header = lines[0].Split('|');
				for (int i = 1; i < lines.Length - 1; i++) rows.Add(new Row(header, lines[i].Split('|')));
			}
			return m_Rows[name] = rows;
		}

		/// <summary>Number of rows (the positional state strings have one entry per row).</summary>
		public int Count(string name) { return Rows(name).Count; }
		public Row Find(string name, int key) { return Rows(name).FirstOrDefault(r => r.Key == key); }
		public List<int> Keys(string name) { return Rows(name).Select(r => r.Key).Where(k => k >= 0).ToList(); }
		/// <summary>Whether a key names no row of a table the server has (without the table anything goes).</summary>
		public bool Unknown(string name, int key) { return Count(name) > 0 && Find(name, key) == null; }
	}
}
