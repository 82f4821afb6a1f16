using System;
using Android.Graphics;
using Android.Webkit;
using Zaldenia.Core.Common;
using Zaldenia.Core.Controllers;

namespace Zaldenia.Android.CoreElements.Elements
{
    public class CoreWebViewClient : WebViewClient
    {
        public event EventHandler PageFinished;

        public override void OnPageFinished(WebView view, string url)
        {
            base.OnPageFinished(view, url);
            PageFinished?.Invoke(this, new EventArgs());
        }

        public override bool ShouldOverrideUrlLoading(WebView view, string url)
        {
            HandleClick(url);
            // We will always override the web view default behavior, because we do not want to navigate away from our content
            return true;
        }

        public override bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request)
        {
            var url = request.Url.ToString();
            HandleClick(url);
            // We will always override the web view default behavior, because we do not want to navigate away from our content
            return true;
        }

        private void HandleClick(string url)
        {
            if (url.StartsWith("tel://"))
            {
                InteractionController.Call(this, "", url.Split('/')[2], true);
            }
            else if (url.StartsWith("mailto:"))
            {
                InteractionController.SendMail(this, "", "", url.Split(':')[1], null, null);
            }
            else if (!string.IsNullOrWhiteSpace(url))
            {
                InteractionController.OpenUrl(this, url, true);
            }
        }
    }
}
