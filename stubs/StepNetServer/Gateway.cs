// Stand-in for the Step/Net PHP gateway (gateway.php): serves StepSequencer song calls from memory over HTTP.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;

namespace StepNetServer
{
	public class Gateway
	{
		class Song
		{
			public int Id, Rating, Client;
			public string Author, AuthorId, Data, Name, Timestamp;
			public bool Featured;
		}

		static readonly JsonSerializerOptions Json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
		readonly List<Song> songs = new List<Song>();
		readonly List<(string User, int Song, int Dir)> ratings = new List<(string, int, int)>();
		int nextId = 1;
		HttpListener listener;

		public Gateway(string seedFile)
		{
			if (seedFile == null)
				return;
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(seedFile)))
			{
				foreach (JsonElement e in doc.RootElement.EnumerateArray())
				{
					JsonElement v;
					songs.Add(new Song
					{
						Id = nextId++,
						Name = Str(e, "name"),
						Author = Str(e, "author"),
						AuthorId = Str(e, "author_id"),
						Data = Str(e, "data"),
						Rating = e.TryGetProperty("rating", out v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : 0,
						Client = e.TryGetProperty("client", out v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : 0,
						Featured = e.TryGetProperty("featured", out v) && v.ValueKind == JsonValueKind.True,
						Timestamp = Str(e, "timestamp") ?? Now()
					});
				}
			}
		}

		static string Str(JsonElement e, string key)
		{
			JsonElement v;
			return e.TryGetProperty(key, out v) && v.ValueKind == JsonValueKind.String ? v.GetString() : null;
		}

		static string Now()
		{
			return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
		}

		static int N(string s)
		{
			return int.Parse(s.Trim(), CultureInfo.InvariantCulture);
		}

		static string Answer(params object[] items)
		{
			return JsonSerializer.Serialize(items, Json);
		}

		static string Rows(IEnumerable<Song> list)
		{
			object[] rows = list.Select(s => (object)new { id = s.Id, author = s.Author, author_id = s.AuthorId, data = s.Data, rating = s.Rating, name = s.Name, timestamp = s.Timestamp, client = s.Client }).ToArray();
			return rows.Length == 0 ? Answer((object)null) : Answer(rows);
		}

		IEnumerable<Song> Newest()
		{
			return songs.OrderByDescending(s => s.Id);
		}

		static IEnumerable<Song> Page(IEnumerable<Song> list, string offset, string count)
		{
			return list.Skip(N(offset)).Take(N(count));
		}

		static bool Has(string field, string text)
		{
			return (field ?? "").IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;
		}

		public string Call(string fn, string args)
		{
			fn = (fn ?? "").StartsWith("StepSequencer.") ? fn.Substring(14) : fn;
			string[] a = args == null ? new string[0] : args.Split(',');
			lock (songs)
			{
				switch (fn)
				{
					case "getTotalCount":
						return Answer(songs.Count);
					case "getFeaturedSongs":
						return Rows(Newest().Where(s => s.Featured));
					case "getLatestSongs":
						return Rows(Page(Newest(), a[0], a[1]));
					case "getHighestRated":
						return Rows(Page(songs.OrderByDescending(s => s.Rating).ThenByDescending(s => s.Id), a[0], a[1]));
					case "searchCount":
						return Answer(songs.Count(s => Has(a[1].Trim() == "1" ? s.Author : s.Name, a[0])));
					case "searchAuthor":
						return Rows(Page(Newest().Where(s => Has(s.Author, a[0])), a[1], a[2]));
					case "searchSongName":
						return Rows(Page(Newest().Where(s => Has(s.Name, a[0])), a[1], a[2]));
					case "getUserSongs":
						return Rows(Newest().Where(s => s.AuthorId == a[0]));
					case "newSongWithClient":
						if (string.IsNullOrEmpty(a[0]) || string.IsNullOrEmpty(a[3]))
							return Answer(false);
						Song song = new Song { Id = nextId++, Name = a[0], Author = a[1], AuthorId = a[2], Data = a[3], Client = N(a[4]), Timestamp = Now() };
						songs.Add(song);
						return Answer(song.Id);
					case "deleteSong":
						int removed = songs.RemoveAll(s => s.Id == N(a[0]) && s.AuthorId == a[1]);
						return Answer(removed > 0);
					case "rateSong":
						int id = N(a[1]);
						Song rated = songs.FirstOrDefault(s => s.Id == id);
						if (rated == null || ratings.Any(r => r.User == a[0] && r.Song == id))
							return Answer(false);
						int dir = Math.Sign(N(a[2]));
						rated.Rating += dir;
						ratings.Add((a[0], id, dir));
						return Answer(id);
					case "getUserRatings":
						object[] mine = ratings.Where(r => r.User == a[0]).Select(r => (object)new { song_id = r.Song, direction = r.Dir }).ToArray();
						return mine.Length == 0 ? Answer((object)null) : Answer(mine);
					default:
						return Answer(false);
				}
			}
		}

		public void Start(string prefix)
		{
			if (prefix.EndsWith("gateway.php"))
				prefix = prefix.Substring(0, prefix.Length - 11);
			if (!prefix.EndsWith("/"))
				prefix += "/";
			listener = new HttpListener();
			listener.Prefixes.Add(prefix);
			listener.Start();
			HttpListener l = listener;
			new Thread(() =>
			{
				while (l.IsListening)
				{
					try
					{
						HttpListenerContext ctx = l.GetContext();
						ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
					}
					catch (Exception)
					{
						return;
					}
				}
			}) { IsBackground = true }.Start();
		}

		void Handle(HttpListenerContext ctx)
		{
			int status = 200;
			string text;
			try
			{
				string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
				Dictionary<string, string> form = new Dictionary<string, string>();
				foreach (string pair in body.Split('&'))
				{
					int eq = pair.IndexOf('=');
					if (eq > 0)
						form[WebUtility.UrlDecode(pair.Substring(0, eq))] = WebUtility.UrlDecode(pair.Substring(eq + 1));
				}
				string fn, args;
				form.TryGetValue("fn", out fn);
				form.TryGetValue("args", out args);
				text = Call(fn, args);
			}
			catch (Exception e)
			{
				status = 500;
				text = e.Message;
			}
			try
			{
				byte[] bytes = Encoding.UTF8.GetBytes(text);
				ctx.Response.StatusCode = status;
				ctx.Response.ContentType = status == 200 ? "application/json; charset=utf-8" : "text/plain; charset=utf-8";
				ctx.Response.ContentLength64 = bytes.Length;
				ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
				ctx.Response.Close();
			}
			catch (Exception)
			{
			}
		}

		public void Stop()
		{
			if (listener != null)
				listener.Close();
			listener = null;
		}

		public static void Main(string[] args)
		{
			string prefix = "http://localhost/unityphp/";
			string seed = null;
			if (args.Length == 1 && !args[0].StartsWith("http"))
				seed = args[0];
			else
			{
				if (args.Length > 0)
					prefix = args[0];
				if (args.Length > 1)
					seed = args[1];
			}
			Gateway gateway = new Gateway(seed);
			gateway.Start(prefix);
			Console.WriteLine("Step/Net gateway stand-in listening on " + prefix);
			Thread.Sleep(Timeout.Infinite);
			gateway.Stop();
		}
	}
}
