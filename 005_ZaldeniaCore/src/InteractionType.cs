/*
 * Kinds of device interaction. Values follow declaration order from 0, so inserting a member in
 * the middle shifts the numbers of all later members.
 */
namespace Zaldenia.Core
{
    public enum InteractionType
    {
        Mail,
        Url,
        Share,
        Call,
        Map,
        Pdf,
        Calendar,
        Media,
        Video,
        Print,
        Rate,
        RequestPermission,
        Snackbar,
        OpenApp,
        GetAvailableBioMetrics,
        AuthenticateWithBiometrics,
		ActionSheet,
		CancelBiometrics
	}
}
