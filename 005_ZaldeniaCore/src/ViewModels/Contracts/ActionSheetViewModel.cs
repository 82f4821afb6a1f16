/*
 * View model for an action sheet. When its parameter is a DialogHelper, it copies from it the
 * style, title, body, parameter, two commands and an optional load callback, and it runs that
 * callback when loaded.
 */
namespace Zaldenia.Core.ViewModels.Contracts
{
    using BL.Helpers;
    using Commands;
    using System;
    using System.Threading.Tasks;

    public class ActionSheetViewModel : ViewModel
    {
        public object Style { get; private set; }

        public Func<Task> LoadExtension { get; private set; }

        public ActionSheetViewModel()
        {
            SupportsLoading = false;
        }

        protected override async Task Load()
        {
            // Loading does nothing when the helper gave no Load callback.
            if (LoadExtension != null)
                await LoadExtension();
        }

        protected override void SetParameter(object parameter)
        {
            // Any parameter that isn't a DialogHelper, including null, leaves every property
            // unchanged.
            var helper = parameter as DialogHelper;

            if (helper != null)
            {
                Style = helper.DialogStyle;
                Title = helper.Title;
                Body = helper.Body;
                Parameter = helper.Parameter;
                C_LeftCommand = helper.C_LeftCommand;
                C_RightCommand = helper.C_RightCommand;
                LoadExtension = helper.Load;
            }
        }

        public ZaldeniaCommand C_LeftCommand { get; private set; }

        public ZaldeniaCommand C_RightCommand { get; private set; }

        public string Body { get; set; }
    }
}
