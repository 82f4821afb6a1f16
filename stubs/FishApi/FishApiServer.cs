/*
 * Stand-in for the app's remote fish API (one host): the fish and family lists, the photo "scan"
 * that stores an observation, the "wrong result" report and the pictures, on 127.0.0.1. Data comes
 * from fishdata.json (embedded); observations and their photos live in memory for the process.
 *
 * Recognition rule (a plain stand-in, no ML service): h = SHA-256 of the uploaded bytes, and the
 * data's fish ordered by id (ordinal), n of them.
 * - Matches, best first: the fish at index h[1] % n, h[2] % n and h[3] % n; an index already taken
 *   moves on to the next one (wrapping), so the three fish differ.
 * - h[0] < 128: a confident photo, Score1 = 0.40 + 0.55 * h[4] / 255 (0.40 .. 0.95).
 *   h[0] >= 128: an uncertain photo, Score1 = 0.05 + 0.30 * h[4] / 255 (0.05 .. 0.35).
 * - Score2 = Score1 * (0.3 + 0.5 * h[5] / 255), Score3 = Score2 * (0.3 + 0.5 * h[6] / 255).
 * Scores are rounded to 3 decimals and sent as dotted decimal strings.
 */
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace FishApi
{
    public static class FishApiServer
    {
        public const string DefaultUrl = "http://127.0.0.1:5080";

        public static async Task Main(string[] args)
        {
            var app = Build(args, null, false);
            await app.RunAsync();
        }

        /// <summary>Starts the stand-in in this process; read its address with GetBaseAddress.</summary>
        public static async Task<WebApplication> StartAsync(string url = "http://127.0.0.1:0")
        {
            var app = Build(new string[0], url, true);
            await app.StartAsync();
            return app;
        }

        /// <summary>The bound base address, e.g. "http://127.0.0.1:41234/".</summary>
        public static string GetBaseAddress(this WebApplication app)
        {
            var address = app.Urls.First();
            return address.EndsWith("/") ? address : address + "/";
        }

        static WebApplication Build(string[] args, string url, bool quiet)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
            builder.WebHost.UseUrls(url ?? builder.Configuration["urls"] ?? DefaultUrl);
            if (quiet)
            {
                builder.Logging.SetMinimumLevel(LogLevel.Warning);
            }

            var app = builder.Build();
            var api = new FishApiHandler();
            app.MapMethods("/backend/json.api", new[] { "GET", "POST" }, (Func<HttpContext, Task<IResult>>)api.HandleAsync);
            app.MapGet("/backend/resources/static/vissoorten/{file}", api.GetFishImage);
            app.MapGet("/backend/resources/static/visherkenning/{file}", api.GetPhoto);
            return app;
        }
    }

    class FishApiHandler
    {
        const string DateFormat = "yyyy-MM-dd HH:mm:ss";
        static readonly CultureInfo _invariant = CultureInfo.InvariantCulture;
        // The placeholder for every fish picture: a blank grey 16x16 PNG.
        static readonly byte[] _placeholder = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAAAAAA6mKC9AAAAD0lEQVR4nGM4gQYYRrYAAEdGyAGf3aDtAAAAAElFTkSuQmCC");

        readonly List<JsonObject> _fish;
        readonly JsonArray _families;
        readonly HashSet<string> _imageNames = new HashSet<string>();
        readonly Dictionary<string, JsonObject> _observations = new Dictionary<string, JsonObject>();
        readonly Dictionary<string, byte[]> _photos = new Dictionary<string, byte[]>();
        readonly object _lock = new object();
        int _lastId;

        public FishApiHandler()
        {
            using var stream = typeof(FishApiHandler).Assembly.GetManifestResourceStream("fishdata.json");
            var data = JsonNode.Parse(stream);
            _families = data["visfamilies"].AsArray();
            _fish = data["verschijningsvormen"].AsArray().Select(f => f.AsObject())
                .OrderBy(f => (string)f["id"], StringComparer.Ordinal).ToList();
            foreach (var fish in _fish)
            {
                foreach (var image in fish.Where(p => p.Key.StartsWith("afbeelding")))
                {
                    _imageNames.Add((string)image.Value);
                }
            }
        }

        public async Task<IResult> HandleAsync(HttpContext context)
        {
            var query = context.Request.Query;
            switch ((string)query["www-command"])
            {
                case "verschijningsvormen-list":
                    return ListFish(query);
                case "visfamilies-list":
                    return Json(200, new JsonObject { ["VisFamilies"] = _families.DeepClone() });
                case "waarnemingen-update":
                    return UpdateObservation(query);
                case "waarnemingen-sendPictureToNaturalis":
                    return await ReceivePhotoAsync(context.Request);
                default:
                    return Error(400, "Unknown www-command");
            }
        }

        public IResult GetFishImage(string file)
        {
            return _imageNames.Contains(file) ? Results.Bytes(_placeholder, "image/png") : Results.NotFound();
        }

        public IResult GetPhoto(string file)
        {
            lock (_lock)
            {
                if (!_photos.TryGetValue(file, out var bytes))
                {
                    return Results.NotFound();
                }
                return Results.Bytes(bytes, file.EndsWith(".png") ? "image/png" : "image/jpeg");
            }
        }

        IResult ListFish(IQueryCollection query)
        {
            IEnumerable<JsonObject> fish = _fish;
            var filter = (string)query["filter"];
            if (!string.IsNullOrEmpty(filter))
            {
                JsonArray conditions;
                try
                {
                    conditions = JsonNode.Parse(filter) as JsonArray;
                }
                catch (JsonException)
                {
                    conditions = null;
                }
                if (conditions == null)
                {
                    return Error(400, "filter must be a JSON array");
                }
                foreach (var condition in conditions)
                {
                    var property = condition?["property"]?.ToString() ?? "";
                    var value = condition?["value"]?.ToString() ?? "";
                    if (property.EndsWith("gewijzigd"))
                    {
                        // The app asks for the fish changed after a date ("comperator" >).
                        var comperator = (string)query["comperator"];
                        if (!TryParseDate(value, out var since) || (!string.IsNullOrEmpty(comperator) && comperator != ">"))
                        {
                            return Error(400, "Unsupported gewijzigd filter");
                        }
                        fish = fish.Where(f => TryParseDate((string)f["gewijzigd"], out var changed) && changed > since);
                    }
                    else
                    {
                        fish = fish.Where(f => f[property]?.ToString() == value);
                    }
                }
            }

            var list = new JsonArray(fish.OrderBy(f => (string)f["naam"], StringComparer.Ordinal).Select(f => f.DeepClone()).ToArray());
            return Json(200, new JsonObject
            {
                ["www-message"] = "OK",
                ["www-response-code"] = "200",
                ["Success"] = true,
                ["Results"] = list.Count.ToString(_invariant),
                ["verschijningsvormen"] = list,
            });
        }

        IResult UpdateObservation(IQueryCollection query)
        {
            var wrong = (string)query["onjuist"] ?? "1";
            if (wrong != "0" && wrong != "1")
            {
                return Error(400, "onjuist must be 0 or 1");
            }
            lock (_lock)
            {
                if (!_observations.TryGetValue((string)query["id"] ?? "", out var observation))
                {
                    return Error(404, "Unknown observation");
                }
                observation["onjuist"] = wrong;
                observation["gewijzigd"] = DateTime.Now.ToString(DateFormat, _invariant);
                return Json(200, new JsonObject
                {
                    ["www-message"] = "OK",
                    ["www-response-code"] = "200",
                    ["Success"] = true,
                    ["Results"] = "1",
                    ["Waarnemingen"] = new JsonArray(observation.DeepClone()),
                });
            }
        }

        async Task<IResult> ReceivePhotoAsync(HttpRequest request)
        {
            if (!HttpMethods.IsPost(request.Method) || !request.HasFormContentType)
            {
                return Error(400, "POST a multipart form with a file part");
            }
            var form = await request.ReadFormAsync();
            var file = form.Files.GetFile("file");
            if (file == null || file.Length == 0)
            {
                return Error(400, "Empty upload");
            }
            using var buffer = new MemoryStream();
            await file.CopyToAsync(buffer);
            var bytes = buffer.ToArray();

            var lat = (string)request.Query["lat"];
            var lng = (string)request.Query["lng"];
            double latValue = 0, lngValue = 0;
            if ((lat != null && !double.TryParse(lat, NumberStyles.Float, _invariant, out latValue))
                || (lng != null && !double.TryParse(lng, NumberStyles.Float, _invariant, out lngValue)))
            {
                return Error(400, "lat and lng must be dotted decimals");
            }

            lock (_lock)
            {
                var id = "obs-" + ++_lastId;
                var isPng = bytes.Length > 4 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G';
                var name = id + (isPng ? ".png" : ".jpg");
                var now = DateTime.Now.ToString(DateFormat, _invariant);
                var observation = new JsonObject
                {
                    ["id"] = id,
                    ["gebruiker"] = "anoniem",
                    ["afbeelding"] = name,
                };
                if (lat != null)
                {
                    observation["lat"] = latValue.ToString("R", _invariant);
                }
                if (lng != null)
                {
                    observation["lng"] = lngValue.ToString("R", _invariant);
                }
                observation["onjuist"] = "0";
                observation["error"] = "0";
                Recognize(bytes, observation);
                observation["aangemaakt"] = now;
                observation["gewijzigd"] = now;

                _photos[name] = bytes;
                _observations[id] = observation;
                return Json(200, new JsonObject
                {
                    ["www-response-code"] = "200",
                    ["www-message"] = "OK",
                    ["www-xml-numeric"] = "0",
                    ["Waarnemingen"] = new JsonArray(new JsonArray(observation.DeepClone())),
                });
            }
        }

        // The rule is described at the top of this file.
        void Recognize(byte[] bytes, JsonObject observation)
        {
            var h = SHA256.HashData(bytes);
            var n = _fish.Count;
            var taken = new List<int>();
            var score = h[0] < 128 ? 0.40 + 0.55 * h[4] / 255 : 0.05 + 0.30 * h[4] / 255;
            for (var rank = 1; rank <= 3 && rank <= n; rank++)
            {
                var index = h[rank] % n;
                while (taken.Contains(index))
                {
                    index = (index + 1) % n;
                }
                taken.Add(index);
                if (rank > 1)
                {
                    score *= 0.3 + 0.5 * h[rank + 3] / 255;
                }
                var fish = _fish[index];
                observation["vertaalid" + rank] = (string)fish["latijnse_naam"];
                observation["Score" + rank] = Math.Round(score, 3).ToString("0.###", _invariant);
                observation["verschijningsvormid" + rank] = (string)fish["id"];
                observation["visnaam" + rank] = (string)fish["naam"];
                observation["verschijningsvormafb" + rank] = (string)fish["afbeelding1"];
            }
        }

        static bool TryParseDate(string value, out DateTime date)
        {
            return DateTime.TryParseExact(value, new[] { "yyyy-MM-dd", DateFormat }, _invariant, DateTimeStyles.None, out date);
        }

        static IResult Json(int status, JsonNode body)
        {
            return Results.Text(body.ToJsonString(), "application/json; charset=utf-8", Encoding.UTF8, status);
        }

        static IResult Error(int status, string message)
        {
            return Json(status, new JsonObject
            {
                ["www-message"] = message,
                ["www-response-code"] = status.ToString(_invariant),
                ["Success"] = false,
                ["Results"] = "0",
            });
        }
    }
}
