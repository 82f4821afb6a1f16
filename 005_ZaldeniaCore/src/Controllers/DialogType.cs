namespace Zaldenia.Core.Controllers
{
    public enum DialogType
    {
        OkDialog,
        OkCancelDialog,
        MultipleItemsDialog,
        Custom
    }

    public delegate void DialogRequestventHandler(object sender, DialogRequestEventArgs e);
}
