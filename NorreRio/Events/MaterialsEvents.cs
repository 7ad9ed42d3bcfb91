/*
 * Handles the materials screen, where consumed quantities for AL.CurrentJob's materials are
 * entered. A scanned item code selects the matching material or, when configuration allows, looks
 * the item up and appends it as a new zero-quantity material. Add and update change the selected
 * material's quantity. Unless SkipMaterialSerialBatchQuantitiesScreen is set, they then prepare
 * AL.SerialBatchPickerCurrentMaterial and AL.SerialBatchItems and open a serial or batch picker.
 * Done checks each material's serial or batch assignments against its quantity before opening the
 * job confirmation screen. Most handlers need SelectedMaterial, which is set only through focus
 * changes.
 */
using System;
using AppLogicBaseCustomization;
using AppLogicEnums;
using NorreRio.EventInterfaces;
using NorreRio.Screens;
using BradeRex;
using System.Collections.Generic;

namespace NorreRio.Events
{
    public class MaterialsEvents : EventsBase, IMaterialsEvents
    {
        protected new IMaterialsScreen Screen
        {
            get { return (IMaterialsScreen)base.Screen; }
        }

        /// <summary>
        /// Exposed under the name "SelectedMaterial"; null until OnFocusedMaterialChanged supplies
        /// a material.
        /// </summary>
        [CustomExposedProperty("SelectedMaterial")]
        private JobMaterial SelectedMaterial { get; set; }

        public MaterialsEvents(IMaterialsScreen screen)
            : base(screen)
        { }

        #region Override Table's Methods

        public override void OnLoad()
        {
            try
            {
                base.OnLoad();
                if (AL.CurrentJobBookingMode == BookingMode.View)
                {
                    Screen.DisableControlsInViewMode();
                }

                // Passes the job's own Materials list, the same list that scanned new materials
                // are appended to.
                Screen.SetListDataSource(AL.CurrentJob.Materials);
                Screen.SetInformationTextBoxes(AL.CurrentJob);

                // With the serial/batch step skipped by configuration, the button is disabled, and
                // the handlers below also skip the picker.
                Screen.SetSerialBatchButtonEnabled(!AL.Configuration.SkipMaterialSerialBatchQuantitiesScreen);
                
                // Disable item picking if the user is not allowed to insert new materials into the POs
                if (!AL.Configuration.CanInsertNewMaterialsIntoPOs)
                {
                    Screen.DisableItemPicking();
                }
            }
            catch (Exception e)
            {
                UI.HandleException(e);
            }
        }

        /// <summary>
        /// Rebinds and refreshes on activation, so the list reflects changes made while another
        /// screen, such as a picker, was on top.
        /// </summary>
        public void OnActivate()
        {
            Screen.SetListDataSource(AL.CurrentJob.Materials);
            Screen.RefreshUIFields();
        }

        public override void OnUnload()
        {
            try
            {
                base.OnUnload();
            }
            catch (Exception exception)
            {
                UI.HandleException(exception);
            }
        }

        #endregion

        #region Button Events

        /// <summary>
        /// Adds the entered quantity to the current one, whereas OnUpdateSelectedItem replaces it.
        /// </summary>
        public void OnAddSelectedItem(decimal quantity)
        {
            RefreshSelectedItem(quantity, false);
        }

        public void OnUpdateSelectedItem(decimal quantity)
        {
            RefreshSelectedItem(quantity, true);
        }

        /// <summary>
        /// Without a selection it shows an error and resets the input fields. Otherwise the
        /// quantity is added or replaced and clamped at zero, e.g. 5 plus -8 gives -3, stored as 0.
        /// </summary>
        private void RefreshSelectedItem(decimal quantity, bool isUpdate)
        {
            try
            {
                if (SelectedMaterial == null)
                {
                    ShowErrorMessage("PleaseSelectAMaterialFirst");
                    Screen.ClearItemCodeField();
                    Screen.FocusOnItemCodeField();
                    return;
                }

                if (isUpdate)
                {
                    SelectedMaterial.Quantity = quantity;
                }
                else
                {
                    SelectedMaterial.Quantity += quantity;
                }

                if (SelectedMaterial.Quantity < decimal.Zero)
                {
                    SelectedMaterial.Quantity = decimal.Zero;
                }

                Screen.RefreshUIFields();

                Screen.UpdateMaterialOnScreen();
                // The picker opens before the input fields are cleared. For a material that is
                // neither serial nor batch, HandleSerialBatchAdjusting only records it as the
                // picker material.
                if (!AL.Configuration.SkipMaterialSerialBatchQuantitiesScreen)
                    HandleSerialBatchAdjusting();

                Screen.ClearItemCodeField();
                Screen.ClearQuantityField();
                Screen.FocusOnItemCodeField();
            }
            catch (Exception e)
            {
                UI.HandleException(e);
            }
        }

