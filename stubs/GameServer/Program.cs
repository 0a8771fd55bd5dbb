// Server stand-in: the game's web server and download server in one program, for this machine only.
//   mono GameServer.exe PORT     listens on 127.0.0.1:PORT
// The game reaches it as its HTTP proxy (http_proxy=http://127.0.0.1:PORT), so the hosts that the
// game names are never called: a request is routed by its path alone. Web paths are answered by
// Handlers from the accounts' state; any other path is a file under files/ (the download server).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using UnityEngine;

namespace GameServer
{
	public class Request
	{
		public string Path;
		public Dictionary<string, string> Form = new Dictionary<string, string>();
		public string[] Keys;

		/// <summary>A form field, decrypted with the keys of its Aidx when it was encrypted.</summary>
		public string Get(string name)
		{
			string value;
			if (!Form.TryGetValue(name, out value)) return null;
			if (Keys == null || value.Length == 0) return value;
			try
			{
				using (RijndaelManaged aes = new RijndaelManaged { KeySize = 256, BlockSize = 256, Padding = PaddingMode.PKCS7 })
				using (ICryptoTransform dec = aes.CreateDecryptor(Convert.FromBase64String(Keys[0]), Convert.FromBase64String(Keys[1])))
				{
					byte[] data = Convert.FromBase64String(value);
					return Encoding.UTF8.GetString(dec.TransformFinalBlock(data, 0, data.Length));
				}
			}
			catch (FormatException) { return value; }
			catch (CryptographicException) { return value; }
		}

		public int GetInt(string name)
		{
			int n;
			return int.TryParse(Get(name), out n) ? n : 0;
		}
	}

	public static class Program
	{
		static string s_root;
		static bool s_log;

		/// <summary>The state of the server started last.</summary>
		public static GameState State;

		public static int Main(string[] args)
		{
			if (args.Length < 1) { Console.Error.WriteLine("usage: GameServer.exe PORT"); return 2; }
			s_log = true;
			Start(int.Parse(args[0]));
			Console.WriteLine("GameServer listening on 127.0.0.1:" + args[0]);
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}

		/// <summary>Starts a server with fresh state on 127.0.0.1:port (0 picks a free port); Stop() ends it.</summary>
		public static TcpListener Start(int port)
		{
			s_root = FindUp(AppDomain.CurrentDomain.BaseDirectory, Path.Combine("stubs", "GameServer"));
			State = new GameState(Path.Combine(s_root, "seed.xml"), AccountsFile.DefaultPath());
			Handlers handlers = new Handlers(State);
			TcpListener listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			new Thread(() =>
			{
				try
				{
					while (true)
					{
						TcpClient client = listener.AcceptTcpClient();
						new Thread(() => Serve(client, handlers)) { IsBackground = true }.Start();
					}
				}
				catch (SocketException) { }
				catch (ObjectDisposedException) { }
			}) { IsBackground = true }.Start();
			return listener;
		}

		static string FindUp(string from, string relative)
		{
			for (DirectoryInfo d = new DirectoryInfo(from); d != null; d = d.Parent)
				if (Directory.Exists(Path.Combine(d.FullName, relative))) return Path.Combine(d.FullName, relative);
			return relative;
		}

		static string ReadLine(Stream s)
		{
			StringBuilder sb = new StringBuilder();
			int b;
			while ((b = s.ReadByte()) >= 0 && b != '\n') if (b != '\r') sb.Append((char)b);
			return sb.ToString();
		}

		static void Serve(TcpClient client, Handlers handlers)
		{
			using (client)
			using (NetworkStream stream = client.GetStream())
			{
				string[] first = ReadLine(stream).Split(' ');
				if (first.Length < 2) return;
				int length = 0;
				string line;
				while ((line = ReadLine(stream)).Length > 0)
					if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)) length = int.Parse(line.Substring(15).Trim());
				byte[] body = new byte[length];
				for (int read = 0; read < length;) read += stream.Read(body, read, length - read);

				string target = first[1];
				if (target.StartsWith("http://")) target = target.Substring(target.IndexOf('/', 7));
				Request request = new Request { Path = Uri.UnescapeDataString(target.TrimStart('/').Split('?')[0]) };
				foreach (string pair in Encoding.ASCII.GetString(body).Split('&'))
				{
					int eq = pair.IndexOf('=');
					if (eq > 0) request.Form[Uri.UnescapeDataString(pair.Substring(0, eq))] = Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
				}

				int status = 200;
				byte[] reply;
				lock (handlers)
				{
					reply = handlers.Handle(request);
					if (reply == null) reply = File(request.Path, out status);
				}
				if (s_log) Console.WriteLine(first[0] + " /" + request.Path + " -> " + status);
				string head = "HTTP/1.1 " + status + (status == 200 ? " OK" : " Not Found") + "\r\nContent-Length: " + reply.Length + "\r\nConnection: close\r\n\r\n";
				byte[] h = Encoding.ASCII.GetBytes(head);
				stream.Write(h, 0, h.Length);
				stream.Write(reply, 0, reply.Length);
			}
		}

		// The download server: files/<path>; the versioned folders (<version>/<platform>/) share one copy.
		static byte[] File(string path, out int status)
		{
			status = 200;
			string file = Path.Combine(s_root, "files", path.Replace('/', Path.DirectorySeparatorChar));
			if (!System.IO.File.Exists(file)) file = Path.Combine(s_root, "files", "bundles", Path.GetFileName(path));
			if (System.IO.File.Exists(file)) return System.IO.File.ReadAllBytes(file);
			// Pictures have no content here: any image name is a blank image.
			if (path.EndsWith(".png") || path.EndsWith(".jpg")) return new byte[0];
			status = 404;
			return new byte[0];
		}
	}
}
