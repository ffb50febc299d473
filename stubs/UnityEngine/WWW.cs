// Stand-in for the Unity engine's WWW: a web request (GET, or POST with a body) or a file://
// read, running in the background; a coroutine that yields it resumes when it is done.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		private static readonly HttpClient client = new HttpClient();
		private readonly Task<string> request;

		public WWW(string url) : this(url, null, null)
		{
		}

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			request = Task.Run(delegate { return Fetch(url, postData, headers); });
		}

		public string url { get; private set; }

		public bool isDone
		{
			get { return request.IsCompleted; }
		}

		public string text
		{
			get { return request.Status == TaskStatus.RanToCompletion ? request.Result : string.Empty; }
		}

		public string error
		{
			get
			{
				if (!request.IsFaulted) return null;
				return request.Exception.GetBaseException().Message;
			}
		}

		private static string Fetch(string url, byte[] postData, Dictionary<string, string> headers)
		{
			if (url.StartsWith("file://"))
			{
				return File.ReadAllText(new Uri(url).LocalPath);
			}
			HttpRequestMessage message = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
			if (postData != null)
			{
				message.Content = new ByteArrayContent(postData);
				// Headers go out only with a body and only as content headers, while Unity's WWW
				// also sends them with a GET.
				if (headers != null)
				{
					foreach (KeyValuePair<string, string> header in headers) message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
				}
			}
			HttpResponseMessage response = client.Send(message);
			string body = new StreamReader(response.Content.ReadAsStream(), Encoding.UTF8).ReadToEnd();
			response.EnsureSuccessStatusCode();
			return body;
		}
	}
}
