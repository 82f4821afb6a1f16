/*
 * Plain settings object for a snackbar: a custom-style flag, int text and action colours, a string
 * background colour and a bottom margin.
 */
namespace Zaldenia.Android.Base.UI.Snackbar
{
    public class SnackbarStyle
    {

        public bool CustomStyle { get; set; }
        public int TextColor { get; set; }
        public int ActionTextColor { get; set; }
        public string BackgroundColor { get; set; }
        public int MarginBottom { get; set; }
    }
}
