/*
 * Declares the calls on a resource picker screen: binding a resource list, setting the three
 * filter flags and the filter text, selecting a resource, setup, and closing.
 */
namespace NorreRio.Screens
{
    using System.Collections.Generic;
    using AppLogicBaseCustomization;
    using AppLogicBaseInterfaces;
    using BXMWDalc;
    using BradeRex;

    public interface IResourcePickerScreen : IBXMWScreenBase, IMScreenServices, IMScreenCustomizationServices
    {
        void CloseScreen();
        void SetListDataSource(List<ProductionOrderResource> items);
        void SetFilters(bool today, bool myStartedJobs, bool myTasks);
        /// <summary>
        /// Takes the same parameters as IResourcePickerEvents.OnSetup, so a setup can be handed on
        /// unchanged.
        /// </summary>
        void SetupEvent(IChooserParent parentScreen, ProductionOrderResource selectedResource, string filterString);

        void SelectResource(ProductionOrderResource resource);
        void SetFilterString(string filterString);
    }
}
