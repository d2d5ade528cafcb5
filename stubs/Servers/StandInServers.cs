// Stand-in for the game's remote servers (licence-config, step log, update download): one HttpListener on 127.0.0.1.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Servers
{
	public static class StandInServers
	{
		static readonly object gate = new object();
		static HttpListener listener;

		public static string Start(int port = 0)
		{
			lock (gate)
			{
				StopLocked();
				for (int attempt = 0; ; attempt++)
				{
					int chosen = port != 0 ? port : FreePort();
					HttpListener candidate = new HttpListener();
					candidate.Prefixes.Add("http://127.0.0.1:" + chosen + "/");
					try
					{
						candidate.Start();
					}
					catch (HttpListenerException)
					{
						candidate.Close();
						if (port != 0 || attempt >= 5)
						{
							throw;
						}
						continue;
					}
					listener = candidate;
					Thread thread = new Thread(() => Serve(candidate));
					thread.IsBackground = true;
					thread.Name = "StandInServers";
					thread.Start();
					string host = "127.0.0.1:" + chosen;
					Environment.SetEnvironmentVariable("UNITY_WWW_HOST", host);
					return host;
				}
			}
		}

		public static void Stop()
		{
			lock (gate)
			{
				StopLocked();
			}
		}

		static void StopLocked()
		{
			if (listener != null)
			{
				listener.Close();
				listener = null;
			}
		}

		static int FreePort()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}

		static void Serve(HttpListener own)
		{
			while (true)
			{
				HttpListenerContext context;
				try
				{
					context = own.GetContext();
				}
				catch (Exception)
				{
					return;
				}
				ThreadPool.QueueUserWorkItem(_ => Handle(context));
			}
		}

		static void Handle(HttpListenerContext context)
		{
			try
			{
				HttpListenerRequest request = context.Request;
				string path = request.Url.AbsolutePath;
				if (path == LicenceConfigRoute.Path)
				{
					LicenceConfigRoute.Handle(context);
				}
				else if (path == StepLogRoute.Path)
				{
					StepLogRoute.Handle(context);
				}
				else if (request.HttpMethod == "GET")
				{
					UpdateDownloadRoute.Handle(context);
				}
				else
				{
					Reply(context, 404, "text/plain", "not found");
				}
			}
			catch (Exception)
			{
				context.Response.Abort();
			}
		}

		internal static void Reply(HttpListenerContext context, int status, string contentType, string text)
		{
			Reply(context, status, contentType, System.Text.Encoding.UTF8.GetBytes(text));
		}

		internal static void Reply(HttpListenerContext context, int status, string contentType, byte[] body)
		{
			HttpListenerResponse response = context.Response;
			response.StatusCode = status;
			response.ContentType = contentType;
			response.ContentLength64 = body.Length;
			response.OutputStream.Write(body, 0, body.Length);
			response.Close();
		}
	}
}
