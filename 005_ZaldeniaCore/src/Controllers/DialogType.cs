/*
 * The kinds of dialog an alert request can ask for, and the handler type for those requests.
 */
namespace Zaldenia.Core.Controllers
{
    public enum DialogType
    {
        OkDialog,
        OkCancelDialog,
        MultipleItemsDialog,
        Custom
    }

    public delegate void DialogRequestEventHandler(object sender, DialogRequestEventArgs e);
}
