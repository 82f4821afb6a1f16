/*
 * Exposes the shared captions for dialogs, errors, notifications and device interactions as static
 * properties. Each getter calls BaseTranslate with a fixed key, so the text is looked up again on
 * every read and follows later language or controller changes. Before the translation controller
 * is initialized, each getter returns its key, such as Common_Done. The captions documented with
 * '{0}' hold a placeholder to be filled with string.Format, for example with the phone number.
 */
using Zaldenia.Core.Common;

namespace Zaldenia.Core.Common
{
    /// <summary>
    /// Keys use the same Category_Name form that InternalSetTranslations builds, with Common as the
    /// category for all of them.
    /// </summary>
    public static class Translates
    {
        /// <summary>
        /// Done.
        /// </summary>
        public static string Done { get { return Extensions.BaseTranslate("Common_Done"); } }
        /// <summary>
        /// Cancel.
        /// </summary>
        public static string Cancel { get { return Extensions.BaseTranslate("Common_Cancel"); } }
        /// <summary>
        /// Close.
        /// </summary>
        public static string Close { get { return Extensions.BaseTranslate("Common_Close"); } }
        /// <summary>
        /// Ok.
        /// </summary>
        public static string Ok { get { return Extensions.BaseTranslate("Common_Ok"); } }
        /// <summary>
        /// Yes.
        /// </summary>
        public static string Yes { get { return Extensions.BaseTranslate("Common_Yes"); } }
        /// <summary>
        /// No.
        /// </summary>
        public static string No { get { return Extensions.BaseTranslate("Common_No"); } }

        /// <summary>
        /// Error.
        /// </summary>
        public static string ErrorTitle { get { return Extensions.BaseTranslate("Common_ErrorTitle"); } }
        /// <summary>
        /// No internet connection available.
        /// </summary>
        public static string ErrorNoConnection { get { return Extensions.BaseTranslate("Common_ErrorNoConnection"); } }
        /// <summary>
        /// No internet connection available. Do you want to continue anyway?
        /// </summary>
        public static string ErrorNoConnectionContinue { get { return Extensions.BaseTranslate("Common_ErrorNoConnectionContinue"); } }

        /// <summary>
        /// Call or copy to clipboard.
        /// </summary>
        public static string InteractionCallPhoneNumberTitle { get { return Extensions.BaseTranslate("Common_InteractionCallPhoneNumberTitle"); } }
        /// <summary>
        /// Do you want to copy '{0}' to your clipboard, or want to call this number?
        /// </summary>
        public static string InteractionCallPhoneNumberQuestion { get { return Extensions.BaseTranslate("Common_InteractionCallPhoneNumberQuestion"); } }
        /// <summary>
        /// Cannot call '{0}'. Number copied to clipboard!
        /// </summary>
        public static string InteractionCallPhoneNumberErrorNoPhone { get { return Extensions.BaseTranslate("Common_InteractionCallPhoneNumberErrorNoPhone"); } }
        /// <summary>
        /// Send email.
        /// </summary>
        public static string InteractionEmailTitle { get { return Extensions.BaseTranslate("Common_InteractionEmailTitle"); } }
        /// <summary>
        /// No email accounts configured.
        /// </summary>
        public static string InteractionEmailErrorNoAccounts { get { return Extensions.BaseTranslate("Common_InteractionEmailErrorNoAccounts"); } }
        /// <summary>
        /// Select image.
        /// </summary>
        public static string InteractionMediaTitle { get { return Extensions.BaseTranslate("Common_InteractionMediaTitle"); } }
        /// <summary>
        /// No icloud account.
        /// </summary>
        public static string InteractionMediaErrorNoIcloudBody { get { return Extensions.BaseTranslate("Common_InteractionMediaErrorNoIcloudBody"); } }
        /// <summary>
        /// No camera available.
        /// </summary>
        public static string InteractionMediaErrorNoCameraBody { get { return Extensions.BaseTranslate("Common_InteractionMediaErrorNoCameraBody"); } }
        /// <summary>
        /// No library access.
        /// </summary>
        public static string InteractionMediaErrorNoLibraryAccess { get { return Extensions.BaseTranslate("Common_InteractionMediaErrorNoLibraryAccess"); } }
        /// <summary>
        /// No camera access.
        /// </summary>
        public static string InteractionMediaErrorNoCameraAccess { get { return Extensions.BaseTranslate("Common_InteractionMediaErrorNoCameraAccess"); } }

        /// <summary>
        /// Show
        /// </summary>
        public static string NotificationShow { get { return Extensions.BaseTranslate("Common_NotificationShow"); } }
    }
}
