/*
 * Client for the backend JSON API, shared as a singleton that holds one HttpClient. Each public
 * call builds a query string with a command and token, sends it to Constants.ApiUrl plus
 * backend/json.api, and maps the JSON body onto a result class. The GET-based calls go through
 * Get, which wraps any failure in ApiException. The fetch methods catch that, report it to App
 * Center Crashes and return an empty array. Observe reports the failure and rethrows it.
 */
using System;
using System.Globalization;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Zaldenia.Core.BL;
using Newtonsoft.Json;
using Vissengids.Core.DL;
using Vissengids.Core.SAL.BL;
using Zaldenia.Core.SAL.Exceptions;
using System.Linq;
using Microsoft.AppCenter.Crashes;
using Observation = Vissengids.Core.BL.Observation;
using Fish = Vissengids.Core.BL.Fish;
using Species = Vissengids.Core.BL.Species;

namespace Vissengids.Core.SAL
{
    public class ApiParser
    {
        public static readonly ApiParser Instance = new ApiParser();
        HttpClient Client { get; }

        ApiParser()
        {
            Client = new HttpClient();
        }

        /// <summary>
        /// Fetches up to 1000 fish filtered on the actief property equal to 1. A response without
        /// the list yields an empty array.
        /// </summary>
        public async Task<Fish[]> GetFish()
        {
            try
            {
                var parameter =
                    $"?www-profile=welmetro&www-token=YOUR_WWW_TOKEN&www-command=verschijningsvormen-list&limit=1000&filter=[{{\"property\":\"actief\",\"value\":\"1\"}}]";

                var result = await Get<GetFishResult>($"backend/json.api{parameter}");
                
                return result.Vissoorten?.ToArray() ?? new Fish[0];

            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
                return new Fish[0];
            }
        }

        /// <summary>
        /// Filters on the gewijzigd date with a &gt; comparator parameter, sorted by naam
        /// ascending, up to 10000 rows. Only the yyyy-MM-dd part of changedFromDate is sent, so its
        /// time of day is dropped.
        /// </summary>
        public async Task<Fish[]> GetFish(DateTime changedFromDate)
        {
            try
            {
                var parameter =
                    $"?www-profile=welmetro&www-token=YOUR_WWW_TOKEN&www-command=verschijningsvormen-list&app=5&page=1&start=0&limit=10000&sort=[{{\"property\":\"naam\",\"direction\":\"ASC\"}}]&filter=[{{\"property\":\"verschijningsvormen.gewijzigd\",\"value\":\"{changedFromDate.ToString("yyyy-MM-dd")}\"}}]&comperator=>";

                var result = await Get<GetFishResult>($"backend/json.api{parameter}");
                
                return result.Vissoorten?.ToArray() ?? new Fish[0];

            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
                return new Fish[0];
            }
        }

        /// <summary>
        /// Fetches up to 1000 fish families and maps them to Species objects.
        /// </summary>
        public async Task<Species[]> GetSpecies()
        {
            try
            {
                var parameter =
                    $"?www-profile=welmetro&www-token=YOUR_WWW_TOKEN&www-command=visfamilies-list&limit=1000";

                var result = await Get<GetSpeciesResult>($"backend/json.api{parameter}");
                
                return result.VisFamilies?.ToArray() ?? new Species[0];

            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
                return new Species[0];
            }
        }

        /// <summary>
        /// Sends an update flagging the observation id with onjuist=1 as a GET request. A null
        /// Waarnemingen list makes ToArray throw inside the try, so that case also ends as an empty
        /// array.
        /// </summary>
        public async Task<Observation[]> DenyObservation(string id)
        {
            try
            {

                var parameter =
                    $"?www-profile=welmetro&www-token=YOUR_WWW_TOKEN&www-command=waarnemingen-update&id={id}&onjuist=1";

                var result = await Get<DenyObservationResult>($"backend/json.api{parameter}");
                
                return result.Waarnemingen.ToArray();

            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
                return new Observation[0];
            }
        }

        /// <summary>
        /// Uploads the bytes as multipart form data under the field name file with the given
        /// filename. The content type is always image/jpeg, whatever the filename.
        /// </summary>
        public async Task<Observation[]> Observe(string filename,byte[] file, Zaldenia.Core.BL.Location location = null)
        {
            try
            {
                var parameter =
                    $"?www-profile=welmetro&www-token=YOUR_WWW_TOKEN&www-command=waarnemingen-sendPictureToNaturalis";

                // Coordinates are formatted with en-US culture so the decimal separator is always
                // a dot, e.g. 52.1 stays 52.1 instead of 52,1 on a Dutch device.
                if (location != null)
                {
                    parameter +=
                        $"&lat={location.Lat.ToString(new CultureInfo("en-US"))}&lng={location.Lon.ToString(new CultureInfo("en-US"))}";
                }
                
                using (var content = new MultipartFormDataContent())
                {
                    var fileContent = new ByteArrayContent(file, 0, file.Length);
                    fileContent.Headers.ContentType = MediaTypeHeaderValue.Parse("image/jpeg");
                    
                    content.Add(fileContent, "file", filename);
                    
                    // This POST does not go through Get, so the FetchTimeOut cancellation does not
                    // apply to it.
                    using (var response = await Client.PostAsync($"{Constants.ApiUrl}backend/json.api{parameter}", content))
                    {
                        if (!response.IsSuccessStatusCode)
                        {
                            throw new InvalidOperationException($"Server responded with code {response.StatusCode}");
                        }

                        var resultText = await response.Content.ReadAsStringAsync();
                        var result = JsonConvert.DeserializeObject<ObserveResult>(resultText);
                        
                        // The response holds a list of observation arrays and only the first array
                        // is returned. An empty or null list throws, and the catch below turns
                        // that into ApiException.
                        return result.Waarnemingen.First().ToArray();
                    }
                }
                
            }
            catch (Exception e)
            {
                // Unlike the fetch methods, a failure is reported and then rethrown as
                // ApiException with the cause as inner exception, so callers must handle it.
                Crashes.TrackError(e);
                
                throw new ApiException("[ApiParser][Observe] -> Could not Observe image, see innerexception for details",e);
            }
        }

        /// <summary>
        /// On a success status the body is deserialized into T. A non-success status, a timeout, a
        /// network error or a JSON error all surface as ApiException wrapping the cause.
        /// </summary>
        async Task<T> Get<T>(string endpoint)
        {
            try
            {

                // The using declarations dispose the token source and the response when the method
                // exits, after the body has been read.
                using var ctk = new CancellationTokenSource();
                ctk.CancelAfter(Constants.FetchTimeOut);
                using var response = await Client.GetAsync($"{Constants.ApiUrl}{endpoint}",ctk.Token);

                if (response.IsSuccessStatusCode)
                {
                    var resultText = await response.Content.ReadAsStringAsync();
                    return JsonConvert.DeserializeObject<T>(resultText);
                }

                throw new InvalidOperationException($"Server responded with code {response.StatusCode}");
                
            }
            catch (Exception e)
            {
                throw new ApiException("[ApiParser][Get] -> Could not fetch data, see innerexception for details",e);
                
            }
        }
    }
}
