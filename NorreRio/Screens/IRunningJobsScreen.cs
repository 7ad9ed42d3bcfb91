/*
 * Declares the calls on a running jobs screen: binding the resource list, selecting, clearing and
 * focusing a resource, enabling the start button, clearing the employee at logout, and closing.
 */
namespace NorreRio.Screens
{
    using System.Collections.Generic;
    using AppLogicBaseCustomization;
    using AppLogicBaseInterfaces;
    using BradeRex;

    public interface IRunningJobsScreen : IBXMWScreenBase, IMScreenServices, IMScreenCustomizationServices
    {
        void ClearEmployeeOnLogout();
        void SelectResource(ProductionOrderResource resource);
        void ClearResource();
        void FocusOnResource();
        void CloseScreen();
        void SetStartJobButtonEnabled(bool enabled);
        void SetListDataSource(List<ProductionOrderResource> dataSource);
    }
}
