/*
 * Settings passed to IResizer.ResizeImage; Quality starts at 1.
 */
namespace Zaldenia.Core.BL.Helpers
{
    public class ResizeOptions
    {
        public float? Contrast { get; set; }
        public float Quality { get; set; } = 1;
        public bool Grayscale { get; set; }
        public int? MaxHeight { get; set; }
        public int? MaxWidth { get; set; }
        public int? MaxSize { get; set; }

        /// <summary>
        /// Only contrast or maximum size count here; setting just MaxWidth, MaxHeight, Grayscale or
        /// Quality still gives false.
        /// </summary>
        public bool HasOptions => Contrast.HasValue || MaxSize.HasValue;
	}
}
