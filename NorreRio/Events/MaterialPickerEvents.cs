/*
 * Lets the user pick a warehouse and then an item in it, either to record the selection or to add
 * the item as a new material to AL.CurrentJob. A warehouse is chosen by scan, by the chooser
 * screen, or automatically when the server reports exactly one. Choosing one loads its items into
 * the list through GetItemsInSelectedWarehouse. The warehouse list is fetched again on load, on
 * every non-empty scan and on every chooser click, replacing AvailableWarehouses each time. Adding
 * needs a non-empty item code not already on the job, the CanInsertNewMaterialsIntoPOs setting and
 * a selected warehouse.
 */
using System;
using System.Collections.Generic;
using NorreRio.EventInterfaces;
using NorreRio.Screens;
using BradeRex;
using AppLogicBaseCustomization;

namespace NorreRio.Events
{
    public class MaterialPickerEvents : EventsBase, IMaterialPickerEvents
    {
        protected new IMaterialPickerScreen Screen
        {
            get { return (IMaterialPickerScreen)base.Screen; }
        }

        #region Members

        /// <summary>
        /// Holds the last warehouse list from the server; each query replaces it rather than
        /// merging.
        /// </summary>
        private List<Warehouse> AvailableWarehouses { get; set; }

        /// <summary>
        /// Null until a warehouse is chosen, and set back to null after an empty or unmatched scan;
        /// OnAddPressed refuses to add while it is null.
        /// </summary>
        private Warehouse SelectedWarehouse { get; set; }

        private List<Item> AvailableMaterials { get; set; }

        /// <summary>
        /// Set only by OnMaterialSelect and exposed under the name SelectedMaterial through the
        /// CustomExposedProperty attribute; nothing else here reads it.
        /// </summary>
        [CustomExposedProperty("SelectedMaterial")]
        private Item SelectedMaterial { get; set; }

        #endregion

        public MaterialPickerEvents(IMaterialPickerScreen screen)
            : base(screen)
        {
        }

        public override void OnLoad()
        {
            try
            {
                base.OnLoad();

                using (MWService service = new MWService())
                {
                    this.AvailableWarehouses = service.Instance.QueryAvailableWarehouses(BLRequestCtx);

                    // Only a single available warehouse is auto-selected; with none or several,
                    // the user must scan or choose one.
                    if (this.AvailableWarehouses.Count == 1)
                    {
                        this.SelectedWarehouse = this.AvailableWarehouses[0];
                        this.Screen.FillWarehouseField(this.SelectedWarehouse);
                        this.GetItemsInSelectedWarehouse();
                    }
                }
            }
            catch (Exception ex)
            {
                UI.HandleException(ex);
            }
        }

        public override void OnUnload()
        {
            try
            {
                base.OnUnload();
            }
            catch (Exception ex)
            {
                this.UI.HandleException(ex);
            }
        }