        /// <summary>
        /// A serial material compares its quantity, truncated to int, with its number of serial
        /// entries: 3.7 with 3 serials needs no adjusting. A batch material compares the sum of its
        /// batch quantities with its quantity, e.g. 2 + 1.5 against 3.5 matches. Other materials
        /// always pass. A null SerialBatchNumbers list on a serial or batch material throws, and
        /// the caller's handler reports it.
        /// </summary>
        private bool IsMaterialNeedSerialBatchAdjusting(JobMaterial material)
        {
            if (material.IsSerial)
            {
                return ((int)material.Quantity != material.SerialBatchNumbers.Count);
            }
            else if (material.IsBatch)
            {
                decimal quantity = 0;
                foreach (var serialBatch in material.SerialBatchNumbers)
                {
                    quantity += serialBatch.Quantity;
                }
                return quantity != material.Quantity;
            }

            return false;
        }

        /// <summary>
        /// Publishes the selected material as AL.SerialBatchPickerCurrentMaterial and fills
        /// AL.SerialBatchItems with candidates for the picker that follows. Both steps use one
        /// service instance.
        /// </summary>
        private void HandleSerialBatchAdjusting()
        {
            AL.SerialBatchPickerCurrentMaterial = SelectedMaterial;

            using (MWService s = new MWService())
            {
                // Only either a batch number or a serial number can only be selected at any time.
                if (AL.SerialBatchPickerCurrentMaterial.IsSerial)
                {
                    // Validate current assigned serial, as it is highly possibly that the assignments
                    // of any serial has been occupied by someone else
                    AL.SerialBatchItems = new List<SerialBatchNumber>();
                    foreach (var serialBatch in AL.SerialBatchPickerCurrentMaterial.SerialBatchNumbers)
                    {
                        SerialBatchNumber serialBatchNumber = s.Instance.GetSerialNumberForItem(
                            BLRequestCtx,
                            AL.SerialBatchPickerCurrentMaterial.ItemCode, 
                            serialBatch.SerialBatchNumber, 
                            AL.SerialBatchPickerCurrentMaterial.WarehouseCode);
                        if (serialBatchNumber != null)
                        {
                            // Serials the service returns null for are dropped, so the picker list
                            // can be shorter than the material's assigned serials.
                            AL.SerialBatchItems.Add(serialBatchNumber);
                        }
                    }

                    UI.NewMaterialSerialNumberPickerScreen();
                }
                else if (AL.SerialBatchPickerCurrentMaterial.IsBatch)
                {
                    // For batches, the candidates are every batch the service reports for the item
                    // in its warehouse, not just the assigned ones.
                    AL.SerialBatchItems = s.Instance.QueryBatchNumbersForItem(
                        BLRequestCtx,
                       AL.SerialBatchPickerCurrentMaterial.ItemCode, 
                       AL.SerialBatchPickerCurrentMaterial.WarehouseCode);

                    var serialBatchesByNumberAssigned = new Dictionary<string, SerialBatchNumber>();
                    foreach (SerialBatchNumber number in AL.SerialBatchItems)
                    {
                        // Dictionary.Add throws if two returned batches share a Number, which
                        // aborts the adjustment through the caller's exception handler.
                        serialBatchesByNumberAssigned.Add(number.Number, number);
                    }

                    foreach (var existingJobSerial in AL.SerialBatchPickerCurrentMaterial.SerialBatchNumbers)
                    {
                        if (serialBatchesByNumberAssigned.ContainsKey(existingJobSerial.SerialBatchNumber))
                        {
                            // Sets SelectedQuantity on the same objects held in
                            // AL.SerialBatchItems, so the picker's list carries the quantities
                            // already assigned. Assigned batches missing from the query result are
                            // not carried over.
                            serialBatchesByNumberAssigned[existingJobSerial.SerialBatchNumber].SelectedQuantity = existingJobSerial.Quantity;
                        }
                    }
                    UI.NewMaterialBatchNumberPickerScreen();
                }
            }

        }

        public void OnFocusedMaterialChanged(JobMaterial material)
        {
            try
            {
                // The only place SelectedMaterial changes; a null material sends later add, update
                // and serial/batch presses to the "select first" error.
                SelectedMaterial = material;
                Screen.ClearItemCodeField();
                Screen.ClearQuantityField();
            }
            catch (Exception e)
            {
                UI.HandleException(e);
            }
        }

