/*
 * A loader overlay whose Text property passes every assignment to OnUpdate, which does nothing
 * here; subclasses override it to show the text.
 */
using Android.Content;
using Zaldenia.Android.Base.UI.Dialog.Theme;

namespace Zaldenia.Android.Base.UI.Dialog
{
    public class CoreLoaderDialog : LoaderDialog
    {
        public CoreLoaderDialog(Context context) : base(context)
        {
        }

        public CoreLoaderDialog(Context context, DialogTheme theme) : base(context, theme)
        {
        }

        public virtual void OnUpdate(string text)
        {
          
        }

        private string _text;
        public string Text
        {
            get => _text;
            set
            {
                _text = value;
                OnUpdate(_text);
            }
        }
    }
}
