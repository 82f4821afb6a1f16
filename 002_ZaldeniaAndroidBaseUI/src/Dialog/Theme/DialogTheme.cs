/*
 * Colours and a 0 to 100 transparency percentage that the base dialogs read at construction.
 */
using Android.Graphics;

namespace Zaldenia.Android.Base.UI.Dialog.Theme
{
    public class DialogTheme
    {
        public virtual Color MainColor { get; set; } = Color.White;

        public virtual Color BackgroundColor { get; set; } = Color.Black;

        public virtual int Alpha { get; set; } = 50;
    }
}
