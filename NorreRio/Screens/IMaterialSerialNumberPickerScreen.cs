/*
 * Declares the calls on a screen for picking serial numbers of a material: clearing and focusing
 * the number field, quantity display, selection, list binding, material details, and view-mode
 * locking.
 */
namespace NorreRio.Screens
{
    using System.Collections.Generic;
    using AppLogicBaseCustomization;
    using AppLogicBaseInterfaces;
    using BXMWDalc;
    using BradeRex;

    public interface IMaterialSerialNumberPickerScreen : IBXMWScreenBase, IMScreenServices, IMScreenCustomizationServices
    {
        void ClearSerialNumberField();
        void FocusOnSerialNumberField();
        /// <summary>
        /// Quantities are int here, whereas IMaterialBatchNumberPickerScreen.UpdateQuantityFields
        /// takes decimal.
        /// </summary>
        void UpdateQuantityFields(int selectedQuantity, int totalQuantity, string uom);
        void SelectSerialBatchItem(SerialBatchNumber item);
        void CloseScreen();
        void DisableControlsInViewMode();
        void SetListDataSource(List<SerialBatchNumber> serialItems);
        void SetInformationTextBoxes(JobMaterial currentMaterial);
    }
}
