/*
 * Declares the calls on a job start screen, which is also an IChooserParent; its members match
 * IStartBookScreen one for one, with only the comment parameter named differently.
 */
namespace NorreRio.Screens
{
    using AppLogicBaseCustomization;
    using AppLogicBaseInterfaces;
    using BradeRex;

    public interface IStartJobScreen : IBXMWScreenBase, IMScreenServices, IMScreenCustomizationServices, IChooserParent
    {
        void SetCancelButtonCaption(bool comesFromRunningJobsScreen);
        void CloseScreen();
        void FocusOnResourceField();
        void ClearEmployeeOnLogout();
        void FocusOnAssetField();
        void FillResourceField(ProductionOrderResource resource);
        /// <summary>
        /// The asset is passed as object, so the implementer decides which types it accepts.
        /// </summary>
        void FillAssetField(object asset);
        void EnableAssetField(ResourceTypes resourceType);
        void DisableResourcePicking();
        void EnableCommentField(bool enabled);
        void FillCommentField(string note);
    }
}
