// Local replacement for the remote servers the code names (u.toolkit-apps.example, updates.example,
// cdn.example): serves over HTTP on 127.0.0.1 the files they would hold, kept in www/<host>/<path>.
// The WWW stand-in sends those hosts' requests here when WWW.redirectTo (or WWW_REDIRECT) is set.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

public sealed class RemoteServer : IDisposable
{
	readonly HttpListener _listener = new HttpListener();
	readonly string _root;
	public int Port { get; private set; }
	public string BaseUrl { get { return "http://127.0.0.1:" + Port; } }

	public RemoteServer(int port = 0, string root = null)
	{
		_root = root ?? Path.Combine(AppContext.BaseDirectory, "www");
		Port = port > 0 ? port : FreePort();
		_listener.Prefixes.Add(BaseUrl + "/");
		_listener.Start();
		Task.Run(Serve);
	}

	static int FreePort()
	{
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	async Task Serve()
	{
		while (_listener.IsListening)
		{
			HttpListenerContext ctx;
			try { ctx = await _listener.GetContextAsync(); }
			catch (Exception) { return; }
			string path = Path.GetFullPath(Path.Combine(_root, Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath).TrimStart('/')));
			if (path.StartsWith(Path.GetFullPath(_root)) && File.Exists(path))
			{
				byte[] body = File.ReadAllBytes(path);
				ctx.Response.ContentLength64 = body.Length;
				await ctx.Response.OutputStream.WriteAsync(body, 0, body.Length);
			}
			else ctx.Response.StatusCode = 404;
			ctx.Response.Close();
		}
	}

	public void Dispose() { _listener.Stop(); _listener.Close(); }

	static void Main(string[] args)
	{
		using (RemoteServer server = new RemoteServer(args.Length > 0 ? int.Parse(args[0]) : 8765))
		{
			Console.WriteLine("Serving " + server._root + " at " + server.BaseUrl + " (Ctrl+C to stop)");
			System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
		}
	}
}
