/*
 * Builds HTML pages from an embedded template. It substitutes the content, title, font path and
 * font extension placeholders, then passes the text through the shared tag cleaner.
 * GenerateNumberedHtml turns a string array into a numbered list and sends it through the same
 * template path.
 */
using System;
using PCLStorage;
using Zaldenia.Core.Common;
using Zaldenia.Core.Controllers;
using ApiException = Zaldenia.Core.SAL.Exceptions.ApiException;

namespace Vissengids.Core.Common
{
    public static class Utils
    {
        static string HtmlReplaceOs(string html) {
            var file_font_path = "";
            var file_font_ext = "";

            // The font path and extension are fixed to the Android asset folder and .ttf files,
            // and they fill the [#FONTPATH#] and [#FONTEXT#] placeholders.
            file_font_path = "file:///android_asset/";
            file_font_ext = ".ttf";
            
            // needed for some phones because original css classes don't have font-family set
            html = html.Replace("color: rgb(0, 0, 0); font-family: &quot;Open Sans&quot;, Arial, sans-serif; font-size: 14px;", "");
            html = html.Replace("[#FONTPATH#]", file_font_path);
            html = html.Replace("[#FONTEXT#]", file_font_ext);
            return html;
        }

        public static string GenerateHtml(string resourceFile, string title, string htmlString)
        {
            string template =
                ModulesUtils.GetEmbeddedResource(resourceFile, typeof(Utils).Assembly.FullName);

            // An empty template or empty content returns the template as it is, which may be null
            // or empty. Substitution and tag cleaning are skipped in that case.
            if (string.IsNullOrEmpty(template) || string.IsNullOrEmpty(htmlString))
            {
                return template;
            }

            template = template.Replace("[#CONTENT#]", htmlString);
            template = template.Replace("[#TITLE#]", title);
            // Content and title are inserted first, so placeholders and the inline style string
            // that arrive inside htmlString are also replaced here.
            template = HtmlReplaceOs(template);
            template = Zaldenia.Core.Common.Utils.CleanTags(template);

            return template;
        }
        
        /// <summary>
        /// A null list or a null item throws. An empty list still produces the list div, so
        /// GenerateHtml always receives non-empty content from here.
        /// </summary>
        public static string GenerateNumberedHtml(string mainDescription,string[] list)
        {
            string result = "";
            
            if (!string.IsNullOrWhiteSpace(mainDescription))
            {
                result += mainDescription + "<br />";
            }

            result += "<div class='list'>";
            
            var count = 0;
            foreach (var item in list)
            {
                string br = "<br />"; 

                // The last item gets no trailing break, so with three items breaks follow items 1
                // and 2 only.
                if (count == (list.Length -1) )
                {
                    br = "";   
                }
                
                // Numbering is 1-based from count, and <p> and </p> tags are stripped from each
                // item before it is placed in its list-item div.
                result +=
                    $"<div class='list-number'>{count +1}. </div><div class='list-item'>{item.Replace("<p>","").Replace("</p>","") + br}</div>";
                    
                count++;
            }
            
            result += "</div>";
            
            // The title is empty, so [#TITLE#] is replaced with nothing.
            return GenerateHtml("DetailTemplate.html", "", result);
        }
    }    
}
