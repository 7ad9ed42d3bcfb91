/*
 * Declares the calls on a by-products screen: binding a List<JobProduct>, selecting, adding and
 * refreshing products, clearing and focusing the code and quantity fields, filling job details,
 * and locking controls in view mode.
 */
namespace NorreRio.Screens
{
    using System.Collections.Generic;
    using AppLogicBaseCustomization;
    using AppLogicBaseInterfaces;
    using BXMWDalc;
    using BradeRex;

    public interface IByProductsScreen : IBXMWScreenBase, IMScreenServices, IMScreenCustomizationServices
    {
        void SelectProduct(JobProduct product);
        void ClearProductCodeField();
        void FocusOnProductCodeField();
        void ClearQuantityField();
        void FocusOnQuantityfield();
        void UpdateProductsOnScreen();
        void AddProductToJob(JobProduct newProduct);
        void SetProductCodeField(string productCode);
        void CloseScreen();
        void DisableControlsInViewMode();
        void SetListDataSource(List<JobProduct> dataSource);
        /// <summary>
        /// Takes the whole Job, so the implementer chooses which of its fields to show.
        /// </summary>
        void SetInformationTextBoxes(Job job);
        void RefreshByProductQuantity(JobProduct prod);
    }
}
