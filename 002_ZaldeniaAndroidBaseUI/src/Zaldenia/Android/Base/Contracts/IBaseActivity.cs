/*
 * What BaseApplication asks of the current screen: closing, back, alerts, permissions and the
 * loader.
 */
using Zaldenia.Core.Controllers;

namespace Zaldenia.Android.Base.Contracts
{
    public interface IBaseActivity
    {
        /// <summary>
        /// Closes this screen.
        /// </summary>
        void Close();

        /// <summary>
        /// Goes back to the screen of the view type, given as the enum's value.
        /// </summary>
        void Close(int viewType);

        /// <summary>
        /// Goes back to the screen of the view type.
        /// </summary>
        void Close(object viewType);

        void OnBackPressed(bool isRootState);

        void ShowAlert(DialogRequestEventArgs args);

        void RequestPermissions(RequestPermissionEventArgs args);

        void ShowLoader(OnIsLoadingChangedEventArgs e);

        void DismissLoader();
    }
}
