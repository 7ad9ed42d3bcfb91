/*
 * Runs the serial number picker for a material, where each entry in AL.SerialBatchItems counts as
 * one unit, so the list length is the picked quantity shown against the material's Quantity. A
 * scanned number is looked up first in the loaded list and then through MWService, which can add a
 * new serial to the list. AL.SelectedSerialBatchItem is set when a row is chosen, and it is the
 * entry the delete handler removes. Processing reconciles the list with the material's
 * SerialBatchNumbers and closes the screen, skipping the write-back in view mode.
 */
using System;
using System.Linq;
using AppLogicBase;
using AppLogicBaseCustomization;
using NorreRio.EventInterfaces;
using NorreRio.Screens;
using BradeRex;
using BXMWServices;

#pragma warning disable 168

namespace NorreRio.Events {
    public class MaterialSerialNumberPickerEvents : EventsBase, IMaterialSerialNumberPickerEvents {
        protected IMaterialSerialNumberPickerScreen Screen => (IMaterialSerialNumberPickerScreen) base.Screen;

        public MaterialSerialNumberPickerEvents(IMaterialSerialNumberPickerScreen screen) : base(screen) {
        }

        //we need to custom expose this property
        [CustomExposedProperty("SelectedSerial")]
        private SerialBatchNumber SelectedSerialNumber { get; set; }

