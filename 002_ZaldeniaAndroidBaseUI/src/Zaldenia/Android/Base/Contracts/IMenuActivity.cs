/*
 * An activity with a menu that shows the screens it navigates to as fragments.
 */
namespace Zaldenia.Android.Base.Contracts
{
    public interface IMenuActivity
    {
        IBaseFragment CurrentFragment { get; set; }

        void OnNavigation(IBaseFragment fragment, string title);
    }
}
