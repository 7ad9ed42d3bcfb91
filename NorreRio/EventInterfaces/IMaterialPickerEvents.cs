/*
 * Declares the event methods for a material picker: lifecycle and timeout hooks, warehouse entry
 * by scan or CFL, and adding or selecting an item.
 */
namespace NorreRio.EventInterfaces
{
    using NorreRio.Screens;
    using BradeRex;

    public interface IMaterialPickerEvents
    {
        void OnLoad();
        void OnTimeOut();
        void OnUnload();
        void OnTextWarehouseScanned(string whCode);
        void OnWarehouseCFLClicked();
        void OnCancelPressed();
        void OnAddPressed(string itemCode);
        void OnMaterialSelect(Item material);
    }
}
