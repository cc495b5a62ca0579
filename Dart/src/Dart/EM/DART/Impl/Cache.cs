using System;
using System.IO;
using EM.SDW;

namespace Dart.EM.DART.Impl
{
    /// <summary>
    /// Ages out files in the transform cache directory.
    /// </summary>
    public class Cache : ICache
    {
        private readonly string _cacheDirectory;

        /// <summary>
        /// Getting cache directory from transform.
        /// </summary>
        /// <param name="transform"></param>
        public Cache(ITransform transform)
        {
            _cacheDirectory = transform.GetCacheDirectory();
        }

        /// <summary>
        /// Deleting cache files not accessed within the given number of days.
        /// </summary>
        public void CleanCacheFiles(int days)
        {
            // Throws if the cache directory does not exist. Only top-level files are checked.
            string[] files = Directory.GetFiles(_cacheDirectory);
            foreach (var file in files)
            {
                var fi = new FileInfo(file);
                // Deletes files last accessed more than days ago. For example, days 30 keeps
                // anything accessed in the last 30 days.
                if (fi.LastAccessTime < DateTime.Now.AddDays(days * -1))
                    fi.Delete();
            }
        }

    }
}
