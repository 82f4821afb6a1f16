/*
 * Stand-in for FFImageLoading's portable part as far as the app's screens call it: the image
 * service singleton, its configuration and the load request for a URL (the request keeps its URL;
 * the platform part gives it to a view).
 */
using System;
using System.Net.Http;
using FFImageLoading.Config;
using FFImageLoading.Work;

namespace FFImageLoading.Config
{
    public class Configuration
    {
        public HttpClient HttpClient { get; set; }
    }
}

namespace FFImageLoading.Work
{
    public class TaskParameter
    {
        public TaskParameter(string path, TimeSpan? cacheDuration)
        {
            Path = path;
            CacheDuration = cacheDuration;
        }

        public string Path { get; }

        public TimeSpan? CacheDuration { get; }
    }
}

namespace FFImageLoading
{
    public class ImageService
    {
        public static ImageService Instance { get; } = new ImageService();

        public Configuration Config { get; private set; } = new Configuration();

        public void Initialize(Configuration configuration) => Config = configuration;

        public TaskParameter LoadUrl(string url, TimeSpan? cacheDuration = null) => new TaskParameter(url, cacheDuration);
    }
}
