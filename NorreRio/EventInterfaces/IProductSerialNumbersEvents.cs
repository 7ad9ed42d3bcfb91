/*
 * Declares the event methods for product serial numbers: scanning, deleting, changing the selected
 * JobSerialBatch, finishing or cancelling, and lifecycle hooks; OnUpdateSerialQty takes an int
 * button.
 */
namespace NorreRio.EventInterfaces
{
    using BradeRex;

    public interface IProductSerialNumbersEvents
    {
        void OnCancelPressed();
        void OnDeletePressed();
        void OnDonePressed();
        void OnLoad();
        void OnSelectedSerialNumberChanged(JobSerialBatch serialItem);
        void OnSerialNumberScanned(string serialNumber);
        void OnTimeOut();
        void OnUnload();
        void OnUpdateSerialQty(int button);
    }
}
