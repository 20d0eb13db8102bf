// Stand-in for the console's storage device. There is one device: a folder for the game under the
// user's local data folder (LocalApplicationData, which follows XDG_DATA_HOME). A container is a
// sub-folder named by the container name, and its files are real files.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
	public sealed class StorageDevice
	{
		readonly string folder;

		StorageDevice(string folder) { this.folder = folder; }

		/// <summary>
		/// True while the device's folder is there.
		/// </summary>
		public bool IsConnected { get { return Directory.Exists(folder); } }

		/// <summary>
		/// With a single device there is nothing to choose: the selection completes at once.
		/// </summary>
		public static IAsyncResult BeginShowSelector(PlayerIndex player, AsyncCallback callback, object state)
		{
			string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), typeof(StorageDevice).Assembly.GetName().Name);
			Directory.CreateDirectory(folder);
			return StandInAsyncResult.Completed(new StorageDevice(folder), callback, state);
		}

		public static StorageDevice EndShowSelector(IAsyncResult result) { return (StorageDevice)((StandInAsyncResult)result).Value; }

		public IAsyncResult BeginOpenContainer(string displayName, AsyncCallback callback, object state)
		{
			return StandInAsyncResult.Completed(Path.Combine(folder, displayName), callback, state);
		}

		public StorageContainer EndOpenContainer(IAsyncResult result)
		{
			string path = (string)((StandInAsyncResult)result).Value;
			Directory.CreateDirectory(path);
			return new StorageContainer(path);
		}
	}

	public sealed class StorageContainer : IDisposable
	{
		readonly string folder;

		internal StorageContainer(string folder) { this.folder = folder; }

		public bool FileExists(string file) { return File.Exists(Path.Combine(folder, file)); }
		public void DeleteFile(string file) { File.Delete(Path.Combine(folder, file)); }
		public Stream CreateFile(string file) { return File.Create(Path.Combine(folder, file)); }
		public Stream OpenFile(string file, FileMode mode) { return File.Open(Path.Combine(folder, file), mode); }
		public void Dispose() { }
	}
}
