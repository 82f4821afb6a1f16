/*
 * Immutable geographic point with optional accuracy, speed and rotation. A second constructor
 * parses the '#'-joined string form, taking longitude from the first part and latitude from the
 * last, with invariant-culture decimals. A string without '#', with bad numbers, or a null string
 * leaves every value at 0.
 */
using System;
using Zaldenia.Core.Common;
using System.Globalization;
using System.Linq;

namespace Zaldenia.Core.BL
{
	public class Location
	{
		public Location(double lat, double lon, double accuracy = 0.0, double speed = 0.0, double rotation = 0.0)
		{
			Lat = lat;
			Lon = lon;
			Accuracy = accuracy;
			Speed = speed;
			Rotation = rotation;
		}

		public Location(string CmsLocationString)
		{
			try
			{
				// A null string throws here and is caught below.
				if (!CmsLocationString.Contains("#"))
				{
					return;
				}

				// For example, "4.89#52.37" gives Lat 52.37 and Lon 4.89. With more than two
				// parts, the middle ones are ignored.
				Lat = double.Parse(CmsLocationString.Split('#').Last(), CultureInfo.InvariantCulture);
				Lon = double.Parse(CmsLocationString.Split('#').First(), CultureInfo.InvariantCulture);
			}
			catch (Exception e)
			{
				Debug.WriteLine("[Location] - Could not convert: " + CmsLocationString + "\n" + e);
			}
		}

		/// <summary>
		/// Latitude of the location
		/// </summary>
		public double Lat { get; }
		/// <summary>
		/// Longitude of the location
		/// </summary>
		public double Lon { get; }
		/// <summary>
		/// Accuracy of the location.
		/// </summary>
		public double Accuracy { get; }
		/// <summary>
		/// Speed of the location
		/// </summary>
		public double Speed { get; }
		/// <summary>
		/// Rotation of the location.
		/// </summary>
		public double Rotation { get; }

		public override string ToString()
		{
			// The numbers are formatted with the current culture, unlike the invariant culture
			// used for parsing.
			return $"[{Lat}][{Lon}]";
		}
	}
}
