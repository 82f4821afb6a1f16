/*
 * Shows one picture: a Fish parameter supplies its first display image and its upper-cased list
 * title, a string parameter is used as the image URL with an empty title, and any other parameter
 * leaves both unchanged.
 */
using Zaldenia.Core.Attributes;
using Vissengids.Core.BL;

namespace Vissengids.Core.ViewModels.Fishes
{
    [ViewType(ViewType.FishPicture)]
    public class FishPictureViewModel : AppViewModel
    {
        public string ImgUrl { get; set; }

        protected override void SetParameter(object parameter)
        {
            var item = parameter as Fish;
            if (item != null)
            {
                ImgUrl = item.DisplayImage1Url;
                Title = item.ListDisplayTitle.ToUpper();
                return;
            }
            var path = parameter as string;
            if (path != null)
            {
                ImgUrl = path;
                Title = "";
            }
        }
    }
}
