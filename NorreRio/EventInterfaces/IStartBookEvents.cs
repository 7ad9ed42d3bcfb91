/*
 * Declares the event methods for starting an hours booking: resource and asset entry by scan or
 * CFL, booking hours, logout, and lifecycle hooks.
 */
namespace NorreRio.EventInterfaces
{
    public interface IStartBookEvents
    {
        void OnLoad();
        void OnUnload();
        void OnLogout();
        void OnResourceIDScanned(string resourceID);
        void OnBookHoursPressed();
        void OnTimeOut();
        void OnAssetCFLClicked();
        void OnAssetCodeScanned(string assetCode);
        void OnResourceCFLClicked();
    }
}