        public void OnTextWarehouseScanned(string whCode)
        {
            try
            {
                this.Screen.ClearFocusedItem();

                // An empty scan only unselects the warehouse; the item list already shown is kept.
                if (string.IsNullOrEmpty(whCode))
                {
                    this.SelectedWarehouse = null;
                    this.Screen.FillWarehouseField(null);
                }
                else
                {
                    using (MWService service = new MWService())
                    {
                        this.AvailableWarehouses = service.Instance.QueryAvailableWarehouses(BLRequestCtx);

                        bool foundWarehouse = false;

                        foreach (Warehouse warehouse in this.AvailableWarehouses)
                        {
                            // Codes must match exactly through string.Equals, so case and extra
                            // spaces count, and the first match wins.
                            if (warehouse.Code.Equals(whCode))
                            {
                                this.SelectedWarehouse = warehouse;
                                this.Screen.FillWarehouseField(warehouse);
                                foundWarehouse = true;
                                this.GetItemsInSelectedWarehouse();
                                break;
                            }
                        }

                        // An unmatched code clears both the selection and the item list and
                        // returns focus to the warehouse field before the error is shown.
                        if (!foundWarehouse)
                        {
                            this.SelectedWarehouse = null;
                            this.Screen.FillWarehouseField(null);
                            this.Screen.SetListDataSource(new List<Item>());
                            this.Screen.FocusOnWarehouseField();
                            this.ShowErrorMessage(NorreRio.LR.PleaseSelectAValidWarehouseFirst);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.UI.HandleException(ex);
            }
        }

        public void OnWarehouseCFLClicked()
        {
            try
            {
                using (MWService service = new MWService())
                {
                    this.AvailableWarehouses = service.Instance.QueryAvailableWarehouses(BLRequestCtx);
                    // Opens the chooser over this screen with the fresh warehouse list, passing
                    // the Warehouse kind and its name.
                    this.UI.NewSimpleChooserScreen(this.Screen, this.AvailableWarehouses, null, SimpleChooserKind.Warehouse,
                        SimpleChooserKind.Warehouse.ToString());
                }
            }
            catch (Exception ex)
            {
                this.UI.HandleException(ex);
            }
        }

        /// <summary>
        /// Callers set SelectedWarehouse first, since its code is passed to the query. A null or
        /// empty result binds an empty list, so the previous warehouse's items do not stay on
        /// screen.
        /// </summary>
        private void GetItemsInSelectedWarehouse()
        {
            try
            {
                using(MWService service = new MWService())
                {
                    this.AvailableMaterials = service.Instance.QueryAvailableItemsInWarehouse(BLRequestCtx, SelectedWarehouse.Code);

                    if (this.AvailableMaterials != null && this.AvailableMaterials.Count > 0)
                    {
                        this.Screen.SetListDataSource(this.AvailableMaterials);
                    }
                    else
                    {
                        this.Screen.SetListDataSource(new List<Item>());
                    }
                }   
            }
            catch (Exception ex)
            {
                this.UI.HandleException(ex);
            }
        }

        public void OnCancelPressed()
        {
            try
            {
                this.Screen.CloseScreen();
            }
            catch (Exception ex)
            {
                this.UI.HandleException(ex);
            }
        }

        public void OnAddPressed(string itemCode)
        {
            try
            {
                // A null or empty code does nothing and shows no message.
                if (!string.IsNullOrEmpty(itemCode))
                {
                    // A material with the same item code already on the job only triggers a
                    // warning, so this path adds each code at most once.
                    foreach (JobMaterial jobMaterial in AL.CurrentJob.Materials)
                    {
                        if (jobMaterial.ItemCode.Equals(itemCode))
                        {
                            this.ShowWarningMessage(NorreRio.LR.ItemIsAlreadyAdded);
                            return;
                        }
                    }

                    if (AL.Configuration.CanInsertNewMaterialsIntoPOs)
                    {
                        if (this.SelectedWarehouse == null)
                        {
                            this.ShowErrorMessage(NorreRio.LR.PleaseSelectAValidWarehouseFirst);
                            return;
                        }

                        using (MWService service = new MWService())
                        {
                            // The item is looked up again by code rather than taken from the list,
                            // so a code unknown to the server is rejected with that code shown.
                            Item item = service.Instance.GetItemByItemCode(BLRequestCtx, itemCode);
                            if (item == null)
                            {
                                this.ShowErrorMessage(NorreRio.LR.InvalidItemCode, itemCode);
                                return;
                            }

                            // The new material starts with zero planned and actual quantity, no
                            // serial or batch numbers, the IsNew flag and the selected warehouse's
                            // code.
                            JobMaterial jobMaterial = new JobMaterial();

                            jobMaterial.InventoryUoM = item.UoM;
                            jobMaterial.IsNew = true;
                            jobMaterial.IsBatch = item.IsBatch;
                            jobMaterial.IsSerial = item.IsSerial;
                            jobMaterial.ItemCode = item.Code;
                            jobMaterial.ItemName = item.Name;
                            jobMaterial.PlannedQuantity = 0;
                            jobMaterial.Quantity = 0;
                            jobMaterial.SerialBatchNumbers = new List<JobSerialBatch>();
                            jobMaterial.WarehouseCode = this.SelectedWarehouse.Code;

                            AL.CurrentJob.Materials.Add(jobMaterial);

                            // The screen closes only after a successful add; every rejection keeps
                            // it open.
                            this.Screen.CloseScreen();
                        }
                    }
                    else
                    {
                        this.ShowErrorMessage(NorreRio.LR.InsertNewMaterialNotAllowed);
                    }
                }
            }
            catch (Exception ex)
            {
                this.UI.HandleException(ex);
            }
        }

        public void OnMaterialSelect(Item material)
        {
            try
            {
                // Only stores the selection; adding is done through OnAddPressed with an item
                // code.
                SelectedMaterial = material;
            }
            catch (Exception ex)
            {
                UI.HandleException(ex);
            }
        }
    }
}
