// Stand-in for the Unity engine's web requests (WWW, WWWForm, UnityEngine.Networking): real HTTP through HttpClient; file:// URLs read the disk.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	static class Http
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		internal sealed class Answer { public byte[] bytes = new byte[0]; public string error; public long code; public bool network; }

		// Sends GET (body null) or POST; never throws: a failure is in the answer.
		internal static async Task<Answer> Send(string url, HttpContent body)
		{
			var a = new Answer();
			try
			{
				if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
				{
					var path = url.Substring(5).TrimStart('/');
					path = Path.IsPathRooted(path) || path.Length > 1 && path[1] == ':' ? path : "/" + path;
					a.bytes = await File.ReadAllBytesAsync(path);
					return a;
				}
				using (var r = body == null ? await client.GetAsync(url) : await client.PostAsync(url, body))
				{
					a.code = (long)r.StatusCode;
					a.bytes = await r.Content.ReadAsByteArrayAsync();
					if (!r.IsSuccessStatusCode) a.error = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
			}
			catch (Exception e) { a.error = e.InnerException?.Message ?? e.Message; a.network = true; }
			return a;
		}
	}

	public class WWWForm
	{
		internal readonly MultipartFormDataContent content = new MultipartFormDataContent();
		public void AddBinaryData(string field, byte[] data, string fileName, string mimeType)
		{
			var part = new ByteArrayContent(data);
			part.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(mimeType);
			content.Add(part, field, fileName);
		}
	}

	public class WWW : CustomYieldInstruction
	{
		Task<Http.Answer> started;
		readonly string file;
		// A file is read from the first look at the request on: the engine reads it in the background, after the caller went on.
		public WWW(string url) { if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase)) file = url; else started = Http.Send(url, null); }
		public WWW(string url, WWWForm form) { started = Http.Send(url, form.content); }
		Task<Http.Answer> task { get { return started ?? (started = Http.Send(file, null)); } }
		public bool isDone { get { return task.IsCompleted; } }
		/// <summary>
		/// Progress here is 0 until the request ends and then 1; Unity's WWW reports the fraction
		/// downloaded so far.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		public override bool keepWaiting { get { return !isDone; } }
		public string error { get { return isDone ? task.Result.error : null; } }
		public byte[] bytes { get { return isDone ? task.Result.bytes : new byte[0]; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		public void LoadImageIntoTexture(Texture2D tex) { tex.LoadImage(bytes); }
	}
}

namespace UnityEngine.Networking
{
	public class UnityWebRequest : IDisposable
	{
		Task<Http.Answer> task;
		internal readonly string url;
		internal UnityWebRequest(string url) { this.url = url; }
		public UnityWebRequestAsyncOperation SendWebRequest() { task = Http.Send(url, null); return new UnityWebRequestAsyncOperation(this); }
		internal bool isDone { get { return task != null && task.IsCompleted; } }
		internal Http.Answer answer { get { return isDone ? task.Result : null; } }
		public bool isNetworkError { get { return isDone && answer.network; } }
		public bool isHttpError { get { return isDone && answer.code >= 400; } }
		public string error { get { return answer?.error; } }
		/// <summary>
		/// Dispose does nothing in this stub; Unity's UnityWebRequest frees the request's native
		/// resources.
		/// </summary>
		public void Dispose() { }
	}
	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
		readonly UnityWebRequest request;
		internal UnityWebRequestAsyncOperation(UnityWebRequest r) { request = r; }
		public override bool isDone { get { return request.isDone; } }
		/// <summary>
		/// As with WWW, progress stays 0 until the request completes, where Unity reports partial
		/// progress.
		/// </summary>
		public override float progress { get { return isDone ? 1f : 0f; } }
	}
	public static class UnityWebRequestAssetBundle
	{
		public static UnityWebRequest GetAssetBundle(string uri) { return new UnityWebRequest(uri); }
	}
	public static class DownloadHandlerAssetBundle
	{
		public static AssetBundle GetContent(UnityWebRequest www) { return www.answer == null || www.error != null ? null : AssetBundle.FromBytes(www.answer.bytes, www.url); }
	}
}
