/*
 * Extension helpers for Android views and form data. One renders an HTML string in a WebView
 * through a CoreWebViewClient and makes the view visible once the page finishes. One flattens the
 * items of several sections and keeps those of one type. One tints a SwitchCompat's thumb and
 * track by check state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content.Res;
using Android.Graphics;
using Android.Support.V4.Graphics.Drawable;
using Android.Support.V7.Widget;
using Android.Webkit;
using Zaldenia.Android.CoreElements.Elements;
using Zaldenia.Core.FormBuilder;

namespace Zaldenia.Android.CoreElements.Common
{
    public static class Extensions
    {
        public static void LoadHtml(this WebView WebView, string Html)
        {
            // Blank or whitespace HTML returns early, so the WebView keeps its current client,
            // colour and visibility.
            if (string.IsNullOrWhiteSpace(Html))
                return;

            var client = new CoreWebViewClient();
            WebView.SetBackgroundColor(Color.Transparent);
            WebView.SetWebViewClient(client);
            WebView.Settings.JavaScriptEnabled = true;

            WebView.LoadDataWithBaseURL(null, Html, "text/html", "UTF-8", null);

            // Loading completes later through the client's OnPageFinished, so this handler still
            // runs after the load call above; callers can keep the view hidden until the content
            // is drawn.
            client.PageFinished += delegate (object sender, EventArgs args)
            {
                WebView.Visibility = global::Android.Views.ViewStates.Visible;
    };
        }

        /// <summary>
        /// A null sequence yields an empty list instead of throwing, and OfType drops items of
        /// other types: for sections holding [A, B] and [C], where only B is a T, the result is
        /// [B].
        /// </summary>
        public static IEnumerable<T> GetAllItems<T>(this IEnumerable<ISection> sections)
            where T : SectionItem
            => sections?.SelectMany(i => i.Items).OfType<T>() ?? new List<T>();



        /// <summary>
        /// Each colour array lines up by index with the state rows: unchecked, checked, then not
        /// checkable. A negative attribute means "state absent", and the first matching row wins,
        /// so a checked switch gets thumb[1].
        /// </summary>
        public static void SetColors(this SwitchCompat s,
            int[] thumbcolors = null,
            int[] trackcolors = null)
        {
            var thumb = new[]
            {
        (int)Color.White,
        (int)Color.Black,
        (int)Color.Gray
    };

            var track = new[]
            {
        (int)Color.White,
        (int)Color.Black,
        (int)Color.Gray
    };

            // A caller array replaces the whole default, so it should hold one colour per state
            // row.
            if (thumbcolors != null)
                thumb = thumbcolors;

            if (trackcolors != null)
                track = trackcolors;

            int[][] states = new int[][] {
        new int[] { -global::Android.Resource.Attribute.StateChecked},
        new int[] { global::Android.Resource.Attribute.StateChecked },
        new int[] { -global::Android.Resource.Attribute.StateCheckable },
    };

            DrawableCompat.SetTintList(DrawableCompat.Wrap(s.ThumbDrawable), new ColorStateList(states, thumb));
            DrawableCompat.SetTintList(DrawableCompat.Wrap(s.TrackDrawable), new ColorStateList(states, track));
        }
    }
}
