// Stand-in for the house-ad server behind houseadnew's URLs: a small HTTP server on loopback that
// is also set as the HTTP proxy, so the game's own URLs reach it unchanged. It answers the banner
// request with "1-vg-<click url>-vg-<image url>", serves a 1x1 PNG as the image, and answers the
// click's "&givelink=1" request with the page link.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public static class adServer {
	static byte[] image = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");
	public static string link = "https://ads.example/page";

	// Listens on a free loopback port and returns it.
	public static int Start () {
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		new Thread(() => { while (true) answer(listener.AcceptTcpClient()); }) { IsBackground = true }.Start();
		return ((IPEndPoint)listener.LocalEndpoint).Port;
	}

	static void answer (TcpClient client) {
		using (client) {
			NetworkStream stream = client.GetStream();
			var reader = new StreamReader(stream);
			var url = new Uri(reader.ReadLine().Split(' ')[1]);
			while (reader.ReadLine() != "") { }
			string site = url.GetLeftPart(UriPartial.Authority);
			byte[] body = url.Query.Contains("givelink=1") ? Encoding.UTF8.GetBytes(link)
				: url.AbsolutePath.EndsWith(".png") ? image
				: Encoding.UTF8.GetBytes("1-vg-" + site + "/click.php?id=1-vg-" + site + "/banner.png");
			byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
			stream.Write(head, 0, head.Length);
			stream.Write(body, 0, body.Length);
		}
	}
}
