/*
 * Declares the calls on a generic chooser screen: the initial data, focused item and kind, then a
 * filtered list with its focused item.
 */
namespace NorreRio.Screens
{
    using System;
    using AppLogicBaseCustomization;
    using AppLogicBaseInterfaces;
    using BXMWDalc;
    using BradeRex;
    using System.Collections;

    public interface ISimpleChooserScreen : IBXMWScreenBase, IMScreenServices, IMScreenCustomizationServices
    {
        void SetDefaults(IList dataSource, object focusedItem, SimpleChooserKind kind);
        /// <summary>
        /// Takes no kind parameter, unlike SetDefaults.
        /// </summary>
        void SetFilteredList(IList dataSource, Object focusedItem);
    }
}
