/*
 * Reads JSON values that arrive as strings and converts them to int, DateTime, bool, string or
 * double. Any failure is reported to App Center, and the target type's default is returned
 * instead.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Zaldenia.Core.Common;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;

namespace Vissengids.Core.BL.Helpers
{
    public class ValueConverter : JsonConverter
    {
        /// <summary>
        /// Because CanWrite is false, the serializer does its own writing, and WriteJson is not
        /// used.
        /// </summary>
        public override bool CanWrite => false;

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteValue(value.ToString());
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue,
            JsonSerializer serializer)
        {
            try
            {
                if (objectType == typeof(int))
                {
                    var s = serializer.Deserialize<string>(reader);
                    // Convert.ToInt32 returns 0 for a null string.
                    return Convert.ToInt32(s);
                }

                if (objectType == typeof(DateTime))
                {
                    var dateString = serializer.Deserialize<string>(reader);
                    // A null date string falls through to the default at the end, which is
                    // DateTime.MinValue.
                    if (dateString != null)
                        return DateTime.Parse(dateString);
                }

                if (objectType == typeof(bool))
                {
                    // Booleans come as numeric strings. For example, "1" gives 1 and then true,
                    // and "0" gives false. Text such as "true" throws and ends in false.
                    var s = Convert.ToInt32(serializer.Deserialize<string>(reader));
                    return Convert.ToBoolean(s);
                }

                if (objectType == typeof(string))
                {
                    return serializer.Deserialize<string>(reader);
                }

                if (objectType == typeof(double))
                {
                    // The en-US culture makes "3.5" parse as three and a half whatever the device
                    // culture is.
                    return Convert.ToDouble(serializer.Deserialize<string>(reader), new CultureInfo("en-US"));
                }
            }
            catch (Exception e)
            {
                Crashes.TrackError(e, new Dictionary<string, string>() {{"property_name", reader.Path}});
            }

            // This is reached after a caught error, a null date, or an unhandled type. Value types
            // get their default (0, false, MinValue), and reference types get null.
            return objectType.IsValueType ? Activator.CreateInstance(objectType) : null;
        }

        public override bool CanConvert(Type objectType)
        {
            // Every type is claimed, so types not handled above are read as default or null.
            return true;
        }
    }
}
