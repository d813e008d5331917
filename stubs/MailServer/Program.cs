// Stand-in for the mail server (SMTP) that the program's mail settings name (SettingsManager.customMailServer_*:
// "Адрес своего почтового сервера", "Порт своего почтового сервера" in settings.txt, with
// "Использовать стандартный почтовый сервер - выключено"). Social.SendDesignProjectToMail sends the design
// project to it with System.Net.Mail.SmtpClient. It speaks plain SMTP on 127.0.0.1 (EHLO/HELO, MAIL FROM,
// RCPT TO, DATA, RSET, NOOP, QUIT; no TLS, no AUTH) and delivers nothing: it writes each mail to a folder.
//
// Usage: dotnet run --project stubs/MailServer -- PORT FOLDER      (PORT 0 picks a free port; the first line
// printed is "Listening on smtp://127.0.0.1:PORT/"; then one line per mail received.)
//
// Folder, for the N-th mail received (N = 1, 2, ...):
//   mail_N.txt           the mail decoded: "MAIL FROM: a", "RCPT TO: b" (one a recipient), the headers From, To,
//                        Cc, Subject, Date (encoded words decoded), "Attachments: x, y", an empty line, the text body
//   mail_N_<name>        each attachment, decoded, under its file name
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

static class MailServer
{
	static readonly Encoding latin1 = Encoding.Latin1;
	static string folder;
	static int mailCount;

	static int Main(string[] args)
	{
		if (args.Length < 2)
		{
			Console.Error.WriteLine("Usage: MailServer PORT FOLDER");
			return 2;
		}
		folder = Path.GetFullPath(args[1]);
		Directory.CreateDirectory(folder);

		TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
		listener.Start();
		Console.WriteLine("Listening on smtp://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/");
		Console.Out.Flush();
		while (true)
		{
			TcpClient client = listener.AcceptTcpClient();
			Task.Run(() => Serve(client));
		}
	}

	static void Serve(TcpClient _client)
	{
		try
		{
			using (_client)
			using (NetworkStream stream = _client.GetStream())
			{
				Reply(stream, "220 127.0.0.1 MailServer stand-in ready");
				string from = null;
				List<string> recipients = new List<string>();
				string line;
				while ((line = ReadLine(stream)) != null)
				{
					string command = line.Length >= 4 ? line.Substring(0, 4).ToUpperInvariant() : line.ToUpperInvariant();
					if (command == "EHLO" || command == "HELO")
					{
						from = null;
						recipients.Clear();
						// This single 250 line advertises no ESMTP extensions, whereas a standard
						// server lists them after EHLO. A client such as SmtpClient with EnableSsl
						// set therefore finds no STARTTLS and cannot proceed.
						Reply(stream, "250 127.0.0.1 Hello");
					}
					else if (command == "MAIL")
					{
						// The address is taken with no syntax check, and MAIL is accepted before
						// any HELO/EHLO or in the middle of an open transaction, which it
						// restarts. A standard SMTP server answers a nested MAIL with 503.
						from = Address(line);
						recipients.Clear();
						Reply(stream, "250 OK");
					}
					else if (command == "RCPT")
					{
						if (from == null)
						{
							Reply(stream, "503 MAIL FROM first");
							continue;
						}
						// Every recipient is accepted, with no mailbox, relay or count check,
						// whereas a standard server may refuse recipients with a 5xx reply.
						recipients.Add(Address(line));
						Reply(stream, "250 OK");
					}
					else if (command == "DATA")
					{
						if (recipients.Count == 0)
						{
							Reply(stream, "503 RCPT TO first");
							continue;
						}
						Reply(stream, "354 End data with <CR><LF>.<CR><LF>");
						StringBuilder data = new StringBuilder();
						while ((line = ReadLine(stream)) != null && line != ".")
						{
							data.Append(line.StartsWith(".") ? line.Substring(1) : line).Append("\r\n");
						}
						if (line == null)
						{
							return;
						}
						int index = Interlocked.Increment(ref mailCount);
						Save(index, from, recipients, data.ToString());
						Reply(stream, "250 OK mail " + index);
						from = null;
						recipients = new List<string>();
					}
					else if (command == "RSET")
					{
						from = null;
						recipients.Clear();
						Reply(stream, "250 OK");
					}
					else if (command == "NOOP")
					{
						Reply(stream, "250 OK");
					}
					else if (command == "QUIT")
					{
						Reply(stream, "221 Bye");
						return;
					}
					else
					{
						// VRFY also lands here with 502, although SMTP lists it among the commands
						// every server must implement.
						Reply(stream, "502 Command not implemented");
					}
				}
			}
		}
		catch (Exception e)
		{
			Console.WriteLine("Connection error: " + e.Message);
		}
	}

