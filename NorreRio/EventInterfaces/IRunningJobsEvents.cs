/*
 * Declares the event methods for a running jobs list: activation and lifecycle hooks, resource
 * entry by scan or selection, starting, breaking or stopping the selected job, and logout.
 */
namespace NorreRio.EventInterfaces
{
    public interface IRunningJobsEvents
    {
        void OnActivate();
        void OnBreakSelectedJob();
        void OnLoad();
        void OnLogout();
        void OnResourceIDScanned(string resourceID);
        void OnResourceSelect(string resourceID);
        void OnStartClick();
        void OnStopSelectedJob();
        void OnTimeOut();
        void OnUnload();
    }
}
