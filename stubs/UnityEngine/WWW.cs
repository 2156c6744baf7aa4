// Stand-in for the Unity engine: WWW reads file paths and file:// URLs, fetches http(s) with
// HttpClient, and reports an error for an empty or unreachable URL.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task<byte[]> task;
		string failure;

		public WWW(string url)
		{
			if (string.IsNullOrEmpty(url))
			{
				failure = "Empty URL";
				return;
			}
			if (url.StartsWith("http://") || url.StartsWith("https://"))
				task = client.GetByteArrayAsync(url);
			else
				task = Task.Run(() => File.ReadAllBytes(url.StartsWith("file://") ? new Uri(url).LocalPath : url));
		}

		public bool isDone { get { return task == null || task.IsCompleted; } }
		public float progress { get { return isDone ? 1 : 0; } }
		public string error
		{
			get
			{
				if (failure != null) return failure;
				if (task != null && task.IsFaulted) return task.Exception.GetBaseException().Message;
				return null;
			}
		}
		public byte[] bytes { get { return isDone && error == null ? task.Result : new byte[0]; } }
		public AssetBundle assetBundle { get { return isDone && error == null ? new AssetBundle() : null; } }
		public void Dispose() { }
	}
}
