/*
 * Stand-in for FFImageLoading's portable part: images downloaded with HttpClient into a disk cache
 * under the app's local storage, one file per URL.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using FFImageLoading.Cache;
using FFImageLoading.Config;
using FFImageLoading.Work;

namespace FFImageLoading.Config
{
    public class Configuration
    {
        public HttpClient HttpClient { get; set; }
    }
}

namespace FFImageLoading.Cache
{
    public enum CacheType
    {
        /// <summary>
        /// All is the only value here, whereas FFImageLoading's CacheType also has Memory, Disk and
        /// None.
        /// </summary>
        All
    }
}

namespace FFImageLoading.Work
{
    public class TaskParameter
    {
        readonly ImageService _service;

        internal TaskParameter(ImageService service, string path)
        {
            _service = service;
            Path = path;
        }

        public string Path { get; }

        public Task DownloadOnlyAsync() => _service.DownloadAsync(Path);
    }
}

namespace FFImageLoading
{
    public class ImageService
    {
        public static ImageService Instance { get; } = new ImageService();

        HttpClient _client = new HttpClient();

        public void Initialize(Configuration configuration)
        {
            _client = configuration.HttpClient ?? _client;
        }

        /// <summary>
        /// This stub ignores cacheDuration, unlike FFImageLoading, where it sets how long a
        /// download stays cached; here a file stays until it is invalidated.
        /// </summary>
        public TaskParameter LoadUrl(string url, TimeSpan? cacheDuration = null) => new TaskParameter(this, url);

        /// <summary>
        /// This stub ignores cacheType and deletes only files on disk.
        /// </summary>
        public Task InvalidateCacheEntryAsync(string key, CacheType cacheType, bool removeSimilar = false)
        {
            foreach (var file in Directory.GetFiles(CacheFolder))
            {
                var cachedKey = Uri.UnescapeDataString(System.IO.Path.GetFileName(file));
                if (cachedKey == key || removeSimilar && cachedKey.Contains(key))
                {
                    File.Delete(file);
                }
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// The cached file of a URL, downloaded first when it is not on disk yet.
        /// </summary>
        public async Task<string> DownloadAsync(string url)
        {
            var path = System.IO.Path.Combine(CacheFolder, Uri.EscapeDataString(url));
            if (!File.Exists(path))
            {
                var bytes = await _client.GetByteArrayAsync(url);
                await File.WriteAllBytesAsync(path, bytes);
            }
            return path;
        }

        static string CacheFolder =>
            Directory.CreateDirectory(System.IO.Path.Combine(PCLStorage.FileSystem.Current.LocalStorage.Path, "ImageCache")).FullName;
    }
}
