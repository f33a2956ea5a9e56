// Stand-in for the studio's servers: the house-ad feed, its images and the push API, on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class StudioServer
{
	readonly TcpListener listener;
	public int Port;
	// Push tokens recorded by token/add, in arrival order.
	public List<string> Tokens = new();
	// The house-ad feed's XML when a test sets one, else adverts.xml.
	public string Feed;

	public static void Main(string[] args)
	{
		StudioServer s = Start(args.Length > 0 ? int.Parse(args[0]) : 8765);
		Console.WriteLine($"Studio server on http://127.0.0.1:{s.Port}/ (set HTTP_PROXY to this)");
		Thread.Sleep(Timeout.Infinite);
	}

	StudioServer(int port) => listener = new(IPAddress.Loopback, port);

	public static StudioServer Start(int port = 0)
	{
		var s = new StudioServer(port);
		s.listener.Start();
		s.Port = ((IPEndPoint)s.listener.LocalEndpoint).Port;
		new Thread(s.Accept) { IsBackground = true }.Start();
		return s;
	}

	public void Stop() => listener.Stop();

	void Accept()
	{
		while (true)
		{
			TcpClient c;
			try { c = listener.AcceptTcpClient(); }
			catch (Exception) { return; }
			ThreadPool.QueueUserWorkItem(_ => Serve(c));
		}
	}

	// One request per connection. Proxy requests name absolute URLs ("GET http://host/path HTTP/1.1").
	void Serve(TcpClient c)
	{
		using (c)
		try
		{
			NetworkStream s = c.GetStream();
			var r = new StreamReader(s, Encoding.Latin1);
			string[] start = r.ReadLine().Split(' ');
			int length = 0;
			for (string h; !string.IsNullOrEmpty(h = r.ReadLine());)
				if (h.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)) length = int.Parse(h[15..]);
			var body = new char[length];
			r.ReadBlock(body, 0, length);
			string path = start[1].StartsWith('/') ? start[1] : new Uri(start[1]).AbsolutePath;
			path = path.Split('?')[0];
			string type = "text/plain";
			byte[] answer = null;
			if (path.StartsWith("/a/ad/")) (type, answer) = ("text/xml", Feed != null ? Encoding.UTF8.GetBytes(Feed) : File("adverts.xml"));
			else if (path.StartsWith("/a/img/")) (type, answer) = ("image/png", File("blank.png"));
			else if (start[0] == "POST" && path == "/api")
			{
				var form = new Dictionary<string, string>();
				foreach (string pair in new string(body).Split('&'))
				{
					string[] kv = pair.Split('=', 2);
					form[Decode(kv[0])] = kv.Length > 1 ? Decode(kv[1]) : "";
				}
				if (form.GetValueOrDefault("_f") == "token/add" && form.TryGetValue("t", out string token))
				{
					lock (Tokens) Tokens.Add(token);
					(type, answer) = ("application/json", Encoding.ASCII.GetBytes("{\"result\":\"success\"}"));
				}
			}
			string status = answer == null ? "404 Not Found" : "200 OK";
			answer ??= Encoding.ASCII.GetBytes(status);
			s.Write(Encoding.ASCII.GetBytes($"HTTP/1.1 {status}\r\nContent-Type: {type}\r\nContent-Length: {answer.Length}\r\nConnection: close\r\n\r\n"));
			s.Write(answer);
		}
		catch (Exception) { }
	}

	static byte[] File(string name) => System.IO.File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, name));

	static string Decode(string s) => Uri.UnescapeDataString(s.Replace('+', ' '));
}
