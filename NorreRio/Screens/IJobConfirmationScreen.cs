/*
 * Declares the calls on a job confirmation screen, which is also an IMessageBoxParent: caption and
 * done-button text, view-mode locking, clearing the employee at logout, summary boxes, and hiding
 * single fields.
 */
namespace NorreRio.Screens
{
    using System;
    using AppLogicBaseCustomization;
    using AppLogicBaseInterfaces;
    using BXMWDalc;
    using BradeRex;

    public interface IJobConfirmationScreen : IBXMWScreenBase, IMScreenServices, IMScreenCustomizationServices, IMessageBoxParent
    {
        void CloseScreen();
        void ClearEmployeeOnLogout();
        void SetCaption(string caption);
        void SetDoneButtonText(string captionID);
        void DisableControlsInViewMode();
        /// <summary>
        /// Counts arrive as Int32 and quantities as decimal, each with its unit of measure, so the
        /// screen only shows values worked out before the call.
        /// </summary>
        void SetInformationTextBoxes(Job job, decimal productQuantity, decimal resourceQuantity, string productUoM, string resourceUoM, Int32 serialNumbersCount, Int32 batchNumbersCount, Int32 byProductsCount, Int32 materialsCount);
        void HideProductField();
        void HideSerialBatchField();
        void HideMaterialsField();
        void HideByProductsField();
    }
}
