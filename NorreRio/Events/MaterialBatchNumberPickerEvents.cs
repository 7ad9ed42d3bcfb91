/*
 * Runs the batch number picker for a material. The rows come from AL.SerialBatchItems, and each
 * carries a SelectedQuantity that the user raises or replaces within its AvailableQuantity; the
 * running total is shown against the material's required Quantity. The user picks a row by
 * scanning its number or from the list, which sets the shared AL.SelectedSerialBatchItem that the
 * quantity handlers act on. Processing writes the picks back into the material's
 * SerialBatchNumbers by adding, updating and removing entries, then closes the screen. In view
 * mode it closes without writing anything.
 */
using System;
using System.Linq;
using AppLogicBase;
using AppLogicBaseCustomization;
using NorreRio.EventInterfaces;
using NorreRio.Screens;
using BradeRex;

#pragma warning disable 168

namespace NorreRio.Events {
    public class MaterialBatchNumberPickerEvents : EventsBase, IMaterialBatchNumberPickerEvents {
        protected IMaterialBatchNumberPickerScreen Screen => (IMaterialBatchNumberPickerScreen) base.Screen;

        public MaterialBatchNumberPickerEvents(IMaterialBatchNumberPickerScreen screen) : base(screen) {
        }

        //we need to custom expose this property
        [CustomExposedProperty("SelectedBatch")]
        private SerialBatchNumber SelectedBatchNumber { get; set; }

        /// <summary>
        /// The quantity fields show the sum of picks against the material's Quantity, and the list
        /// source receives both the candidate items and the numbers already on the material.
        /// </summary>
        public override void OnLoad() {
            try {
                base.OnLoad();
                Screen.UpdateQuantityFields(
                    SelectedBatchItemsQuantity,
                    AL.SerialBatchPickerCurrentMaterial.Quantity,
                    AL.SerialBatchPickerCurrentMaterial.InventoryUoM);
                Screen.SetListDataSource(AL.SerialBatchItems, AL.SerialBatchPickerCurrentMaterial.SerialBatchNumbers);
                Screen.SetInformationTextBoxes(AL.SerialBatchPickerCurrentMaterial);
                if (AL.CurrentJobBookingMode == BookingMode.View) {
                    Screen.DisableControlsInViewMode();
                }
            } catch (Exception e) {
                UI.HandleException(e);
            }
        }

        public override void OnUnload() {
            try {
                base.OnUnload();
            } catch (Exception e) {
                UI.HandleException(e);
            }
        }

        /// <summary>
        /// The total picked must equal the material's Quantity unless that Quantity is 0, in which
        /// case the total becomes the Quantity. For example, Quantity 10 with 8 picked is rejected
        /// and the screen stays open, while Quantity 0 with 8 picked sets it to 8.
        /// </summary>
        public void OnProcessSelectedNumbers() {
            try {
                if (AL.CurrentJobBookingMode != BookingMode.View) {
                    if (SelectedBatchItemsQuantity != AL.SerialBatchPickerCurrentMaterial.Quantity &&
                        AL.SerialBatchPickerCurrentMaterial.Quantity != 0) {
                        ShowErrorMessage("SerialBatchQuantityError", AL.SerialBatchPickerCurrentMaterial.ItemCode);
                        return;
                    }

                    if (AL.SerialBatchPickerCurrentMaterial.Quantity == 0) {
                        AL.SerialBatchPickerCurrentMaterial.Quantity = SelectedBatchItemsQuantity;
                    }

                    // itemsInMaterial starts as every existing entry and ends as those not picked
                    // again. The dictionary finds an existing entry by number; ToDictionary throws
                    // if two entries share a number, and the catch reports that.
                    var itemsInMaterial = AL.SerialBatchPickerCurrentMaterial.SerialBatchNumbers.ToList();
                    var dictionOfResults = AL.SerialBatchPickerCurrentMaterial.SerialBatchNumbers.ToDictionary(x => x.SerialBatchNumber, x => x);

                    foreach (var materialItem in AL.SerialBatchItems) {
                        // Rows with no positive pick are skipped, so an existing entry whose row
                        // is now 0 stays in itemsInMaterial and is removed below.
                        if (materialItem.SelectedQuantity <= 0) {
                            continue;
                        }
                        // An entry already on the material keeps its object and takes the new
                        // quantity, while a number not yet there is added as a new batch entry.
                        if (dictionOfResults.ContainsKey(materialItem.Number)) {
                            itemsInMaterial.Remove(dictionOfResults[materialItem.Number]);
                            dictionOfResults[materialItem.Number].Quantity = materialItem.SelectedQuantity;
                        } else {
                            AL.SerialBatchPickerCurrentMaterial.SerialBatchNumbers.Add(new JobSerialBatch {
                                IsNew = true,
                                Quantity = materialItem.SelectedQuantity,
                                IsSerial = false,
                                SerialBatchNumber = materialItem.Number,
                            });
                        }
                    }

                    // Example: entries A and B exist and only A and C are picked; A is updated, C
                    // is added, and B is removed here.
                    foreach (var oldItem in itemsInMaterial) {
                        AL.SerialBatchPickerCurrentMaterial.SerialBatchNumbers.Remove(oldItem);
                    }
                }

                Screen.CloseScreen();
            } catch (Exception e) {
                UI.HandleException(e);
            }
        }

