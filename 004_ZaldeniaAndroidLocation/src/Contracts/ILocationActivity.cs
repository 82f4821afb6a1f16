/*
 * Lets callers set up, start and stop an activity's location tracking.
 */
namespace Zaldenia.Android.Location.Contracts
{
    public interface ILocationActivity
    {
        void InitializeLocationPermission();
        void StartLocationManager();
        void StopLocationManager();
    }
}
