// Stand-in for the step-log server (POST /game/addInitLog): records each posted step in memory and in a file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace Servers
{
	public static class StepLogRoute
	{
		internal const string Path = "/game/addInitLog";
		public static readonly List<Dictionary<string, string>> posts = new List<Dictionary<string, string>>();

		internal static void Handle(HttpListenerContext context)
		{
			if (context.Request.HttpMethod != "POST")
			{
				StandInServers.Reply(context, 405, "text/plain", "POST only");
				return;
			}
			string body;
			using (StreamReader reader = new StreamReader(context.Request.InputStream, context.Request.ContentEncoding))
			{
				body = reader.ReadToEnd();
			}
			if (context.Request.ContentEncoding.GetByteCount(body) < context.Request.ContentLength64)
			{
				// Cut off by the host stopping the server under it: no post.
				return;
			}
			Dictionary<string, string> fields = new Dictionary<string, string>();
			List<string> pairs = new List<string>();
			foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				int i = pair.IndexOf('=');
				string key = Uri.UnescapeDataString((i < 0 ? pair : pair.Substring(0, i)).Replace('+', ' '));
				string value = i < 0 ? "" : Uri.UnescapeDataString(pair.Substring(i + 1).Replace('+', ' '));
				fields[key] = value;
				pairs.Add(key + "=" + value);
			}
			string file = Environment.GetEnvironmentVariable("UNITY_STEPLOG_FILE");
			lock (posts)
			{
				posts.Add(fields);
				File.AppendAllText(string.IsNullOrEmpty(file) ? "steplog.txt" : file, string.Join(" ", pairs) + Environment.NewLine);
			}
			StandInServers.Reply(context, 200, "application/json", "{\"code\":0,\"msg\":\"ok\"}");
		}
	}
}
