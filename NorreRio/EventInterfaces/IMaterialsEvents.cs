/*
 * Declares the event methods for a materials list: activation and lifecycle hooks, item entry by
 * scan or CFL, focus changes, serial/batch entry, and adding or updating a quantity.
 */
namespace NorreRio.EventInterfaces
{
    using NorreRio.Screens;
    using BradeRex;

    public interface IMaterialsEvents
    {
        void OnActivate();

        /// <summary>
        /// The quantity is a decimal with no range set here, so any check on it is up to the
        /// implementer.
        /// </summary>
        void OnAddSelectedItem(decimal quantity);

        void OnCancelPressed();

        void OnDonePressed();

        void OnFocusedMaterialChanged(JobMaterial material);

        void OnLoad();

        void OnSerialBatchPressed();

        void OnTextItemScanned(string itemCode);

        void OnItemCFLClicked();
 
        void OnTimeOut();

        void OnUnload();

        void OnUpdateSelectedItem(decimal quantity);
    }
}