	// SMTP lines are read as bytes (Latin-1), so 8-bit content passes unchanged.
	static string ReadLine(Stream _stream)
	{
		MemoryStream line = new MemoryStream();
		int b;
		while ((b = _stream.ReadByte()) != -1)
		{
			if (b == '\n')
			{
				byte[] bytes = line.ToArray();
				int length = bytes.Length > 0 && bytes[bytes.Length - 1] == '\r' ? bytes.Length - 1 : bytes.Length;
				return latin1.GetString(bytes, 0, length);
			}
			line.WriteByte((byte)b);
		}
		return line.Length > 0 ? latin1.GetString(line.ToArray()) : null;
	}

	static void Reply(Stream _stream, string _text)
	{
		byte[] bytes = Encoding.ASCII.GetBytes(_text + "\r\n");
		_stream.Write(bytes, 0, bytes.Length);
	}

	static string Address(string _line)
	{
		Match m = Regex.Match(_line, "<([^>]*)>");
		if (m.Success)
		{
			return m.Groups[1].Value;
		}
		int colon = _line.IndexOf(':');
		return colon >= 0 ? _line.Substring(colon + 1).Trim() : string.Empty;
	}

	static void Save(int _index, string _from, List<string> _recipients, string _data)
	{
		string prefix = "mail_" + _index;
		Dictionary<string, string> headers;
		string body;
		SplitEntity(_data, out headers, out body);

		StringBuilder text = new StringBuilder();
		List<string> attachments = new List<string>();
		CollectParts(headers, body, prefix, text, attachments);

		StringBuilder file = new StringBuilder();
		file.Append("MAIL FROM: ").Append(_from).Append("\r\n");
		foreach (string recipient in _recipients)
		{
			file.Append("RCPT TO: ").Append(recipient).Append("\r\n");
		}
		foreach (string name in new[] { "From", "To", "Cc", "Subject", "Date" })
		{
			if (headers.ContainsKey(name))
			{
				file.Append(name).Append(": ").Append(DecodeWords(headers[name])).Append("\r\n");
			}
		}
		file.Append("Attachments: ").Append(string.Join(", ", attachments)).Append("\r\n\r\n");
		file.Append(text);
		File.WriteAllText(Path.Combine(folder, prefix + ".txt"), file.ToString(), new UTF8Encoding(false));
		Console.WriteLine("Mail " + _index + " from " + _from + " to " + string.Join(", ", _recipients) + ", " + attachments.Count + " attachment(s)");
		Console.Out.Flush();
	}

	// Headers (unfolded, names as sent; the first of a name wins) and the body after the empty line.
	static void SplitEntity(string _entity, out Dictionary<string, string> _headers, out string _body)
	{
		_headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		int end = _entity.IndexOf("\r\n\r\n");
		string head = end >= 0 ? _entity.Substring(0, end) : _entity;
		_body = end >= 0 ? _entity.Substring(end + 4) : string.Empty;
		string name = null;
		foreach (string line in head.Split(new[] { "\r\n" }, StringSplitOptions.None))
		{
			if ((line.StartsWith(" ") || line.StartsWith("\t")) && name != null)
			{
				_headers[name] += " " + line.Trim();
				continue;
			}
			int colon = line.IndexOf(':');
			if (colon <= 0)
			{
				continue;
			}
			name = line.Substring(0, colon).Trim();
			if (_headers.ContainsKey(name))
			{
				name = null;
				continue;
			}
			_headers[name] = line.Substring(colon + 1).Trim();
		}
	}

