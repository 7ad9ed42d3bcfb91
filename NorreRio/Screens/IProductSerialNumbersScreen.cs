/*
 * Declares the calls on a product serial numbers screen, which is also an IMessageBoxParent:
 * adding, removing, refreshing and selecting JobSerialBatch items, the serial number field,
 * quantity display, job details, and view-mode locking.
 */
namespace NorreRio.Screens
{
    using System;
    using System.Collections.Generic;
    using AppLogicBaseCustomization;
    using AppLogicBaseInterfaces;
    using BradeRex;

    public interface IProductSerialNumbersScreen : IBXMWScreenBase, IMScreenServices, IMScreenCustomizationServices, IMessageBoxParent
    {
        void ClearSerialNumberField();
        void FocusOnSerialNumberField();
        /// <summary>
        /// Quantities here are Int32, while IProductBatchNumbersScreen.UpdateQuantityFields takes
        /// decimal values.
        /// </summary>
        void UpdateQuantityFields(Int32 completedQuantity, Int32 totalCompletedQuantity, string uom);
        void SelectSerialBatchItem(JobSerialBatch item);
        void CloseScreen();
        void AddSerialNumberItem(JobSerialBatch item);
        void RemoveSerialNumberItem(JobSerialBatch SelectedSerialItem);
        void RefreshSerialNumberItem(JobSerialBatch SelectedSerialItem);
        void DisableControlsInViewMode();
        void SetListDataSource(List<JobSerialBatch> dataSource);
        void SetInformationTextBoxes(Job job);
    }
}
