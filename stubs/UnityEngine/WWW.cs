// Stand-in for UnityEngine's WWW and WWWForm: real HTTP through HttpClient. UNITY_WWW_HOST (host:port), when set,
// points every host the code names at this machine.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString());
		}
	}

	public sealed class WWW : YieldInstruction
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task<HttpResponseMessage> request;
		byte[] body;
		string failure;

		public WWW(string url) : this(url, null)
		{
		}

		public WWW(string url, WWWForm form)
		{
			Uri uri = Redirect(url);
			request = form == null ? client.GetAsync(uri) : client.PostAsync(uri, new FormUrlEncodedContent(form.fields));
		}

		/// <summary>
		/// The version is ignored and nothing is cached, so every call starts a fresh download,
		/// unlike Unity's versioned cache.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			return new WWW(url);
		}

		static Uri Redirect(string url)
		{
			UriBuilder uri = new UriBuilder(url);
			string host = Environment.GetEnvironmentVariable("UNITY_WWW_HOST");
			if (!string.IsNullOrEmpty(host))
			{
				string[] parts = host.Split(':');
				uri.Host = parts[0];
				uri.Port = parts.Length > 1 ? int.Parse(parts[1]) : 80;
			}
			return uri.Uri;
		}

		public bool isDone
		{
			get
			{
				if (!request.IsCompleted)
				{
					return false;
				}
				if (body == null && failure == null)
				{
					if (request.IsFaulted || request.IsCanceled)
					{
						failure = request.Exception?.GetBaseException().Message ?? "canceled";
					}
					else if (!request.Result.IsSuccessStatusCode)
					{
						failure = (int)request.Result.StatusCode + " " + request.Result.ReasonPhrase;
					}
					else
					{
						body = request.Result.Content.ReadAsByteArrayAsync().Result;
					}
				}
				return true;
			}
		}

		internal override bool keepWaiting
		{
			get { return !isDone; }
		}

		/// <summary>
		/// Jumps from 0 to 1 on completion, whereas Unity reports the download's fraction as it
		/// proceeds.
		/// </summary>
		public float progress
		{
			get { return isDone ? 1f : 0f; }
		}

		public string error
		{
			get { return isDone ? failure : null; }
		}

		public string text
		{
			get { return isDone && body != null ? System.Text.Encoding.UTF8.GetString(body) : ""; }
		}

		// Releases the response; the body read so far stays.
		public void Dispose()
		{
			if (request.IsCompletedSuccessfully)
			{
				request.Result.Dispose();
			}
		}
	}
}
