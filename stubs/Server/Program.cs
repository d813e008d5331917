// Stand-in for the product's web servers: the catalogue and zip shop (prinevel.example: prinevelAPI, tile_base
// zips, PrinevelScript_01.php), the update check (prinevel.example/api/version/, /api/version-pc/), the activation
// server (activation.example), the domain list (tiles-vendor.example) and the store API that
// SettingsManager.storeScriptUri names (default http://belletro.example/api/prinevel/; any host: a POST whose form
// has a "reason" field). The program uses it as its HTTP proxy (http_proxy=http://127.0.0.1:PORT), so requests
// arrive with absolute URIs and are dispatched on host and path. Every reply is built from the data folder, in the
// format its caller in the program parses. The activation server always refuses: its users list (XML of `user`
// elements, encrypted as the program's Activator decrypts it) holds one user with an empty login, which the program
// never counts as found, so every check ends in "user not found"; it never writes an activation.
//
// Usage: dotnet run --project stubs/Server -- PORT DATA_FOLDER     (PORT 0 picks a free port; the first line
// printed is "Listening on http://127.0.0.1:PORT/"; then one line per request.)
//
// Data folder (missing text files answer empty; missing downloads answer 404):
//   version.txt, version-pc.txt         the current version "a.b.c" for GET prinevel.example/api/version/, /api/version-pc/
//   zips/<Brand>_-_<Collection>.zip     the zip shop: prinevelAPI getListOfBrands / getListOfCollectionsInBrand list the
//                                       names ("\r\n" lines); GET /tile_base/files/<file> and PrinevelScript_01.php
//                                       (reason readBytesFromFile, filename ../../../tile_base/files/<file>) give the bytes
//   disallowed_domains.txt              GET tiles-vendor.example/uploads/program_online/disallowed_domains.txt
//   store/<Brand>/<Collection>.txt      the store's catalogue, one tile a line:
//                                       name;width;length;type;price;units;imageUri;article;id[;remaining;perBox[;weight;uri]]
//                                       (perBox "12 шт" or an area in m2; a ";" inside a value is written "\;")
//   store/start.txt                     Brand;Collection for getStartCollection (else the catalogue's first collection)
//   store/glues.txt                     one glue a line: article;imageUri;granite;ceramic;maxGranite;maxCeramic;expense;weight;price
//   store/settings.txt                  "key: value" lines: supportMail, storePhone, storeMail, storeShedule, userLocation,
//                                       currency (руб|грн), minimumCostOrder, discount, stores (a;b;c), quavirixStore
//   orders/<N>.txt                      written by createOrder ("field: value" lines), N = 1, 2, ...
//   mails/<N>.txt                       written by sendMailToCustomer
//   projects/<userName>/<saveName>/     saveFullProject writes the form there (field x as x.txt, files by their name),
//                                       getListSavedProjects lists it, deleteProject removes it
//   designs/<N>/                        uploadProgect writes the form there, and each page (fields pageN, base64) as
//                                       its image pageN.png/.jpg
//   www/<host>/<path>                   any other GET (tile, glue and collection images, web pages); a path ending in "/"
//                                       is index.html; www/<store host>/collections/<Brand>/<Collection>/* are the
//                                       collection's images that getCollectionImageUri answers
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

static class Server
{
	class Request
	{
		public string Method, Host, Path, Url;
		public Dictionary<string, string> Fields = new Dictionary<string, string>();
		public List<KeyValuePair<string, byte[]>> Files = new List<KeyValuePair<string, byte[]>>();
		public string this[string field] { get { return Fields.TryGetValue(field, out string v) ? v : string.Empty; } }
	}

	class Reply
	{
		public int Status = 200;
		public string Type = "text/plain; charset=utf-8";
		public byte[] Body;
	}

	static string data;
	static readonly object gate = new object();
	static readonly Encoding utf8 = new UTF8Encoding(false);

	static void Main(string[] args)
	{
		if (args.Length != 2) { Console.Error.WriteLine("usage: Server PORT DATA_FOLDER"); Environment.Exit(2); }
		data = Path.GetFullPath(args[1]);
		TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
		listener.Start();
		Console.WriteLine("Listening on http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/ data " + data);
		while (true)
		{
			TcpClient client = listener.AcceptTcpClient();
			Task.Run(() => Serve(client));
		}
	}

