/*
 * Lets shared code ask a platform implementation to start one of the listed activities from a
 * parent activity.
 */
namespace Eldavel.Mobile.Shared.Droid
{
    public enum ActivityList
    {
        Synchronisation = 0,
        Main = 1
    }

    public interface ISyncActivity
    {
        void StartAct(Android.App.Activity parentActivity, ActivityList activityToStart);
    }
}
