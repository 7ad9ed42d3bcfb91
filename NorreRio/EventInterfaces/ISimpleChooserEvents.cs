/*
 * Declares the event methods for a generic chooser over an untyped IList: setup, search text
 * changes, selecting an item, cancelling, and lifecycle hooks.
 */
namespace NorreRio.EventInterfaces
{
    using NorreRio.Screens;
    using System.Collections;

    public interface ISimpleChooserEvents
    {
        void OnActivate();
        void OnCancelPressed();
        void OnDataSelect(object item);
        void OnLoad();
        void OnSearchTextChanged(string text);
        /// <summary>
        /// The string id matches the id that IChooserParent.OnItemReceivedFromChooser takes
        /// together with the chosen object.
        /// </summary>
        void OnSetup(IChooserParent parentScreen, IList dataSource, object focusedItem, SimpleChooserKind kind, string id);
        void OnTimeOut();
        void OnUnload();
    }
}
