/*
 * Screen identifiers; activities declare theirs with the ViewType attribute, as Main and Splash
 * do.
 */
namespace Vissengids.Core
{
    public enum ViewType
    {
        Splash, Main, FishDetail, Legislation, Html, Identification, IdentificationQuestion, FishPicture, Url, ImageCropper, ObservationList, ObservationDetail, ObservationLoader, ObservationResult, AcceptTerms
    }
}
