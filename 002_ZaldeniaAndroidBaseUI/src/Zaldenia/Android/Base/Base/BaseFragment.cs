/*
 * A screen shown as a fragment of a menu activity: it takes the view model of its navigation,
 * builds its views and shows the data once the view model has loaded.
 */
using System;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Zaldenia.Android.Base.Contracts;
using Zaldenia.Core.Controllers;
using Zaldenia.Core.ViewModels;

namespace Zaldenia.Android.Base.Base
{
    public abstract class BaseFragment<T> : Fragment, IBaseFragment where T : ViewModel
    {
        public Guid NavigationGuid { get; set; }

        public T ViewModel { get; protected set; }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            ViewModel = BaseNavigationController.Instance?.GetViewModelByGuid(NavigationGuid) as T;
            var view = CreateUI(inflater, container, savedInstanceState);
            LoadData();
            return view;
        }

        private async void LoadData()
        {
            if (ViewModel?.LoadTask != null)
            {
                await ViewModel.LoadTask;
            }
            if (Activity != null)
            {
                DataLoaded();
            }
        }

        protected abstract View CreateUI(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState);

        /// <summary>
        /// Fills the views once the view model has loaded.
        /// </summary>
        protected abstract void DataLoaded();
    }
}
