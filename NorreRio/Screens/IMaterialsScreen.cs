/*
 * Declares the calls on a materials screen: binding a List<JobMaterial>, selecting, adding and
 * refreshing materials, item code and quantity fields, job details, the serial/batch button, and
 * switches that lock editing or item picking.
 */
namespace NorreRio.Screens
{
    using System.Collections.Generic;
    using AppLogicBaseCustomization;
    using AppLogicBaseInterfaces;
    using BXMWDalc;
    using BradeRex;

    public interface IMaterialsScreen : IBXMWScreenBase, IMScreenServices, IMScreenCustomizationServices
    {
        void SelectItem(JobMaterial material);
        void ClearItemCodeField();
        void FocusOnItemCodeField();
        void ClearQuantityField();
        void FocusOnQuantityfield();
        void UpdateMaterialOnScreen();
        void AddMaterialToJob(JobMaterial newMaterial);
        void CloseScreen();
        void SetItemCodeField(string itemCode);
        void DisableControlsInViewMode();
        void SetListDataSource(List<JobMaterial> dataSource);
        void SetInformationTextBoxes(Job job);
        void RefreshUIFields();
        void RefreshUIFieldsOfMaterial(JobMaterial material);
        /// <summary>
        /// Takes a bool, so the same call both enables and disables the button.
        /// </summary>
        void SetSerialBatchButtonEnabled(bool enabled);
        void DisableItemPicking();
    }
}
