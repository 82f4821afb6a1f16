/*
 * Holds app-wide settings as compile-time constants, plus three computed URLs. ApiUrl, ApiUpload
 * and ApiObservationPhotoUrl are properties, so they are rebuilt on every read and an environment
 * override reaches the two derived URLs too.
 */
using System;

namespace Vissengids.Core
{
    public static class Constants
    {
        public const string DatabaseName = "Vissengids.db3";

        public const string FreshWaterQuestionId = "a8997b8a-25e1-4b87-bab1-4712b62141cb";

        public const string SaltWaterQuestionId = "9df50cee-1654-4e51-a3fe-e98cbb4b8f03";

        public const string MijnVismaat = @"https://play.google.com/store/apps/details?id=nl.mijnvismaat&hl=nl";

        public const string iOSMijnVismaatUrl = @"MijnVismaat://";

        public const string iOSMijnVismaatAppId = "YOUR_IOS_APP_ID";

        public const string AndroidMijnVismaatPackageName = "nl.mijnvismaat";

        public const string GAKey = "";

        public const string AppCenterAndroidKey = "YOUR_APPCENTER_ANDROID_KEY";
        public const string MobileCenteriOSKey = "YOUR_APPCENTER_IOS_KEY";

        public const string AppTag = "Vissengids";

        public const string ApiZaldeniaDns = "https://guide-account.example/";

        public const string ApiZaldeniaUrl = "https://guide-account.example//Account/";

        public static string ApiUpload => ApiUrl + "backend/resources/static/vissoorten/";

        public const bool IsProduction = true;

        /// <summary>
        /// The API's base URL; the setting VISSENGIDS_API_URL points it elsewhere.
        /// </summary>
        public static string ApiUrl => (Environment.GetEnvironmentVariable("VISSENGIDS_API_URL") ?? "https://fishing-apps.example/").TrimEnd('/') + "/";

        /// <summary>
        /// Built from ApiUrl on each access in the same way as ApiUpload.
        /// </summary>
        public static string ApiObservationPhotoUrl => ApiUrl + "backend/resources/static/visherkenning/";

        public const string ApiToken = "YOUR_API_TOKEN";

        /// <summary>
        /// Size limits in pixels, per the trailing comments.
        /// </summary>
        public const int MaxWidth = 1000; // Px :)

        public const int MaxHeight = 1000; // Px :)

        public const double PositiveObservation = 0.4;

        public const int DatabaseVersion = 5;

        public const int TranslationVersion = 20;

        public const int ObservationVersion = 1;

        public const bool IdentificationEnabled = true;

        public const int FetchTimeOut = 15000;

        public const string ImageName = "Vissengids_TempImageName";

        /// <summary>
        /// These three are key names, not paths or locations. SplashActivity uses ImagePath and
        /// ImageLocation as the names of Intent extras.
        /// </summary>
        public const string ImagePath = "Vissengids_ImagePath";

        public const string ImageLocation = "Vissengids_ImageLocation";
    }
}
