/*
 * Declares the calls on a product batch numbers screen, which is also an IMessageBoxParent:
 * adding, removing, refreshing and selecting JobSerialBatch items, batch number and quantity
 * fields, quantity display, job details, and view-mode locking.
 */
namespace NorreRio.Screens
{
    using System.Collections.Generic;
    using AppLogicBaseCustomization;
    using AppLogicBaseInterfaces;
    using BradeRex;

    public interface IProductBatchNumbersScreen : IBXMWScreenBase, IMScreenServices, IMScreenCustomizationServices, IMessageBoxParent
    {
        void ClearBatchNumberField();
        void FocusOnBatchNumberField();
        void SelectSerialBatchItem(JobSerialBatch item);
        void CloseScreen();
        void AddBatchNumberItem(JobSerialBatch item);
        void RemoveBatchNumberItem(JobSerialBatch item);
        void RefreshBatchNumberItem(JobSerialBatch item);
        void ClearBatchQuantityField();
        void FocusOnBatchQuantityField();
        /// <summary>
        /// Quantities here are decimal, while IProductSerialNumbersScreen.UpdateQuantityFields
        /// takes Int32 values.
        /// </summary>
        void UpdateQuantityFields(decimal completedQuantity, decimal totalCompletedQuantity, string uom);
        void DisableControlsInViewMode();
        void SetListDataSource(List<JobSerialBatch> dataSource);
        void SetInformationTextBoxes(Job job);
    }
}
