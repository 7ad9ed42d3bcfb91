/*
 * Declares the event methods for product batch numbers: scanning, adding, updating, deleting and
 * autopicking batch entries with decimal quantities, selecting a JobSerialBatch, finishing or
 * cancelling, and lifecycle hooks.
 */
namespace NorreRio.EventInterfaces
{
    using BradeRex;

    public interface IProductBatchNumbersEvents
    {
        void OnAddPressed(decimal quantity);
        void OnBatchNumberScanned(string batchNumber);
        void OnCancelPressed();
        void OnDeletePressed();
        void OnDonePressed();
        void OnAutopickPressed();
        void OnLoad();
        void OnSetSelectedItem(JobSerialBatch item);
        void OnTimeOut();
        void OnUnload();
        void OnUpdatePressed(decimal quantity);
        /// <summary>
        /// Takes an int button number, the same type IMessageBoxParent.SetMessageBoxAnswer
        /// receives.
        /// </summary>
        void OnUpdateBatchQty(int button);
    }
}
