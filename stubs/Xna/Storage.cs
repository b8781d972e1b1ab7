// Stand-in for XNA 3.1 Microsoft.Xna.Framework.Storage, which MonoGame does not have. A container
// is a real folder named after it under the user's home, in SavedGames/.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageDevice
    {
        public bool IsConnected
        {
            get { return true; }
        }

        public StorageContainer OpenContainer(string titleName)
        {
            string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            return new StorageContainer(Directory.CreateDirectory(System.IO.Path.Combine(home, "SavedGames", titleName)).FullName);
        }
    }

    public class StorageContainer : IDisposable
    {
        /// <summary>
        /// The game's own folder, where its data files are copied beside the executable.
        /// </summary>
        public static string TitleLocation
        {
            get { return AppContext.BaseDirectory; }
        }

        public string Path { get; private set; }

        internal StorageContainer(string path)
        {
            Path = path;
        }

        public void Dispose()
        {
        }
    }
}
