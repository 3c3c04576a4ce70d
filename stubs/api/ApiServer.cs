// Stand-in for the game's server, which can't be had: a small HTTP server on 127.0.0.1 that answers
// each request, sent straight or through it as a proxy, with the JSON document of the URL's file
// name from its folder.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

public sealed class ApiServer : IDisposable
{
	private readonly TcpListener listener = new TcpListener (IPAddress.Loopback, 0);
	private readonly string folder;

	public ApiServer (string folder)
	{
		this.folder = folder;
		listener.Start ();
		Task.Run (Serve);
	}

	public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

	private async Task Serve ()
	{
		while (true) {
			TcpClient client;
			try {
				client = await listener.AcceptTcpClientAsync ();
			} catch (Exception) {
				return;
			}
			_ = Task.Run (() => Answer (client));
		}
	}

	private void Answer (TcpClient client)
	{
		using (client) {
			var stream = client.GetStream ();
			var reader = new StreamReader (stream);
			var request = (reader.ReadLine () ?? "").Split (' ');
			while (!string.IsNullOrEmpty (reader.ReadLine ())) {
			}
			var url = request.Length > 1 ? request[1].Split ('?')[0] : "";
			var file = Path.Combine (folder, url.Substring (url.LastIndexOf ('/') + 1));
			bool found = url.EndsWith (".json") && File.Exists (file);
			var body = found ? File.ReadAllBytes (file) : Encoding.UTF8.GetBytes ("Not Found");
			Engine.Print ("[api] GET " + url + (found ? " 200" : " 404"));
			var head = Encoding.ASCII.GetBytes ((found ? "HTTP/1.1 200 OK" : "HTTP/1.1 404 Not Found")
				+ "\r\nContent-Type: application/json; charset=utf-8\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
			stream.Write (head, 0, head.Length);
			stream.Write (body, 0, body.Length);
		}
	}

	public void Dispose () { listener.Stop (); }
}
