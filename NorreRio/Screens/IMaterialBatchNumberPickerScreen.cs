/*
 * Declares the calls on a screen for picking batches of a material: batch number and quantity
 * fields, selected against total quantity with unit, selection, list binding, material details,
 * and view-mode locking.
 */
namespace NorreRio.Screens
{
    using System.Collections.Generic;
    using AppLogicBaseCustomization;
    using AppLogicBaseInterfaces;
    using BXMWDalc;
    using BradeRex;

    public interface IMaterialBatchNumberPickerScreen : IBXMWScreenBase, IMScreenServices, IMScreenCustomizationServices
    {
        void ClearBatchNumberField();
        void FocusOnBatchNumberField();
        void ClearBatchQuantityField();
        void FocusOnBatchQuantityField();
        void SetBatchQuantityField(decimal quantity);
        void UpdateQuantityFields(decimal selectedQuantity, decimal totalQuantity, string uom);
        void SelectSerialBatchItem(SerialBatchNumber item);
        void CloseScreen();
        void DisableControlsInViewMode();
        /// <summary>
        /// Takes the available SerialBatchNumber list and the material's JobSerialBatch list
        /// together, so both are bound in a single call.
        /// </summary>
        void SetListDataSource(List<SerialBatchNumber> dataSource, List<JobSerialBatch> materialBatches);
        void SetInformationTextBoxes(JobMaterial material);
    }
}
