/*
 * Declares the event methods for picking serial numbers of a material: scanning or selecting a
 * number, deleting, processing the selection, cancelling, and lifecycle hooks.
 */
namespace NorreRio.EventInterfaces
{
    using BradeRex;

    public interface IMaterialSerialNumberPickerEvents
    {
        void OnDeletePressed();
        void OnLoad();
        void OnProcessSelectedNumbers();
        void OnSerialNumberSelect(SerialBatchNumber serialBatchItem);
        void OnSerialNumberScanned(string serialNumber);
        void OnTimeOut();
        void OnUnload();
        void OnCancelPressed();
    }
}
