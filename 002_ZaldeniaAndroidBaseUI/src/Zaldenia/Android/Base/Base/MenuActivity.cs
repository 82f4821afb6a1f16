/*
 * A screen with a menu whose content is a fragment: the default fragment when it opens, and the
 * fragment of each navigation that BaseApplication shows in it.
 */
using System;
using Zaldenia.Android.Base.Contracts;
using Zaldenia.Core.ViewModels;

namespace Zaldenia.Android.Base.Base
{
    public abstract class MenuActivity<T> : BaseActivity<T>, IMenuActivity where T : ViewModel
    {
        public IBaseFragment CurrentFragment { get; set; }

        /// <summary>
        /// The fragment shown when the screen opens; it shares the screen's view model.
        /// </summary>
        protected abstract Type DefaultFragmentType { get; }

        public virtual void OnNavigation(IBaseFragment fragment, string title = "")
        {
        }

        protected override void DataLoaded()
        {
            var fragment = (IBaseFragment)Activator.CreateInstance(DefaultFragmentType);
            fragment.NavigationGuid = NavigationGuid;
            CurrentFragment = fragment;
            OnNavigation(fragment, ViewModel.Title);
        }
    }
}
