/*
 * Shows one fragment at a time in a container view of an activity.
 */
using Android.Support.V4.App;
using Android.Views;

namespace Zaldenia.Android.Base.FragmentManager
{
    public class FragmentSwitcher
    {
        private readonly FragmentActivity _activity;
        private readonly ViewGroup _container;

        public FragmentSwitcher(FragmentActivity activity, ViewGroup container)
        {
            _activity = activity;
            _container = container;
        }

        public void SetFragment(Fragment fragment)
        {
            _activity.SupportFragmentManager.BeginTransaction().Replace(_container.Id, fragment).Commit();
        }
    }
}
