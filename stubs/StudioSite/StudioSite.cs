// Stand-in for the studio web site: serves getNews.php and checkcoupon.php on 127.0.0.1 from news.txt and coupons.txt.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class StudioSite
{
	public string url;
	HttpListener listener = new HttpListener();
	HashSet<string> redeemed = new HashSet<string>();

	public static StudioSite start() {
		TcpListener t = new TcpListener(IPAddress.Loopback, 0);
		t.Start();
		int port = ((IPEndPoint)t.LocalEndpoint).Port;
		t.Stop();
		StudioSite s = new StudioSite();
		s.url = "http://127.0.0.1:" + port + "/";
		s.listener.Prefixes.Add(s.url);
		s.listener.Start();
		new Thread(s.serve) { IsBackground = true }.Start();
		return s;
	}

	public void stop() { listener.Close(); }

	void serve() {
		while (true) {
			HttpListenerContext c;
			try { c = listener.GetContext(); } catch (Exception) { return; }
			try {
				string a = answer(c.Request);
				if (a == null) c.Response.StatusCode = 404;
				byte[] b = Encoding.UTF8.GetBytes(a ?? "");
				c.Response.ContentType = "text/plain; charset=utf-8";
				c.Response.OutputStream.Write(b, 0, b.Length);
				c.Response.Close();
			} catch (Exception) { }
		}
	}

	string answer(HttpListenerRequest r) {
		if (r.Url.AbsolutePath == "/getNews.php") {
			string[] l = lines("news.txt");
			return l[0] + "|" + l[1] + "xxx";
		}
		if (r.Url.AbsolutePath != "/checkcoupon.php") return null;
		string code = (r.QueryString["ccode"] ?? "").Trim();
		foreach (string l in lines("coupons.txt")) {
			string[] p = l.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (p.Length == 2 && code != "" && p[0] == code) return (redeemed.Add(code) ? "1" : "0") + p[1] + "xxx";
		}
		return "2-xxx";
	}

	static string[] lines(string file) {
		return File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "stubs", "StudioSite", file));
	}
}
