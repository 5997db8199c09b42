// Stand-in for the game's server, which is not rebuilt: it listens on 127.0.0.1 and answers each
// HTTP GET with the file that its folder holds for the request, or 404. The Player reaches it as
// its proxy (http_proxy), so the addresses in the game's code stay as they are.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

public static class Server
{
	public static void Main(string[] args)
	{
		int port = Start(args[0], args.Length > 1 ? int.Parse(args[1]) : 8080);
		Console.WriteLine("serving " + args[0] + " on 127.0.0.1:" + port);
		Thread.Sleep(Timeout.Infinite);
	}

	/// <summary>
	/// Serves the folder on the port (0: any free one) and returns the port.
	/// </summary>
	public static int Start(string folder, int port)
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Task.Run(() =>
		{
			while (true)
			{
				TcpClient client = listener.AcceptTcpClient();
				Task.Run(() => answer(client, folder));
			}
		});
		return ((IPEndPoint)listener.LocalEndpoint).Port;
	}

	/// <summary>
	/// The request's path and query, host left out, with each character other than a letter, a digit,
	/// '.', '-' or '_' turned into '_', and '_' trimmed from the ends:
	/// "/services?method=getAds" is the file "services_method_getAds".
	/// </summary>
	public static string FileName(string target)
	{
		string pathAndQuery = new Uri(new Uri("http://localhost"), target).PathAndQuery;
		return Regex.Replace(pathAndQuery, "[^A-Za-z0-9._-]", "_").Trim('_');
	}

	static void answer(TcpClient client, string folder)
	{
		using (client)
		using (NetworkStream stream = client.GetStream())
		{
			StreamReader reader = new StreamReader(stream);
			string target = reader.ReadLine().Split(' ')[1];
			while (reader.ReadLine() is string header && header != "")
			{
			}
			string file = Path.Combine(folder, FileName(target));
			bool found = File.Exists(file);
			byte[] body = found ? File.ReadAllBytes(file) : new byte[0];
			Console.WriteLine("GET " + target + " -> " + FileName(target) + (found ? "" : " (none: 404)"));
			string status = found ? "200 OK" : "404 Not Found";
			stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n"));
			stream.Write(body);
		}
	}
}
