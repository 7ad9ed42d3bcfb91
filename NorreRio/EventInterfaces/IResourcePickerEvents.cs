/*
 * Declares the event methods for choosing a production order resource: setup with a chooser
 * parent, an initial selection and filter text, then find, refresh with filter flags, selection,
 * confirmation and cancelling.
 */
namespace NorreRio.EventInterfaces
{
    using NorreRio.Screens;
    using BradeRex;

    public interface IResourcePickerEvents
    {
        void OnLoad();
        void OnTimeOut();
        void OnUnload();
        void OnCancelPressed();
        void OnSelectPressed();
        void OnResourceSelect(ProductionOrderResource resource);
        void OnSetup(IChooserParent parentScreen, ProductionOrderResource selectedResource, string filterString);
        void OnFindText(string filterString);
        /// <summary>
        /// The three flags arrive with the filter text and match the three flags that
        /// IResourcePickerScreen.SetFilters takes.
        /// </summary>
        void OnRefreshPressed(bool today, bool myJobs, bool myTasks, string filterString);
        void OnSelectedResourceChanged(ProductionOrderResource resource);
    }
}
