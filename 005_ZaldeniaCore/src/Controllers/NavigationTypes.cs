/*
 * Declares the handler signatures for navigation, back-request and interaction-request events,
 * plus enums naming where a navigation starts from and what kind of back step is asked for.
 */
namespace Zaldenia.Core.Controllers
{
    public delegate void NavigationEventHandler(object sender, NavigationEventArgs e);
    public delegate void BackRequestEventHandler(object sender, BackRequestEventArgs e);
    public delegate void InteractionRequestEventHandler(object sender, InteractionRequestEventArgs e);

    public enum NavigationSourceType
    {
        Default,
        Menu,
        Home,
        Popup,
		Splash,
		RightMenu,
		Custom,
		RestartApp,
        PopupClose,
		Wizard,
        Dialog,
        ClearBackStack,
        StartNewActivity,
    }

    public enum BackRequestType
    {
        Default,
        PopupClose,
        BackToMain,
        BackToViewType,
        System
    }
}
