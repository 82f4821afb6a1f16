using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Vissengids.Core.ViewModels.Main;
using Zaldenia.Core.Controllers;
using System.Linq;
using System.Net;
using System.IO;
using System.Net.Http;
using MediaPickType = Zaldenia.Core.MediaPickType;
using Microsoft.AppCenter.Crashes;
using Location = Zaldenia.Core.BL.Location;

namespace Vissengids.Core.Controllers
{
    public class AppUrlController
    {
        public static readonly AppUrlController Instance = new AppUrlController();
        
        public async Task OnRequestReceived(string requestUrl,Location location = null)
        {
            var viewModel = await EnsureStartUp();
           
            //Delay so that user is on NewObservationViewModel
            await Task.Delay(1000);

            try
            {
                var file = await DownloadFile(requestUrl);

                if (!file.Any())
                {
                    Crashes.TrackError(new InvalidOperationException($"Could not fetch any bytes from url {requestUrl}"));
                    return;
                }
                
                //We pass the bytearray to the CameraHelper where all normal actions are performed.
                viewModel.CameraHelper.OnFileSelected(new MediaInteractionPickedEventArgs()
                {
                    Bytes = file,
                    Location = location,
                    MediaPickType = MediaPickType.Observation,
                    
                    //We extract the file-extension from the url
                    FileExt = requestUrl.Substring(requestUrl.LastIndexOf('.') +1)
                });
            }
            catch (Exception e)
            {
                var properties =new Dictionary<string,string>();
                properties.Add("Origin","AppUrlController[OnRequestReceived]");
                Crashes.TrackError(e,properties);
            }
        }

        async Task<MainViewModel> EnsureStartUp()
        {
            MainViewModel viewModel = null;

            //Crude way, but somewhat effective, Try until we hit the MainViewModel useing the NavigationCache
            while (viewModel == null)
            {
                viewModel = (BaseNavigationController.Instance as NavigationController)?.GetMainViewModel();
                await Task.Delay(100);
            }
            
            //We wait for the load task to be done, SplashViewModel adds NewObservationViewModel in ViewModels which breaks everything
            await viewModel.LoadTask;
            
            return viewModel;
        }
        
        async Task<byte[]> DownloadFile(string requestUrl)
        {
            try
            {
                //We read the file from the filesystem 
                string f = WebUtility.UrlDecode(requestUrl.Replace("file://",string.Empty));
                using (FileStream str = File.OpenRead(f))
                {
                    using (MemoryStream m = new MemoryStream())
                    {
                        str.CopyTo(m);
                        return m.ToArray();

                    }
                }
            }
            catch (Exception e)
            {
                
                var properties =new Dictionary<string,string>();
                properties.Add("Origin","AppUrlController[DownloadFile]");
                Crashes.TrackError(e,properties);

                return new byte[0];
            }
        }
    }
}