	static void Serve(TcpClient client)
	{
		using (client)
		using (Stream stream = new BufferedStream(client.GetStream()))
		{
			try
			{
				Request request = Read(stream);
				if (request == null) return;
				Reply reply;
				// Requests are dispatched one at a time, so two requests never get the same number
				// for orders, mails or designs.
				lock (gate) reply = Dispatch(request);
				Console.WriteLine(request.Method + " " + request.Url + (request.Fields.ContainsKey("reason") ? " reason=" + request["reason"] : "")
					+ " -> " + reply.Status + " (" + reply.Body.Length + " bytes)");
				// Only 200, 403 and 404 get their own reason phrase; every other status, such as
				// 400, is sent as "Bad Request".
				string head = "HTTP/1.1 " + reply.Status + " " + (reply.Status == 200 ? "OK" : reply.Status == 403 ? "Forbidden" : reply.Status == 404 ? "Not Found" : "Bad Request")
					+ "\r\nContent-Type: " + reply.Type + "\r\nContent-Length: " + reply.Body.Length + "\r\nConnection: close\r\n\r\n";
				stream.Write(Encoding.ASCII.GetBytes(head));
				stream.Write(reply.Body);
				stream.Flush();
			}
			catch (Exception e) { Console.WriteLine("error: " + e.Message); }
		}
	}

	// ---------------- HTTP request ----------------