        /// <summary>
        /// The material Quantity is cast to int for display, which drops any fraction: 2.5 shows as
        /// 2.
        /// </summary>
        public override void OnLoad() {
            try {
                base.OnLoad();
                Screen.UpdateQuantityFields(
                    AL.SerialBatchItems.Count,
                    (int) AL.SerialBatchPickerCurrentMaterial.Quantity,
                    AL.SerialBatchPickerCurrentMaterial.InventoryUoM);
                if (AL.CurrentJobBookingMode == BookingMode.View) {
                    Screen.DisableControlsInViewMode();
                }
                Screen.SetListDataSource(AL.SerialBatchItems);
                Screen.SetInformationTextBoxes(AL.SerialBatchPickerCurrentMaterial);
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

        public void OnCancelPressed() {
            try {
                Screen.CloseScreen();
            } catch (Exception e) {
                UI.HandleException(e);
            }
        }

        /// <summary>
        /// Loaded serials match without regard to case, and a hit only selects the row without
        /// adding anything.
        /// </summary>
        public void OnSerialNumberScanned(string serialNumber) {
            try {
                if (string.IsNullOrEmpty(serialNumber)) {
                    return;
                }
                //Let's find out the serial item and put it in the list
                foreach (var item in AL.SerialBatchItems) {
                    if (item.Number.Equals(serialNumber, StringComparison.OrdinalIgnoreCase)) {
                        Screen.SelectSerialBatchItem(item);
                        Screen.ClearSerialNumberField();
                        Screen.FocusOnSerialNumberField();
                        return;
                    }
                }

                //Serial is not yet on the list, let's seek it on the list
                using (var mw = new MWService()) {
                    var result = mw.Instance.GetSerialNumberForItem(
                        BLRequestCtx,
                        AL.SerialBatchPickerCurrentMaterial.ItemCode,
                        serialNumber,
                        AL.SerialBatchPickerCurrentMaterial.WarehouseCode);
                    if (result == null) {
                        ShowErrorMessage("NoSerialNumberFoundForNumber", serialNumber);
                    } else {
                        AL.SerialBatchItems.Add(result);
                        Screen.SelectSerialBatchItem(result);
                    }
                    Screen.ClearSerialNumberField();
                    Screen.FocusOnSerialNumberField();
                    Screen.UpdateQuantityFields(
                        AL.SerialBatchItems.Count,
                        (int) AL.SerialBatchPickerCurrentMaterial.Quantity,
                        AL.SerialBatchPickerCurrentMaterial.InventoryUoM);
                }
            } catch (Exception e) {
                UI.HandleException(e);
            }
        }

        /// <summary>
        /// The count of listed serials must equal the material's Quantity unless that Quantity is
        /// 0, in which case the count becomes the Quantity. For example, Quantity 3 with 2 serials
        /// is rejected, while Quantity 0 with 2 serials sets it to 2.
        /// </summary>
        public void OnProcessSelectedNumbers() {
            try {
                //put all the new ones, if they don't exist yet
                if (AL.CurrentJobBookingMode != BookingMode.View) {
                    if (AL.SerialBatchPickerCurrentMaterial.Quantity != AL.SerialBatchItems.Count &&
                        AL.SerialBatchPickerCurrentMaterial.Quantity != 0) {
                        ShowErrorMessage("SerialBatchQuantityError", AL.SerialBatchPickerCurrentMaterial.ItemCode);
                        return;
                    }
                    if (AL.SerialBatchPickerCurrentMaterial.Quantity == 0) {
                        AL.SerialBatchPickerCurrentMaterial.Quantity = AL.SerialBatchItems.Count;
                    }

                    // itemsInMaterial ends holding the existing entries whose serial is no longer
                    // listed, and those are removed below. ToDictionary throws if two entries
                    // share a serial, and the catch reports that.
                    var itemsInMaterial = AL.SerialBatchPickerCurrentMaterial.SerialBatchNumbers.ToList();
                    var dictionOfResults = AL.SerialBatchPickerCurrentMaterial.SerialBatchNumbers.ToDictionary(x => x.SerialBatchNumber, x => x);

                    // Listed serials already on the material are kept unchanged; any others are
                    // added as new serial entries of quantity 1 that carry SystemSerial.
                    foreach (var materialItem in AL.SerialBatchItems) {
                        if (dictionOfResults.ContainsKey(materialItem.Number)) {
                            itemsInMaterial.Remove(dictionOfResults[materialItem.Number]);
                        } else {
                            AL.SerialBatchPickerCurrentMaterial.SerialBatchNumbers.Add(new JobSerialBatch {
                                IsNew = true,
                                Quantity = 1,
                                IsSerial = true,
                                SerialBatchNumber = materialItem.Number,
                                SystemSerial = materialItem.SystemSerial
                            });
                        }
                    }

                    // Example: entries S1 and S2 exist and the list holds S1 and S3; S1 stays, S3
                    // is added, and S2 is removed here.
                    foreach (var oldItem in itemsInMaterial) {
                        AL.SerialBatchPickerCurrentMaterial.SerialBatchNumbers.Remove(oldItem);
                    }
                }
                Screen.CloseScreen();
            } catch (Exception e) {
                UI.HandleException(e);
            }
        }

        public void OnSerialNumberSelect(SerialBatchNumber serialBatchItem) {
            try {
                AL.SelectedSerialBatchItem = serialBatchItem;
                SelectedSerialNumber = serialBatchItem;
            } catch (Exception e) {
                UI.HandleException(e);
            }
        }

        /// <summary>
        /// With a row chosen, it removes that row and selects the first remaining one, or none when
        /// the list is empty. The quantity fields are redrawn in either branch.
        /// </summary>
        public void OnDeletePressed() {
            try {
                if (AL.SelectedSerialBatchItem == null) {
                    ShowErrorMessage("YouShouldPickASerialNumberFirst");
                } else {
                    AL.SerialBatchItems.Remove(AL.SelectedSerialBatchItem);
                    Screen.SelectSerialBatchItem(AL.SerialBatchItems.Count == 0
                        ? null
                        : AL.SerialBatchItems[0]);
                }
                Screen.UpdateQuantityFields(
                    AL.SerialBatchItems.Count,
                    (int) AL.SerialBatchPickerCurrentMaterial.Quantity,
                    AL.SerialBatchPickerCurrentMaterial.InventoryUoM);
            } catch (Exception e) {
                UI.HandleException(e);
            }
        }
    }
}
