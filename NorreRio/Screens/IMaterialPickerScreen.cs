/*
 * Declares the calls on a material picker screen, which is also an IChooserParent: filling and
 * focusing the warehouse, binding a List<Item>, clearing the focused item, and closing.
 */
namespace NorreRio.Screens
{
    using System.Collections.Generic;
    using AppLogicBaseCustomization;
    using AppLogicBaseInterfaces;
    using BXMWDalc;
    using BradeRex;

    public interface IMaterialPickerScreen : IBXMWScreenBase, IMScreenServices, IMScreenCustomizationServices, IChooserParent
    {
        void FillWarehouseField(Warehouse wh);
        void FocusOnWarehouseField();
        void CloseScreen();
        void SetListDataSource(List<Item> items);
        void ClearFocusedItem();
    }
}
