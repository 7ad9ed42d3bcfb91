/*
 * Declares the event methods for starting a job: resource and asset entry by scan or CFL, starting
 * a job or a setup, logout, and lifecycle hooks.
 */
namespace NorreRio.EventInterfaces
{
    public interface IStartJobEvents
    {
        void OnLoad();
        void OnLogout();
        void OnResourceIDScanned(string resourceID);
        void OnStartJobPressed();
        void OnStartSetupPressed();
        void OnTimeOut();
        void OnUnload();
        void OnAssetCFLClicked();
        void OnAssetCodeScanned(string assetCode);
        void OnResourceCFLClicked();
    }
}
