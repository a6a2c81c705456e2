// Stand-in for Firebase Storage for Unity (Firebase.Storage): serves the files under <ServerContentPath>/storage/<bucket>/.
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Firebase.Storage
{
	public sealed class FirebaseStorage
	{
		public static FirebaseStorage DefaultInstance { get; } = new FirebaseStorage();

		FirebaseStorage()
		{
		}

		public StorageReference GetReferenceFromUrl(string fullUrl)
		{
			const string scheme = "gs://";
			if (fullUrl == null || !fullUrl.StartsWith(scheme, StringComparison.OrdinalIgnoreCase))
			{
				throw new ArgumentException("The storage url must start with gs://: " + fullUrl, nameof(fullUrl));
			}
			string rest = fullUrl.Substring(scheme.Length);
			int slash = rest.IndexOf('/');
			string bucket = slash < 0 ? rest : rest.Substring(0, slash);
			if (bucket.Length == 0)
			{
				throw new ArgumentException("The storage url names no bucket: " + fullUrl, nameof(fullUrl));
			}
			return new StorageReference(bucket, slash < 0 ? string.Empty : rest.Substring(slash + 1));
		}
	}

	public sealed class StorageReference
	{
		const int ChunkSize = 1 << 20;
		readonly string m_Bucket;
		readonly string m_Path;

		internal StorageReference(string bucket, string path)
		{
			m_Bucket = bucket;
			string[] parts = (path ?? string.Empty).Replace('\\', '/').Split('/', StringSplitOptions.RemoveEmptyEntries);
			m_Path = string.Join("/", Array.FindAll(parts, p => p != "." && p != ".."));
		}

		public StorageReference Child(string pathString)
		{
			return new StorageReference(m_Bucket, m_Path + "/" + pathString);
		}

		string LocalFile
		{
			get
			{
				string root = Path.Combine(UnityEngine.Engine.ServerContentPath ?? string.Empty, "storage", m_Bucket);
				return Path.GetFullPath(Path.Combine(root, m_Path.Replace('/', Path.DirectorySeparatorChar)));
			}
		}

		bool Exists
		{
			get { return m_Path.Length > 0 && File.Exists(LocalFile); }
		}

		StorageException NotFound()
		{
			return new StorageException(StorageException.ErrorObjectNotFound, 404, "Object does not exist at location: gs://" + m_Bucket + "/" + m_Path);
		}

		/// <summary>
		/// Gives a file URI of the local copy, unlike the SDK, which gives an HTTPS download URL
		/// for the object.
		/// </summary>
		public Task<Uri> GetDownloadUrlAsync()
		{
			if (!Exists)
			{
				return Task.FromException<Uri>(NotFound());
			}
			return Task.FromResult(new Uri(LocalFile));
		}

		/// <summary>
		/// The local file is copied one megabyte per engine update, reporting progress after each
		/// step, where the SDK downloads the object from the bucket over the network.
		/// </summary>
		public Task GetFileAsync(string destinationFilePath, IProgress<DownloadState> progressHandler = null, CancellationToken cancelToken = default)
		{
			if (!Exists)
			{
				return Task.FromException(NotFound());
			}
			if (destinationFilePath != null && destinationFilePath.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			{
				destinationFilePath = new Uri(destinationFilePath).LocalPath;
			}
			byte[] data = File.ReadAllBytes(LocalFile);
			var tcs = new TaskCompletionSource<bool>();
			long sent = 0;
			Action step = null;
			step = () =>
			{
				if (cancelToken.IsCancellationRequested)
				{
					tcs.TrySetException(new StorageException(StorageException.ErrorCanceled, 0, "The download was cancelled."));
					return;
				}
				sent = Math.Min(data.Length, sent + ChunkSize);
				if (sent >= data.Length)
				{
					try
					{
						File.WriteAllBytes(destinationFilePath, data);
					}
					catch (Exception e)
					{
						tcs.TrySetException(new StorageException(StorageException.ErrorUnknown, 0, e.Message));
						return;
					}
				}
				progressHandler?.Report(new DownloadState(sent, data.Length));
				if (sent < data.Length)
				{
					UnityEngine.Engine.Post(step);
				}
				else
				{
					tcs.TrySetResult(true);
				}
			};
			UnityEngine.Engine.Post(step);
			return tcs.Task;
		}

		public Task GetStreamAsync(Action<Stream> streamProcessor, IProgress<DownloadState> progressHandler, CancellationToken cancelToken)
		{
			if (!Exists)
			{
				return Task.FromException(NotFound());
			}
			byte[] data = File.ReadAllBytes(LocalFile);
			var tcs = new TaskCompletionSource<bool>();
			UnityEngine.Engine.Post(() =>
			{
				if (cancelToken.IsCancellationRequested)
				{
					tcs.TrySetException(new StorageException(StorageException.ErrorCanceled, 0, "The download was cancelled."));
					return;
				}
				try
				{
					using (var stream = new MemoryStream(data, false))
					{
						streamProcessor?.Invoke(stream);
					}
				}
				catch (Exception e)
				{
					tcs.TrySetException(new StorageException(StorageException.ErrorUnknown, 0, e.Message));
					return;
				}
				progressHandler?.Report(new DownloadState(data.Length, data.Length));
				tcs.TrySetResult(true);
			});
			return tcs.Task;
		}
	}

	public sealed class DownloadState
	{
		internal DownloadState(long bytesTransferred, long totalByteCount)
		{
			BytesTransferred = bytesTransferred;
			TotalByteCount = totalByteCount;
		}

		public long BytesTransferred { get; }
		public long TotalByteCount { get; }
	}

	public class StorageProgress<T> : IProgress<T>
	{
		readonly Action<T> m_Handler;

		public StorageProgress(Action<T> handler)
		{
			m_Handler = handler;
		}

		public void Report(T value)
		{
			m_Handler?.Invoke(value);
		}
	}

	public sealed class StorageException : Exception
	{
		public const int ErrorUnknown = -13000;
		public const int ErrorObjectNotFound = -13010;
		public const int ErrorCanceled = -13040;

		internal StorageException(int errorCode, int httpResultCode, string message) : base(message)
		{
			ErrorCode = errorCode;
			HttpResultCode = httpResultCode;
		}

		public int ErrorCode { get; }
		public int HttpResultCode { get; }
	}
}