	static Request Read(Stream s)
	{
		string line = ReadLine(s);
		// A blank line before the request line ends the connection with no reply, although
		// HTTP/1.1 asks a server to skip it. A client that closes without sending anything also
		// ends here.
		if (string.IsNullOrEmpty(line)) return null;
		string[] parts = line.Split(' ');
		Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		for (string h = ReadLine(s); !string.IsNullOrEmpty(h); h = ReadLine(s))
		{
			int colon = h.IndexOf(':');
			if (colon > 0) headers[h.Substring(0, colon).Trim()] = h.Substring(colon + 1).Trim();
		}
		headers.TryGetValue("Host", out string hostHeader);
		// An origin-form target such as "/path" is rebuilt from the Host header. The absolute-form
		// target that a proxy receives is used as it is.
		Uri uri = new Uri(parts[1].StartsWith("/") ? "http://" + hostHeader + parts[1] : parts[1]);
		Request r = new Request { Method = parts[0].ToUpperInvariant(), Host = uri.Host.ToLowerInvariant(), Path = Uri.UnescapeDataString(uri.AbsolutePath), Url = uri.ToString() };

		byte[] body;
		// Without chunked encoding or a Content-Length header, the body is empty.
		if (headers.TryGetValue("Transfer-Encoding", out string te) && te.Contains("chunked", StringComparison.OrdinalIgnoreCase))
		{
			MemoryStream ms = new MemoryStream();
			// Anything after ";" on a chunk-size line is ignored. The loop's step reads the CRLF
			// that ends each chunk.
			for (int n; (n = Convert.ToInt32(ReadLine(s).Split(';')[0].Trim(), 16)) > 0; ReadLine(s)) ms.Write(ReadExact(s, n));
			// Trailer fields after the last chunk are read and dropped.
			while (!string.IsNullOrEmpty(ReadLine(s))) { }
			body = ms.ToArray();
		}
		else body = ReadExact(s, headers.TryGetValue("Content-Length", out string cl) ? int.Parse(cl) : 0);

		headers.TryGetValue("Content-Type", out string type);
		Match boundary = Regex.Match(type ?? "", "boundary=\"?([^\";]+)\"?", RegexOptions.IgnoreCase);
		if (boundary.Success) ParseMultipart(body, boundary.Groups[1].Value, r);
		else foreach (string pair in utf8.GetString(body).Split('&', StringSplitOptions.RemoveEmptyEntries))
		{
			int eq = pair.IndexOf('=');
			r.Fields[WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq))] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
		}
		return r;
	}

	static void ParseMultipart(byte[] body, string boundary, Request r)
	{
		byte[] delimiter = Encoding.ASCII.GetBytes("\r\n--" + boundary);
		int pos = IndexOf(body, Encoding.ASCII.GetBytes("--" + boundary), 0);
		while (pos >= 0)
		{
			pos += delimiter.Length - 2;
			if (pos + 2 > body.Length || (body[pos] == '-' && body[pos + 1] == '-')) break;
			int headersEnd = IndexOf(body, Encoding.ASCII.GetBytes("\r\n\r\n"), pos);
			int end = headersEnd < 0 ? -1 : IndexOf(body, delimiter, headersEnd + 4);
			if (end < 0) break;
			string name = "", fileName = null;
			string disposition = utf8.GetString(body, pos, headersEnd - pos).Split("\r\n")
				.FirstOrDefault(h => h.StartsWith("Content-Disposition", StringComparison.OrdinalIgnoreCase)) ?? "";
			foreach (string p in disposition.Split(';'))
			{
				string[] kv = p.Trim().Split('=', 2);
				if (kv.Length < 2) continue;
				string key = kv[0].Trim().ToLowerInvariant(), value = kv[1].Trim().Trim('"');
				if (key == "name") name = value;
				else if (key == "filename") fileName = value;
				else if (key == "filename*") fileName = Uri.UnescapeDataString(value.Substring(value.IndexOf("''", StringComparison.Ordinal) + 2));
			}
			byte[] content = body[(headersEnd + 4)..end];
			if (fileName != null) r.Files.Add(new KeyValuePair<string, byte[]>(fileName, content));
			else r.Fields[name] = utf8.GetString(content);
			pos = end + 2;
		}
	}

	static string ReadLine(Stream s)
	{
		List<byte> bytes = new List<byte>();
		int c;
		while ((c = s.ReadByte()) != -1 && c != '\n') bytes.Add((byte)c);
		if (c == -1 && bytes.Count == 0) return null;
		return utf8.GetString(bytes.ToArray()).TrimEnd('\r');
	}

	static byte[] ReadExact(Stream s, int count)
	{
		byte[] buffer = new byte[count];
		for (int read = 0, n; read < count; read += n)
			if ((n = s.Read(buffer, read, count - read)) == 0) throw new EndOfStreamException();
		return buffer;
	}

	static int IndexOf(byte[] haystack, byte[] needle, int start)
	{
		for (int i = Math.Max(start, 0); i <= haystack.Length - needle.Length; i++)
		{
			int j = 0;
			while (j < needle.Length && haystack[i + j] == needle[j]) j++;
			if (j == needle.Length) return i;
		}
		return -1;
	}

	// ---------------- dispatch ----------------

	static Reply Dispatch(Request r)
	{
		string path = r.Path;
		if (r.Host == "prinevel.example")
		{
			if (path == "/api/version/") return Text(ReadText(Combine("version.txt")).Trim());
			if (path == "/api/version-pc/") return Text(ReadText(Combine("version-pc.txt")).Trim());
			if (path.StartsWith("/tile_base/files/")) return Download(Combine("zips", path.Substring("/tile_base/files/".Length)));
			if (path == "/prinevelAPI/") return ZipShop(r);
			if (path == "/uploads/others/Scripts/PrinevelScript_01.php" && r["reason"] == "readBytesFromFile")
			{
				// The filename is resolved against the script's URL. For example,
				// "../../../tile_base/files/x.zip" from /uploads/others/Scripts/ gives
				// /tile_base/files/x.zip.
				string target = new Uri(new Uri("http://prinevel.example" + path), r["filename"]).AbsolutePath;
				return target.StartsWith("/tile_base/files/")
					? Download(Combine("zips", Uri.UnescapeDataString(target.Substring("/tile_base/files/".Length)))) : Status(404, "no such file");
			}
		}
		if (r.Host == "activation.example" && path.StartsWith("/uploads/others/Activator/UsersList"))
			return Text(Encrypt("<users><user><companyLogin></companyLogin><companyPassword></companyPassword></user></users>"));
		if (r.Host == "activation.example" && path.StartsWith("/uploads/others/Activator/"))
			return path.EndsWith(".php") ? Status(403, "Write refused") : Status(404, "No such user");
		if (r.Host == "tiles-vendor.example" && path == "/uploads/program_online/disallowed_domains.txt")
			return Text(ReadText(Combine("disallowed_domains.txt")));
		if (r.Method == "POST" && r.Fields.ContainsKey("reason")) return Store(r);
		if (r.Method == "GET") return Download(WwwFile(r.Host, path));
		return Status(404, "not found");
	}

	// As Tools.GetDecryptedString_AES reads it with the program's key (Parser.errorText): base64(IV | AES-CBC | HMAC-SHA256)
	static string Encrypt(string text)
	{
		byte[] keys = System.Security.Cryptography.SHA512.HashData(Encoding.UTF8.GetBytes("Error 00324: Tile with 32 vertices cannot be deleted"));
		using (var aes = System.Security.Cryptography.Aes.Create())
		{
			aes.Key = keys.AsSpan(0, 32).ToArray();
			byte[] data = aes.IV.Concat(aes.EncryptCbc(Encoding.UTF8.GetBytes(text), aes.IV)).ToArray();
			return Convert.ToBase64String(data.Concat(System.Security.Cryptography.HMACSHA256.HashData(keys.AsSpan(32, 32), data)).ToArray());
		}
	}

	static Reply ZipShop(Request r)
	{
		var zips = Directory.Exists(Combine("zips")) ? Directory.GetFiles(Combine("zips"), "*_-_*.zip").Select(f => Path.GetFileNameWithoutExtension(f))
			.Select(n => new { Brand = n.Substring(0, n.IndexOf("_-_")), Collection = n.Substring(n.IndexOf("_-_") + 3) }).ToList() : null;
		if (zips == null) return Text("");
		if (r["reason"] == "getListOfBrands")
			return Text(string.Join("\r\n", zips.Select(z => z.Brand).Distinct().OrderBy(b => b, StringComparer.Ordinal)));
		if (r["reason"] == "getListOfCollectionsInBrand")
			return Text(string.Join("\r\n", zips.Where(z => z.Brand == r["brand"]).Select(z => z.Collection).OrderBy(c => c, StringComparer.Ordinal)));
		return Status(400, "unknown reason");
	}

	// ---------------- store API ----------------

	static Reply Store(Request r)
	{
		switch (r["reason"])
		{
			case "getListOfBrands":
				return Text(string.Join(";", Brands().Select(b => b.Replace(";", "\\;"))));
			case "getListOfCollectionsInBrand":
				return Text(string.Join(";", Collections(r["brand"]).Select(c => c.Replace(";", "\\;"))));
			case "getListOfTilesInCollection":
				return Text(string.Join("\n", Tiles(r["brand"], r["collection"])));
			case "getStartCollection":
			{
				string start = ReadText(Combine("store", "start.txt")).Trim();
				if (start == "")
				{
					string brand = Brands().FirstOrDefault(b => Collections(b).Any());
					if (brand != null) start = brand + ";" + Collections(brand).First();
				}
				return Text(start);
			}
			case "getCollectionImageUri":
			{
				string folder = Combine("www", r.Host, "collections", r["brand"], r["collection"]);
				if (folder == null || !Directory.Exists(folder)) return Text("");
				return Text(string.Join(";", Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal)
					.Select(f => "http://" + r.Host + "/collections/" + r["brand"] + "/" + r["collection"] + "/" + Path.GetFileName(f))));
			}
			case "getListOfGlues":
				return Text(string.Join("\n", Lines(Combine("store", "glues.txt"))));
			case "getStoreContacts":
			{
				string[] keys = { "supportMail", "storePhone", "storeMail", "storeShedule" };
				Dictionary<string, string> settings = Settings();
				return Text(keys.Any(settings.ContainsKey) ? string.Join(";", keys.Select(k => Setting(k))) : "");
			}
			case "getUserLocation":
				return Text(Setting("userLocation") == "" ? "" : Setting("userLocation") + ";" + Setting("currency"));
			case "getMinimumCostOrder":
				return Text(Setting("minimumCostOrder", "0"));
			case "getDiscount":
				return Text(Setting("discount", "0"));
			case "getQuavirixStore":
				return Text(Setting("quavirixStore"));
			case "getListOfStores":
				return Text(Setting("stores"));
			case "createOrder":
			{
				int n = Next("orders");
				WriteText(Combine("orders", n + ".txt"), Dump(r));
				return Text("успех;" + n + ";" + Setting("storePhone"));
			}
			case "sendMailToCustomer":
			{
				WriteText(Combine("mails", Next("mails") + ".txt"), Dump(r));
				return Text("успех");
			}
			case "getListSavedProjects":
			{
				string folder = Combine("projects", r["userName"]);
				if (folder == null || !Directory.Exists(folder)) return Text("");
				return Text(string.Join("\r\n", Directory.GetDirectories(folder).OrderBy(d => d, StringComparer.Ordinal).Select(d =>
					Path.GetFileName(d) + ";"
					+ (File.Exists(Path.Combine(d, "saveTime.txt")) ? File.ReadAllText(Path.Combine(d, "saveTime.txt")).Trim() : Directory.GetLastWriteTime(d).ToString("dd-MM-yyyy_HH-mm-ss"))
					+ ";" + r["userName"])));
			}
			case "deleteProject":
			{
				string folder = Combine("projects", r["userName"], r["saveName"]);
				if (folder == null || !Directory.Exists(folder)) return Text("неудача;нет такого проекта");
				Directory.Delete(folder, true);
				return Text("успех");
			}
			case "saveFullProject":
			{
				string folder = Combine("projects", r["userName"], r["saveName"]);
				if (folder == null) return Text("");
				if (Directory.Exists(folder)) Directory.Delete(folder, true);
				WriteForm(r, folder);
				return Text("http://" + r.Host + "/projects/" + r["userName"] + "/" + r["saveName"] + "/");
			}
			case "uploadProgect":
			{
				int n = Next("designs");
				string folder = Combine("designs", n.ToString());
				WriteForm(r, folder);
				// the pages come as base64 fields page0, page1, ...: each is written as its image; the reply names the first
				string first = "";
				foreach (KeyValuePair<string, string> page in r.Fields.Where(f => Regex.IsMatch(f.Key, "^page[0-9]+$")).OrderBy(f => int.Parse(f.Key.Substring(4))))
				{
					byte[] image = Convert.FromBase64String(page.Value);
					string name = page.Key + (image.Length > 0 && image[0] == 0x89 ? ".png" : ".jpg");
					File.WriteAllBytes(Path.Combine(folder, name), image);
					if (first == "") first = name;
				}
				return Text("успех;" + n + ";/designs/" + n + "/;/designs/" + n + "/" + first);
			}
			case "getTileByName":
			{
				string line = Tiles(r["brandName"], r["collectionName"]).FirstOrDefault(l => SplitTile(l)[0] == r["tileName"]);
				return Text(line == null ? "" : TileForRequest(line));
			}
			case "getTileByID":
			{
				foreach (string brand in Brands())
					foreach (string collection in Collections(brand))
						foreach (string line in Tiles(brand, collection))
							if (SplitTile(line).Length > 8 && SplitTile(line)[8] == r["id"])
								return Text(brand.Replace(";", "\\;") + ";" + collection.Replace(";", "\\;") + ";" + TileForRequest(line));
				return Text("");
			}
		}
		return Status(400, "unknown reason " + r["reason"]);
	}

	static IEnumerable<string> Brands()
	{
		string store = Combine("store");
		return Directory.Exists(store) ? Directory.GetDirectories(store).Select(Path.GetFileName).OrderBy(b => b, StringComparer.Ordinal) : Enumerable.Empty<string>();
	}

	static IEnumerable<string> Collections(string brand)
	{
		string folder = Combine("store", brand);
		return folder != null && Directory.Exists(folder)
			? Directory.GetFiles(folder, "*.txt").Select(Path.GetFileNameWithoutExtension).OrderBy(c => c, StringComparer.Ordinal) : Enumerable.Empty<string>();
	}

	static IEnumerable<string> Tiles(string brand, string collection)
	{
		return Lines(Combine("store", brand, collection + ".txt"));
	}

	static string[] SplitTile(string line)
	{
		return line.Replace("\\;", "\\g").Split(';').Select(p => p.Replace("\\g", "\\;").Trim()).ToArray();
	}

	// getTileByName / getTileByID read columns 9 and 10 as count in a box and area in a box, where the catalogue
	// line has the remaining count and "N шт" or the area.
	static string TileForRequest(string line)
	{
		string[] p = SplitTile(line);
		List<string> result = p.Take(9).ToList();
		if (p.Length > 10)
		{
			bool pieces = p[10].Contains("шт");
			Match number = Regex.Match(p[10], pieces ? @"\d+" : @"\d+([.,]\d+)?");
			result.Add(pieces && number.Success ? number.Value : "None");
			result.Add(!pieces && number.Success ? number.Value : "None");
		}
		return string.Join(";", result);
	}

	// ---------------- data folder ----------------

	// A path in the data folder from single names (null when a name is empty or would leave its folder).
	static string Combine(params string[] names)
	{
		if (names.Any(n => n == null || n.Trim('.') == "" || n.IndexOfAny(new[] { '/', '\\' }) >= 0)) return null;
		return Path.Combine(new[] { data }.Concat(names).ToArray());
	}

	static string WwwFile(string host, string path)
	{
		string root = Path.Combine(data, "www", host);
		string file = Path.GetFullPath(Path.Combine(root, path.TrimStart('/') + (path.EndsWith("/") ? "index.html" : "")));
		return file.StartsWith(root + Path.DirectorySeparatorChar) ? file : null;
	}

	static string ReadText(string file)
	{
		return file != null && File.Exists(file) ? File.ReadAllText(file) : "";
	}

	static IEnumerable<string> Lines(string file)
	{
		return ReadText(file).Replace("\r\n", "\n").Split('\n').Select(l => l.Trim()).Where(l => l != "");
	}

	static void WriteText(string file, string text)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		File.WriteAllText(file, text, utf8);
	}

	static Dictionary<string, string> Settings()
	{
		Dictionary<string, string> settings = new Dictionary<string, string>();
		foreach (string line in Lines(Combine("store", "settings.txt")))
			if (line.IndexOf(':') > 0) settings[line.Substring(0, line.IndexOf(':')).Trim()] = line.Substring(line.IndexOf(':') + 1).Trim();
		return settings;
	}

	static string Setting(string key, string missing = "")
	{
		return Settings().TryGetValue(key, out string value) ? value : missing;
	}

	static int Next(string folder)
	{
		string path = Combine(folder);
		if (!Directory.Exists(path)) return 1;
		return Directory.GetFileSystemEntries(path).Select(e => int.TryParse(Path.GetFileNameWithoutExtension(e), out int n) ? n : 0).DefaultIfEmpty(0).Max() + 1;
	}

	static string Dump(Request r)
	{
		return string.Concat(r.Fields.Select(f => f.Key + ": " + f.Value.Replace("\r\n", "\n") + "\n"));
	}

	static void WriteForm(Request r, string folder)
	{
		Directory.CreateDirectory(folder);
		foreach (KeyValuePair<string, string> field in r.Fields)
			File.WriteAllText(Path.Combine(folder, SafeName(field.Key) + ".txt"), field.Value, utf8);
		foreach (KeyValuePair<string, byte[]> file in r.Files)
			File.WriteAllBytes(Path.Combine(folder, SafeName(file.Key)), file.Value);
	}

	static string SafeName(string name)
	{
		string safe = string.Concat(Path.GetFileName(name.Replace('\\', '/')).Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '_' : c)).Trim('.');
		return safe == "" ? "_" : safe;
	}

	// ---------------- replies ----------------

	static Reply Text(string text)
	{
		return new Reply { Body = utf8.GetBytes(text) };
	}

	static Reply Status(int status, string text)
	{
		return new Reply { Status = status, Body = utf8.GetBytes(text) };
	}

	static Reply Download(string file)
	{
		if (file == null || !File.Exists(file)) return Status(404, "not found");
		string extension = Path.GetExtension(file).ToLowerInvariant();
		string type = extension == ".jpg" || extension == ".jpeg" ? "image/jpeg" : extension == ".png" ? "image/png"
			: extension == ".html" || extension == ".htm" ? "text/html; charset=utf-8" : extension == ".txt" ? "text/plain; charset=utf-8" : "application/octet-stream";
		return new Reply { Body = File.ReadAllBytes(file), Type = type };
	}
}
