/*
 * WebView client that sends the first page it finishes loading to the system print service as a
 * job named jobName. InteractionUtils.Print attaches it to a fresh WebView before loading the
 * text, so the print dialog opens once that load completes.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Print;
using Android.Support.V4.Content;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Java.Lang;


namespace Zaldenia.Android.Base.UI.WebView
{
	public class PrintWebViewClient : global::Android.Webkit.WebViewClient
	{
		private global::Android.App.Activity _activity;
		private string _jobName;
		/// <summary>
		/// Set on the first OnPageFinished so any later finished event does not start a second
		/// print job.
		/// </summary>
		private bool _printed;

		public PrintWebViewClient(global::Android.App.Activity activity, string jobName = "Document")
		{
			_activity = activity;
			_jobName = jobName;
		}

		public override bool ShouldOverrideUrlLoading(global::Android.Webkit.WebView view, IWebResourceRequest request)
		{
			// Returning false lets the WebView load every navigation itself.
			return false;
		}

		public override void OnPageFinished(global::Android.Webkit.WebView view, string url)
		{
			if (_printed)
				return;
			_printed = true;
			CreateWebPrintJob(view);
		}

		private void CreateWebPrintJob(global::Android.Webkit.WebView webView)
		{
			// Get a print manager instance
			var printManager = (PrintManager)_activity.GetSystemService(Context.PrintService);
			PrintDocumentAdapter printAdapter;

			// Get a print adapter instance
			if (global::Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
				printAdapter = webView.CreatePrintDocumentAdapter(_jobName);
			else
				printAdapter = webView.CreatePrintDocumentAdapter();

			// Create a print job with name and adapter instance
			printManager.Print(_jobName, printAdapter, new PrintAttributes.Builder().Build());
		}
	}
}
