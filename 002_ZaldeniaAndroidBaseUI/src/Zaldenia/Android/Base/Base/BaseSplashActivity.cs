/*
 * The first screen: it is opened by the launcher, with no navigation, so its view model is made
 * for the device's language.
 */
using Zaldenia.Core.ViewModels;

namespace Zaldenia.Android.Base.Base
{
    public abstract class BaseSplashActivity<T> : BaseActivity<T> where T : ViewModel
    {
        /// <summary>
        /// The language of the device, such as "nl".
        /// </summary>
        protected string LanguageCode => Java.Util.Locale.Default.Language;
    }
}