        public void OnCancelPressed()
        {
            try
            {
                Screen.CloseScreen();
            }
            catch (Exception e)
            {
                UI.HandleException(e);
            }
        }

        public void OnSerialBatchPressed()
        {
            try
            {
                if (SelectedMaterial == null)
                {
                    ShowErrorMessage("PleaseSelectAMaterialFirst");
                    Screen.ClearItemCodeField();
                    Screen.FocusOnItemCodeField();
                    return;
                }
                
                // Rejects materials that are neither serial nor batch before the configuration
                // check, so the error appears even when the picker would be skipped.
                if (!SelectedMaterial.IsBatch && !SelectedMaterial.IsSerial)
                {
                    ShowErrorMessage("ThisMaterialIsNotASerialNeitherABatchItem");
                    Screen.ClearItemCodeField();
                    Screen.FocusOnItemCodeField();
                    return;
                }

                if (!AL.Configuration.SkipMaterialSerialBatchQuantitiesScreen)
                {
                    HandleSerialBatchAdjusting();
                }
            }
            catch (Exception e)
            {
                UI.HandleException(e);
            }
        }

        public void OnDonePressed()
        {
            try
            {
                // View mode goes straight on without validation.
                if (AL.CurrentJobBookingMode == BookingMode.View)
                {
                    UI.NewJobConfirmationScreen();
                }
                else
                {
                    if (!AL.Configuration.SkipMaterialSerialBatchQuantitiesScreen)
                    {
                        // Stops at the first mismatching material and names its item code; later
                        // materials are not checked.
                        foreach (JobMaterial material in AL.CurrentJob.Materials)
                        {
                            if (IsMaterialNeedSerialBatchAdjusting(material))
                            {
                                ShowErrorMessage("SerialBatchQuantityError", material.ItemCode);
                                return;
                            }
                        }
                    }

                    UI.NewJobConfirmationScreen();
                }
            }
            catch (Exception e)
            {
                UI.HandleException(e);
            }
        }

        #endregion

        #region top-down comunication methods
        public void OnItemCFLClicked()
        {
            try
            {
                UI.NewMaterialPickerScreen();
            }
            catch (Exception e)
            {
                UI.HandleException(e);
            }
        }


        /// <summary>
        /// Empty input is ignored. Matching uses string.Equals, which is exact and case-sensitive,
        /// and the first material with that code is selected.
        /// </summary>
        public void OnTextItemScanned(string itemCode)
        {
            try
            {
                if (string.IsNullOrEmpty(itemCode))
                    return;

                foreach (var item in AL.CurrentJob.Materials)
                {
                    if (item.ItemCode.Equals(itemCode))
                    {
                        Screen.SelectItem(item);
                        return;
                    }
                }

                // Unknown items reach the service only when configuration allows new materials;
                // otherwise an error is shown.
                if (AL.Configuration.CanInsertNewMaterialsIntoPOs)
                {
                    using (MWService s = new MWService())
                    {
                        Item item = s.Instance.GetItemByItemCode(BLRequestCtx, itemCode);
                        if (item == null)
                        {
                            Screen.ClearItemCodeField();
                            Screen.FocusOnItemCodeField();
                            ShowErrorMessage("InvalidItemCode", itemCode);
                            return;
                        }
                        // The new material starts with zero planned and consumed quantity, an
                        // empty serial/batch list (so the adjusting checks can iterate it), IsNew
                        // set and the item's default warehouse. It is appended to the job so it is
                        // saved with it.
                        JobMaterial jobMaterial = new JobMaterial();
                        jobMaterial.InventoryUoM = item.UoM;
                        jobMaterial.IsNew = true;
                        jobMaterial.IsBatch = item.IsBatch;
                        jobMaterial.IsSerial = item.IsSerial;
                        jobMaterial.ItemCode = item.Code;
                        jobMaterial.ItemName = item.Name;
                        jobMaterial.PlannedQuantity = decimal.Zero;
                        jobMaterial.Quantity = decimal.Zero;
                        jobMaterial.SerialBatchNumbers = new List<JobSerialBatch>();
                        jobMaterial.WarehouseCode = item.DefaultWarehouseCode;
                        AL.CurrentJob.Materials.Add(jobMaterial);
                        Screen.RefreshUIFieldsOfMaterial(jobMaterial);
                        Screen.SelectItem(jobMaterial);
                        return;
                    }
                }
                else
                {
                    Screen.ClearItemCodeField();
                    Screen.FocusOnItemCodeField();
                    ShowErrorMessage("InsertNewMaterialNotAllowed");
                }
            }
            catch (Exception e)
            {
                UI.HandleException(e);
            }
        }
        #endregion
    }
}
