/*
 * Gathers the extension and static helpers used across the core library. They cover string cleanup
 * and validation, conversion to collections, locations and bytes, and the reflection-based
 * translation that fills captions on commands and view models. Every translation goes through
 * BaseTranslate. It asks the shared translation controller for a key in the current account's
 * language, and returns the key unchanged when no initialized controller exists.
 * InternalSetTranslations builds keys from the namespace, the type name and T_-prefixed or Title
 * string properties, so real text only appears if the controller is ready before commands are
 * constructed. Utils adds enum-to-list conversion, tag stripping, image download and email checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using Zaldenia.Core.ViewModels.Contracts;
using Zaldenia.Core.Attributes;
using System.Reflection;
using Zaldenia.Core.Controllers;
using Zaldenia.Core.BL;
using System.Globalization;
using System.Text;
using Zaldenia.Core.BL.Contracts;
using System.Collections;

namespace Zaldenia.Core.Common
{
    #region Objects
    public static class Extensions
    {
        /// <summary>
        /// Convert IEnumerable to ObservableCollection.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="items"></param>
        /// <returns></returns>
        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> items)
        {
            // Enumerates the source once into a new collection, so later changes to the source
            // sequence do not show up in the result.
            return new ObservableCollection<T>(items);
        }

		#region Common
		/// <summary>
		/// Helper to strip all HTML tags.
		/// </summary>
		/// <param name="input">String which includes HTML tags.</param>
		/// <returns>String without HTML tags.</returns>
		public static string StripHTML(this string input)
		{
			// The lazy .*? stops at the first closing bracket, so each tag is removed on its own:
			// "<b>Hi</b> there" becomes "Hi there". Because . does not match a newline, a tag that
			// spans lines stays in place.
			return Regex.Replace(input, "<.*?>", string.Empty);
		}

	    /// <summary>
	    /// True when the path of the URL or file name ends with .pdf, whatever its case.
	    /// </summary>
	    public static bool IsPdf(this string url)
	    {
		    var path = url.Split('?', '#')[0];
		    return path.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase);
	    }

	    public static bool IsValidUrl(this string url)
	    {
		    return Uri.IsWellFormedUriString(url, UriKind.Absolute);
	    }

	    public static string ToStringNL(this DateTime date, string format)
	    {
		    // Uses the nl-NL culture whatever the device culture is, so month names, day names and
		    // separators always follow Dutch conventions.
		    return date.ToString(format, new CultureInfo("nl-NL"));
	    }

	    public static byte[] ToByteArray(this string Input)
	    {
		    // UTF-8 uses one to four bytes per character, so the byte count can exceed the string
		    // length; "é" gives two bytes.
		    return Encoding.UTF8.GetBytes(Input);
	    }

	    public static Location ToLocation(this string Location)
	    {
		    // Delegates to the Location string constructor, which expects the two coordinates
		    // joined by '#'.
		    return new Location(Location);
	    }
	    #endregion

	    #region Translate extensions

	    /// <summary>
	    /// Finds the field whose name matches the value and returns the translated text of its
	    /// Display attribute. The result is null when the value has no single member name (for
	    /// example, a combined flags value that matches no member), when the field is missing, or
	    /// when the field has no attribute.
	    /// </summary>
	    public static string GetDisplayValue(this Enum value)
		{
			var type = value.GetType();
			var name = Enum.GetName(type, value);
			if (name == null)
				return null;

			var field = type.GetTypeInfo().GetAllFields().FirstOrDefault(i => i.Name == name);
			if (field == null)
				return null;

			var attribute = field.GetCustomAttribute(typeof(Zaldenia.Core.Attributes.DisplayAttribute)) as Zaldenia.Core.Attributes.DisplayAttribute;
			if (attribute != null)
				return attribute.Value.BaseTranslate();

			return null;
		}

		/// <summary>
		/// Helper to read the TranslateOn attribute of a translatable.
		/// </summary>
		/// <param name="me"></param>
		private static TranslateOnAttribute GetTranslateOnAttribute(ITranslatable me)
		{
			// Returns the TranslateOn attribute found on the runtime type of the object, or null
			// when there is none, which leaves the default key naming in place.
			return me.GetType().GetTypeInfo().GetCustomAttribute<TranslateOnAttribute>();
		}
		/// <summary>
		/// Helper to read translation attributes from a command, and setting the Text property. 
		/// HIGHLY EXPENSIVE! AVOID USING THIS METHOD WHEN POSSIBLE!
		/// </summary>
		/// <param name="me"></param>
		public static void InternalSetTranslations(this ITranslatable me)
        {
            // The runtime type name is the default middle part of every key. A TranslateOn
            // attribute replaces it with an ancestor's name, so subclasses share that ancestor's
            // keys.
            var parentName = me.GetType().Name;
			var customAttr = GetTranslateOnAttribute(me);
			if (customAttr != null)
            {
                var type = me.GetType();
				// Walks up the base types until it reaches the TranslateOn type. This throw sits
				// outside the try block below, so it reaches the caller; for ZaldeniaCommand, that
				// caller is the constructor.
				while (type != customAttr.TranslateOn)
                {
                    if (type.GetTypeInfo().BaseType == null)
                    {
                        throw new InvalidOperationException("Exptected a type of " + (customAttr.TranslateOn.FullName) + " but " + me.GetType().FullName + " does not inherit this type...");
                    }

                    type = type.GetTypeInfo().BaseType;
                }
		        parentName = type.Name;
            }
            // Only string properties named Title or starting with T_ are filled. Any failure is
            // logged and swallowed, so properties set before the failure keep their values and the
            // rest stay as they were.
            try
            {
                // Get ViewModel/Command Category
                var category = me.GetType().GetTypeInfo().Namespace.Split('.').LastOrDefault();

                // Get properties from current type
                var properties = me.GetType().GetTypeInfo().GetAllProperties().Where(p => p.PropertyType == typeof(string) && (p.Name.StartsWith("T_") || p.Name == "Title")).ToArray();

                Debug.WriteLine(string.Format("[{0}] -> Found {1} translates in this {2}.", parentName, properties.Length, parentName));

                // Worked example: a type SaveCommand in namespace App.Commands with property
                // T_Confirm gives category "Commands", parent "Save" and key
                // "Commands_Save_Confirm". A Title property on HomeViewModel in App.ViewModels
                // gives "ViewModels_Home_Title".
                foreach (var property in properties)
                {
                    // Remove T_ from the text.
                    var key = property.Name;
                    // Only the leading T_ is removed; Title keeps its full name as the last key
                    // part.
                    if (key.StartsWith("T_"))
                    {
                        key = key.Substring(2);
                    }

                    // Remove 'Command' from the type name.
                    parentName = parentName.Replace("Command", string.Empty).Replace("ViewModel", string.Empty);

                    // Build translate key.
                    var translateKey = category + "_" + parentName + "_" + key;

                    // See if there's a custom translation key for this property.
                    var translateAttr = property.GetCustomAttribute<TranslateAttribute>();
                    // An explicit Translate attribute replaces the whole key, so neither the
                    // category nor the type name is added to it.
                    if (translateAttr != null)
                    {
                        translateKey = translateAttr.Key;
                    }

                    // Translate property.
                    var value = translateKey.BaseTranslate();
                    // Writes the translated text, or the bare key when no controller is ready. A
                    // property without a setter throws here and ends in the catch below.
                    property.SetValue(me, value);
                }
            }
            catch (Exception e)
            {
                // Every exception is swallowed here, so construction of the command goes on with
                // untranslated text.
                Debug.WriteLine("[{0}] -> Could not translate command: {1}", parentName, e.ToString());
            }
        }

		/// <summary>
		/// Passes the current account's language code when an account controller and account exist;
		/// otherwise it passes null and leaves the choice to the translation controller.
		/// </summary>
		public static string BaseTranslate(this string translate)
		{
			string ret;
			if (TranslationControllerWrapper.HasController && TranslationControllerWrapper.Instance.IsInitialized)
			{
				ret = TranslationControllerWrapper.Instance.Translate(translate,
				                                                      BaseAccountControllerHolder.Instance?.CurrentAccount?.LanguageCode);
			}
			else
			{
				Debug.WriteLine("[Zaldenia][Core][Extensions] - TranslationController not initialized.");
				// Falls back to the key itself, so until translation is initialized the UI shows
				// raw keys such as Common_Done.
				ret = translate;
			}
			return ret;
		}

		#endregion


		#region Collections

		/// <summary>
		/// Extension method to add a range to an (Observable)Collection.
		/// </summary>
		/// <typeparam name="T">Generic type.</typeparam>
		/// <param name="list">List to add the items to.</param>
		/// <param name="items">Items which should be added.</param>
		public static void AddRange<T>(this ObservableCollection<T> list, IEnumerable<T> items)
        {
            // A ZaldeniaObservableCollection receives the whole range with one set of notifications.
            // Any other collection gets one Add, and one change event, per item.
            if (list is ZaldeniaObservableCollection<T>)
            {
                (list as ZaldeniaObservableCollection<T>).AddRange(items);
            }
            else
            {
                foreach (var item in items)
                {
                    list.Add(item);
                }
            }
        }

	    /// <summary>
	    /// One list wrapper per group, titled with the group's key, in the order of the groups.
	    /// </summary>
	    public static IEnumerable<ListWrapper<T>> ToListWrapper<T>(this IEnumerable<IGrouping<string, T>> groups) where T : IListItem
	    {
		    return groups.Select(i => new ListWrapper<T> { Title = i.Key, ListItems = new ObservableCollection<T>(i) });
	    }

	    /// <summary>
	    /// Lazily yields only the items that implement IListItem and skips all others, so the
	    /// result can be shorter than the input; nothing runs until the result is enumerated.
	    /// </summary>
	    public static IEnumerable<IListItem> ConvertToIListItems(this IEnumerable Items)
	    {
		    foreach (var item in Items)
		    {
			    if (item is IListItem)
			    {
				    yield return item as IListItem;
			    }
		    }
	    }

	    #endregion

		#region Attributes

		/// <summary>
		/// Reads attribute T from the runtime type of the item, or returns null when it is absent.
		/// </summary>
		private static T GetAttribute<T>(this object item) where T : Attribute
		{
			return item.GetType().GetTypeInfo().GetCustomAttribute(typeof(T)) as T;
		}

		#endregion
	}
	#endregion

	#region Utils class
	public static class Utils
    {
        /// <summary>
        /// Helper function to clean tags from text.
        /// </summary>
        /// <param name="text">Text to clean.</param>
        /// <returns>Cleaned string.</returns>
        public static string CleanTags(string text)
        {
            // The lazy .*? removes each tag on its own, so "a [#x#] b [#y#] c" becomes "a  b  c".
            return new Regex("\\[\\#.*?\\#\\]", RegexOptions.Multiline).Replace(text, string.Empty);
        }

        public static bool CheckForHtml(string text)
        {
            // Looks for a '<' followed by optional whitespace, an optional slash and a letter, as
            // a tag starts; a '<' before a space or a digit does not count.
            return Regex.IsMatch(text, "<\\s*\\/?[a-zA-Z]");
        }

	    /// <summary>
	    /// Each member becomes an item whose value is the numeric value as text and whose title is
	    /// the translated Display text or, without one, the member name. For example,
	    /// GenderType.Female gives value "1" and title "Female". Items are produced lazily.
	    /// </summary>
	    public static IEnumerable<BaseListItem> ConvertEnumToListItems(Type EnumType)
	    {
		    foreach (var item in Enum.GetValues(EnumType))
		    {
			    var Title = GetDisplayValue(EnumType, Enum.GetName(EnumType, item)) ?? Enum.GetName(EnumType, item);
				yield return new BaseListItem{ListValue = ((int)item).ToString(), ListDisplayTitle = Title};
		    }
	    }

		/// <summary>
		/// Performs the same lookup as the Enum extension, but from a type and a member name. A
		/// null name, a missing field or a missing attribute all give null, so the caller falls
		/// back to the raw name.
		/// </summary>
		private static string GetDisplayValue(Type type, string enumValue)
        {
			if (enumValue == null)
				return null;

			var field = type.GetTypeInfo().GetAllFields().FirstOrDefault(i => i.Name == enumValue);
			if (field == null)
				return null;

			var attribute = field.GetCustomAttribute(typeof(Zaldenia.Core.Attributes.DisplayAttribute)) as Zaldenia.Core.Attributes.DisplayAttribute;
			if (attribute != null)
				return attribute.Value.BaseTranslate();

	        return null;
		}

		/// <summary>
		/// Gets a byte[] of an image from the web, where the given Uri points to.
		/// </summary>
		/// <param name="ImageUri">Uri of the Image</param>
		/// <returns>byte[] data of the image</returns>
		public static async System.Threading.Tasks.Task<byte[]> DownloadImage(Uri ImageUri)
		{
            // A new HttpClient is created and disposed for each call, and the response stream with
            // it. The response stream is copied synchronously into memory, so the whole image is
            // held as one array. Non-success responses surface as exceptions from GetStreamAsync.
            using (var client = new System.Net.Http.HttpClient())
            using (var resultStream = await client.GetStreamAsync(ImageUri))
            {
                using (var memStream = new System.IO.MemoryStream())
                {
                    resultStream.CopyTo(memStream);
                    return memStream.ToArray();
                }
            }
        }

		/// <summary>
		/// Determines if the Email address is valid or not
		/// </summary>
		/// <param name="emailaddress"></param>
		/// <returns></returns>
		public static bool IsValidEmailAddress(string emailaddress)
		{
			// Null or blank input and any exception from the match all give false.
			try
			{
				if(string.IsNullOrWhiteSpace(emailaddress))
				{
					return false;
				}
				return Regex.IsMatch(emailaddress,
					 @"^[-!#$%&'*+\/0-9=?A-Z^_a-z{|}~](\.?[-!#$%&'*+\/0-9=?A-Z^_a-z{|}~])*@[a-zA-Z](-?[a-zA-Z0-9])*(\.[a-zA-Z](-?[a-zA-Z0-9])*)+$");
			}
			catch (Exception)
			{
				return false;
			}
		}
	}
	#endregion
}
