/*
 * Presents a single fish: CurrentItem supplies the texts, images and record link the view binds
 * to. SetParameter takes the fish name as title, and Load upper-cases the headings and that title.
 * CreateCommands reads CurrentItem, including its Id for previous/next navigation over the
 * alphabetic list of active guide fish, so the fish must be set before the commands are built.
 */
using Zaldenia.Core.Attributes;
using Zaldenia.Core.Common;
using Zaldenia.Core.Commands;
using Zaldenia.Core.Controllers;
using Zaldenia.Core.DL;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Vissengids.Core.BL;
using Vissengids.Core.Commands;
using Vissengids.Core.Common;
using Utils = Vissengids.Core.Common.Utils;

namespace Vissengids.Core.ViewModels.Fishes
{
    [ViewType(ViewType.FishDetail)]
    public sealed class DetailViewModel : DetailViewModel<Fish>
    {
        #region Helper properties
        public bool ShowDetailImage => !string.IsNullOrWhiteSpace(CurrentItem.ImageDetail);
        public bool ShowHabitat => !string.IsNullOrWhiteSpace(CurrentItem.Habitat);
        public bool ShowFood => !string.IsNullOrWhiteSpace(CurrentItem.Food);
        public bool ShowExtraInformation => !string.IsNullOrWhiteSpace(CurrentItem.ExtraInformation);
        /// <summary>
        /// Unlike the other flags this uses IsNullOrEmpty, so a whitespace-only Description still
        /// shows the section, as does any numbered description.
        /// </summary>
        public bool ShowRecognition => CurrentItem.Descriptions.Count() > 0 || !string.IsNullOrEmpty(CurrentItem.Description);
        #endregion

        /// <summary>
        /// Merges the general description with the numbered items; Descriptions is copied to a new
        /// array on each read.
        /// </summary>
        public string RecognitionHtml => Utils.GenerateNumberedHtml(CurrentItem.Description, Descriptions.ToArray());

        /// <summary>
        /// The heading is passed empty, so only the habitat text fills the template; the food and
        /// extra-information HTML work the same way.
        /// </summary>
        public string HabitatHtml => Utils.GenerateHtml("DetailTemplate.html", "", CurrentItem.Habitat);

        public string FoodHtml => Utils.GenerateHtml("DetailTemplate.html", "", CurrentItem.Food);

        public string ExtraInformationHtml => Utils.GenerateHtml("DetailTemplate.html", "", CurrentItem.ExtraInformation);

        public IEnumerable<string> Descriptions => CurrentItem.Descriptions;

        /// <summary>
        /// Contains no await, so it completes synchronously.
        /// </summary>
        protected override async Task Load()
        {
            SetTranslatesToUpper();
        }

        protected override void SetParameter(object parameter)
        {
            base.SetParameter(parameter);
            // SetTranslatesToUpper also upper-cases Title, so once both have run the fish name is
            // shown in capitals.
            Title = CurrentItem.Name;
        }

        #region Translates
        public string T_EnlargePicture { get; private set; }
        public string T_FishLength { get; private set; }
        public string T_MaxLength { get; private set; }
        public string T_RecordLength { get; private set; }
        public string T_Legislation { get; private set; }
        public string T_MinLengthLegislation { get; private set; }
        public string T_Description { get; private set; }
        public string T_Habitat { get; private set; }
        public string T_Food { get; private set; }
        public string T_ExtraInformation { get; private set; }
        public string T_SignupFish { get; private set; }
        public string T_Url { get; private set; }
        public string T_DetailImage { get; private set; }

        /// <summary>
        /// Each text must be non-null or ToUpper throws; T_EnlargePicture is the one text left in
        /// its original case.
        /// </summary>
        private void SetTranslatesToUpper()
        {
            T_FishLength = T_FishLength.ToUpper();
            T_MaxLength = T_MaxLength.ToUpper();
            T_RecordLength = T_RecordLength.ToUpper();
            T_Legislation = T_Legislation.ToUpper();
            T_MinLengthLegislation = T_MinLengthLegislation.ToUpper();
            T_Description = T_Description.ToUpper();
            T_Habitat = T_Habitat.ToUpper();
            T_Food = T_Food.ToUpper();
            T_ExtraInformation = T_ExtraInformation.ToUpper();
            T_SignupFish = T_SignupFish.ToUpper();
            Title = Title.ToUpper();
            T_DetailImage = T_DetailImage.ToUpper();
            T_Url = T_Url.ToUpper();
        }

        #endregion
        #region Commands
        public ZaldeniaCommand C_OpenLegislation { get; private set; }
        public ZaldeniaCommand C_EnlargePicture { get; private set; }
        public ZaldeniaCommand C_UrlTapped { get; private set; }
        public ZaldeniaCommand C_Prev { get; private set; }
        public ZaldeniaCommand C_Next { get; private set; }

        protected override void CreateCommands()
        {
            base.CreateCommands();

            C_OpenLegislation = new Command(DoOpenLegislation);
            // The fish is fixed when the command is built; the picture view shows its first
            // display image.
            C_EnlargePicture = new NavigateCommand(this, ViewType.FishPicture, CurrentItem, NavigationSourceType.Default);
            C_UrlTapped = new ZaldeniaCommand(arg =>
            {
                // Only a non-blank absolute http or https link is opened; anything else makes the
                // tap a no-op.
                if (string.IsNullOrWhiteSpace(CurrentItem.RecordUrl)) return;
                Uri uriResult;
                var result = Uri.TryCreate(
                    CurrentItem.RecordUrl,
                    UriKind.Absolute,
                    out uriResult)
                    && (uriResult.Scheme == Uri.UriSchemeHttp || uriResult.Scheme == Uri.UriSchemeHttps);
                if (!result) return;
                // PDF links go to the PDF viewer with an empty title; all other valid links go to
                // OpenUrl.
                if (CurrentItem.RecordUrl.IsPdf())
                {
                    InteractionController.OpenPdf(this, "", null, CurrentItem.RecordUrl);
                    return;
                }

                InteractionController.OpenUrl(this, CurrentItem.RecordUrl, true);
            });

            // The guide's fish from A to Z; at either end the command stays on the current fish.
            var fishes = Cache.GetItems<Fish>().Where(fish => fish.Name != null && fish.Active && fish.Vissengids).OrderBy(fish => fish.Name).ToList();
            // FindIndex gives -1 when the current fish is not in this list, and then both commands
            // stay on it. Example: for [Baars, Snoek, Zeelt] and Snoek at index 1, Prev opens
            // Baars and Next opens Zeelt; at Zeelt, ElementAtOrDefault(3) is null, so Next reopens
            // Zeelt.
            var index = fishes.FindIndex(fish => fish.Id == CurrentItem.Id);
            C_Prev = new NavigateCommand(this, ViewType.FishDetail, (index < 0 ? null : fishes.ElementAtOrDefault(index - 1)) ?? CurrentItem, NavigationSourceType.Default);
            C_Next = new NavigateCommand(this, ViewType.FishDetail, (index < 0 ? null : fishes.ElementAtOrDefault(index + 1)) ?? CurrentItem, NavigationSourceType.Default);
        }

        /// <summary>
        /// Opens the legislation view for the same fish.
        /// </summary>
        private void DoOpenLegislation(object obj)
        {
            Navigate(ViewType.Legislation, CurrentItem);
        }
        #endregion
    }
}
