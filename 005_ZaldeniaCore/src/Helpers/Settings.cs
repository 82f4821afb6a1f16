/*
 * Static accessor for one string setting kept in the Plugin.Settings cross-platform store, with
 * every read and write going straight to CrossSettings.Current.
 */
using Plugin.Settings.Abstractions;
using Plugin.Settings;

namespace Zaldenia.Core.Helpers
{
    /// <summary>
    /// This is the Settings static class that can be used in your Core solution or in any
    /// of your client applications. All settings are laid out the same exact way with getters
    /// and setters. 
    /// </summary>
    public static class Settings
    {
        /// <summary>
        /// GeneralSettings!
        /// </summary>
        public static string GeneralSettings
        {
            get
            {
                // Returns SettingsDefault when nothing has been stored under SettingsKey yet.
                return AppSettings.GetValueOrDefault(SettingsKey, SettingsDefault);
            }
            set
            {
                // Writes through at once, creating the entry on first use and overwriting it
                // afterwards.
                AppSettings.AddOrUpdateValue(SettingsKey, value);
            }
        }
        /// <summary>
        /// Settings key
        /// </summary>
        private const string SettingsKey = "settings_key";

        /// <summary>
        /// Default value for Settings.
        /// </summary>
        private static readonly string SettingsDefault = string.Empty;

        #region Property Setting

        /// <summary>
        /// Gets the current app settings.
        /// </summary>
        private static ISettings AppSettings
        {
            get
            {
                // Resolved on every access rather than held in a field.
                return CrossSettings.Current;
            }
        }
        #endregion
    }
}
