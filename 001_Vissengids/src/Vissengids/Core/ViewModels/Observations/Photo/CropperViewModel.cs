using Zaldenia.Core.Attributes;
using Zaldenia.Core.Commands;

namespace Vissengids.Core.ViewModels.Observations.Photo
{
	/// <summary>
	/// View model for cropping an image
	/// </summary>
	[ViewType(ViewType.ImageCropper)]
    public class CropperViewModel : Photo.BaseCropperViewModel
    {
		public CropperViewModel() : base(true) { }
    }
}