        /// <summary>
        /// Matching on Number is exact and case-sensitive. A hit selects the row and moves focus to
        /// the quantity field, while a miss reports the number and leaves the list unchanged.
        /// </summary>
        public void OnBatchNumberScanned(string batchNumber) {
            try {
                if (string.IsNullOrEmpty(batchNumber))
                {
                    return;
                }
                //Let's find out the serial item and put it in the list
                foreach (var item in AL.SerialBatchItems) {
                    if (item.Number == batchNumber) {
                        Screen.SelectSerialBatchItem(item);
                        Screen.ClearBatchNumberField();
                        Screen.ClearBatchQuantityField();
                        Screen.FocusOnBatchQuantityField();
                        return;
                    }
                }

                ShowErrorMessage("NoBatchNumberFoundForNumber", batchNumber);
                Screen.ClearBatchNumberField();
                Screen.FocusOnBatchNumberField();
            } catch (Exception e) {
                UI.HandleException(e);
            }
        }

        /// <summary>
        /// Sums SelectedQuantity over all candidate rows; processing compares this total with the
        /// material's Quantity.
        /// </summary>
        decimal SelectedBatchItemsQuantity {
            get {
                decimal selectedBatchQuantity = 0;
                foreach (var item in AL.SerialBatchItems) {
                    selectedBatchQuantity += item.SelectedQuantity;
                }
                return selectedBatchQuantity;
            }
        }

        /// <summary>
        /// Sets AL.SelectedSerialBatchItem, the row that RefreshQuantity changes.
        /// </summary>
        public void OnSelectBatchNumber(SerialBatchNumber serialBatchItem) {
            try {
                AL.SelectedSerialBatchItem = serialBatchItem;
                SelectedBatchNumber = serialBatchItem;
            } catch (Exception e) {
                UI.HandleException(e);
            }
        }

        public void OnCancelPressed() {
            try {
                Screen.CloseScreen();
            } catch (Exception e) {
                UI.HandleException(e);
            }
        }

        public void OnAddQuantity(decimal quantity) {
            RefreshQuantity(quantity, false);
        }

        public void OnUpdateQuantity(decimal quantity) {
            RefreshQuantity(quantity, true);
        }

        /// <summary>
        /// Add puts the amount on top of the row's current pick, and update replaces it. A result
        /// above AvailableQuantity is refused with no change: with 3 picked and 5 available, adding
        /// 4 gives 7 and is rejected. A negative result is stored and then clamped to 0, so adding
        /// -5 to 3 leaves 0.
        /// </summary>
        void RefreshQuantity(decimal quantity, bool isForUpdate) {
            try {
                if (AL.SelectedSerialBatchItem == null) {
                    ShowErrorMessage("YouShouldPickABatchNumberFirst");
                    return;
                }

                decimal newQuantity = isForUpdate
                    ? quantity
                    : quantity + AL.SelectedSerialBatchItem.SelectedQuantity;

                //Not to rise above the maximum and under 0
                if (newQuantity > AL.SelectedSerialBatchItem.AvailableQuantity) {
                    ShowErrorMessage("QuantityMustBeNonNegativeAndNotGreaterThanAvailableQuantity");
                    return;
                }

                AL.SelectedSerialBatchItem.SelectedQuantity = newQuantity;

                if (AL.SelectedSerialBatchItem.SelectedQuantity < 0) {
                    AL.SelectedSerialBatchItem.SelectedQuantity = 0;
                }

                Screen.UpdateQuantityFields(
                    SelectedBatchItemsQuantity,
                    AL.SerialBatchPickerCurrentMaterial.Quantity,
                    AL.SerialBatchPickerCurrentMaterial.InventoryUoM);
                

                Screen.ClearBatchQuantityField();
                Screen.FocusOnBatchNumberField();
            } catch (Exception e) {
                UI.HandleException(e);
            }
        }
    }
}