	static void CollectParts(Dictionary<string, string> _headers, string _body, string _prefix, StringBuilder _text, List<string> _attachments)
	{
		string type = _headers.ContainsKey("Content-Type") ? _headers["Content-Type"] : "text/plain";
		string boundary = Parameter(type, "boundary");
		if (type.StartsWith("multipart/", StringComparison.OrdinalIgnoreCase) && boundary != null)
		{
			string[] pieces = _body.Split(new[] { "--" + boundary }, StringSplitOptions.None);
			for (int i = 1; i < pieces.Length; i++)
			{
				if (pieces[i].StartsWith("--"))
				{
					break;
				}
				string piece = pieces[i].StartsWith("\r\n") ? pieces[i].Substring(2) : pieces[i];
				if (piece.EndsWith("\r\n"))
				{
					piece = piece.Substring(0, piece.Length - 2);
				}
				Dictionary<string, string> headers;
				string body;
				SplitEntity(piece, out headers, out body);
				CollectParts(headers, body, _prefix, _text, _attachments);
			}
			return;
		}

		string encoding = _headers.ContainsKey("Content-Transfer-Encoding") ? _headers["Content-Transfer-Encoding"].Trim().ToLowerInvariant() : "7bit";
		byte[] bytes;
		if (encoding == "base64")
		{
			bytes = Convert.FromBase64String(Regex.Replace(_body, "[^A-Za-z0-9+/=]", string.Empty));
		}
		else if (encoding == "quoted-printable")
		{
			bytes = DecodeQuotedPrintable(_body, false);
		}
		else
		{
			bytes = latin1.GetBytes(_body);
		}

		string disposition = _headers.ContainsKey("Content-Disposition") ? _headers["Content-Disposition"] : string.Empty;
		string fileName = Parameter(disposition, "filename") ?? Parameter(type, "name");
		if (fileName == null && !disposition.StartsWith("attachment", StringComparison.OrdinalIgnoreCase) && type.StartsWith("text/", StringComparison.OrdinalIgnoreCase))
		{
			_text.Append(CharsetOf(type).GetString(bytes));
			return;
		}

		fileName = DecodeWords(fileName ?? "attachment_" + (_attachments.Count + 1));
		fileName = Path.GetFileName(fileName.Replace('\\', '/'));
		foreach (char c in Path.GetInvalidFileNameChars())
		{
			fileName = fileName.Replace(c, '_');
		}
		if (fileName == string.Empty || _attachments.Contains(fileName))
		{
			fileName = "attachment_" + (_attachments.Count + 1) + "_" + fileName;
		}
		File.WriteAllBytes(Path.Combine(folder, _prefix + "_" + fileName), bytes);
		_attachments.Add(fileName);
	}

	// A parameter of a header value: name=value or name="value".
	static string Parameter(string _value, string _name)
	{
		Match m = Regex.Match(_value, "(?:^|;)\\s*" + _name + "\\s*=\\s*(?:\"([^\"]*)\"|([^;\\s]*))", RegexOptions.IgnoreCase);
		if (!m.Success)
		{
			return null;
		}
		return m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value;
	}

	static Encoding CharsetOf(string _type)
	{
		string charset = Parameter(_type, "charset");
		try
		{
			return charset != null ? Encoding.GetEncoding(charset) : Encoding.ASCII;
		}
		catch (ArgumentException)
		{
			return Encoding.UTF8;
		}
	}

	// RFC 2047 encoded words (=?charset?B|Q?text?=); the space between two of them is dropped.
	static string DecodeWords(string _value)
	{
		string joined = Regex.Replace(_value, "\\?=\\s+=\\?", "?==?");
		return Regex.Replace(joined, "=\\?([^?]+)\\?([BbQq])\\?([^?]*)\\?=", m =>
		{
			Encoding charset;
			try
			{
				charset = Encoding.GetEncoding(m.Groups[1].Value);
			}
			catch (ArgumentException)
			{
				charset = Encoding.UTF8;
			}
			byte[] bytes = m.Groups[2].Value.ToUpperInvariant() == "B"
				? Convert.FromBase64String(m.Groups[3].Value)
				: DecodeQuotedPrintable(m.Groups[3].Value, true);
			return charset.GetString(bytes);
		});
	}

	static byte[] DecodeQuotedPrintable(string _text, bool _underscoreIsSpace)
	{
		MemoryStream result = new MemoryStream();
		for (int i = 0; i < _text.Length; i++)
		{
			char c = _text[i];
			if (c == '=' && i + 2 < _text.Length && _text[i + 1] == '\r' && _text[i + 2] == '\n')
			{
				i += 2;
			}
			else if (c == '=' && i + 2 < _text.Length && Uri.IsHexDigit(_text[i + 1]) && Uri.IsHexDigit(_text[i + 2]))
			{
				result.WriteByte(Convert.ToByte(_text.Substring(i + 1, 2), 16));
				i += 2;
			}
			else if (c == '_' && _underscoreIsSpace)
			{
				result.WriteByte((byte)' ');
			}
			else
			{
				result.WriteByte((byte)c);
			}
		}
		return result.ToArray();
	}
}
