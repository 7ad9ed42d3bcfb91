/*
 * Edits the batch numbers of the product held in AL.SerialBatchPickerCurrentProduct; its
 * SerialBatchNumbers list is changed in place as numbers are scanned, quantities set or rows
 * deleted. The sum of those quantities is shown against AL.SerialBatchPickerCurrentProductQuantity
 * and must match it before Done books the by-products through AL. Autopick instead fills the
 * current job's main product from an MWService query. The row being edited is the shared
 * AL.SelectedJobSerialBatch, set from the screen's selection. OnUpdateBatchQty can rebuild the
 * current job with the picked total before booking.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AppLogicBase;
using AppLogicBaseCustomization;
using NorreRio.EventInterfaces;
using NorreRio.Screens;
using BradeRex;
using BXMWServices;

#pragma warning disable 168

namespace NorreRio.Events {
    public class ProductBatchNumbersEvents : EventsBase, IProductBatchNumbersEvents {
        protected IProductBatchNumbersScreen Screen => (IProductBatchNumbersScreen) base.Screen;

        public ProductBatchNumbersEvents(IProductBatchNumbersScreen screen) : base(screen) {
        }

        //we need to custom expose this property
        [CustomExposedProperty("SelectedBatch")]
        private JobSerialBatch SelectedBatchNumber { get; set; }

        /// <summary>
        /// Totals are drawn before the list is bound, and the information boxes describe the
        /// current job rather than the picked product.
        /// </summary>
        public override void OnLoad() {
            try {
                base.OnLoad();
                UpdateQuantities();
                if (AL.CurrentJobBookingMode == BookingMode.View) {
                    Screen.DisableControlsInViewMode();
                }
                Screen.SetListDataSource(AL.SerialBatchPickerCurrentProduct.SerialBatchNumbers);
                Screen.SetInformationTextBoxes(AL.CurrentJob);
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
        /// Sums Quantity over the product's batch entries and shows it against the target quantity;
        /// it is called after every change to the list.
        /// </summary>
        void UpdateQuantities() {
            decimal selectedBatchQuantity = 0;
            foreach (var item in AL.SerialBatchPickerCurrentProduct.SerialBatchNumbers) {
                selectedBatchQuantity += item.Quantity;
            }
            Screen.UpdateQuantityFields(selectedBatchQuantity, AL.SerialBatchPickerCurrentProductQuantity,
                AL.SerialBatchPickerCurrentProduct.InventoryUoM);
        }

        /// <summary>
        /// A number already on the product, matched exactly and case-sensitively, is only selected.
        /// An unknown number is added at once as a new batch entry with quantity 0 and selected,
        /// and focus moves to the quantity field so the next Add or Update sets its amount.
        /// </summary>
        public void OnBatchNumberScanned(string batchNumber) {
            try {
                if (string.IsNullOrEmpty(batchNumber)) {
                    return;
                }
                foreach (var item in AL.SerialBatchPickerCurrentProduct.SerialBatchNumbers) {
                    if (item.SerialBatchNumber == batchNumber) {
                        Screen.ClearBatchNumberField();
                        Screen.SelectSerialBatchItem(item);
                        Screen.FocusOnBatchNumberField();
                        return;
                    }
                }

                var result = new JobSerialBatch {
                    IsNew = true,
                    IsSerial = false,
                    Quantity = 0,
                    SerialBatchNumber = batchNumber
                };

                //Let's create the item just fresh and new
                AL.SerialBatchPickerCurrentProduct.SerialBatchNumbers.Add(result);

                //Prepare the screen to add the new batch number item
                Screen.AddBatchNumberItem(result);
                Screen.SelectSerialBatchItem(result);
                Screen.ClearBatchNumberField();
                Screen.ClearBatchQuantityField();
                Screen.FocusOnBatchQuantityField();
                UpdateQuantities();
            } catch (Exception e) {
                UI.HandleException(e);
            }
        }

        public void OnAddPressed(decimal quantity) {
            RefreshQuantity(quantity, false);
        }

        public void OnUpdatePressed(decimal quantity) {
            RefreshQuantity(quantity, true);
        }

        /// <summary>
        /// Acts on AL.SelectedJobSerialBatch, which OnSetSelectedItem sets. Update replaces the
        /// entry's Quantity and add accumulates onto it; a negative total is stored as 0, so 4 plus
        /// -6 leaves 0.
        /// </summary>
        void RefreshQuantity(decimal quantity, bool isForUpdate) {
            try {
                if (AL.SelectedJobSerialBatch == null) {
                    ShowErrorMessage("YouShouldPickABatchNumberFirst");
                    Screen.ClearBatchQuantityField();
                    Screen.FocusOnBatchQuantityField();
                    return;
                }

                if (isForUpdate) {
                    AL.SelectedJobSerialBatch.Quantity = quantity;
                } else {
                    AL.SelectedJobSerialBatch.Quantity += quantity;
                }

                //Let's make sure we don't get values under 0
                if (AL.SelectedJobSerialBatch.Quantity < 0) {
                    AL.SelectedJobSerialBatch.Quantity = 0;
                }

                //Send back to screen the quantity for updating the rows
                Screen.RefreshBatchNumberItem(AL.SelectedJobSerialBatch);

                //Clear all info of the screen and put the focus on the BATCH number field
                Screen.ClearBatchQuantityField();
                Screen.FocusOnBatchNumberField();
                UpdateQuantities();
            } catch (Exception e) {
                UI.HandleException(e);
            }
        }

        /// <summary>
        /// Asks MWService for batches covering the main product's PlannedQuantity and merges them
        /// into the main product's SerialBatchNumbers. A result matches an entry when the numbers
        /// are equal and the main product's Warehouse equals the result's. Matched entries take the
        /// result's SelectedQuantity, and unmatched results become new batch entries on both the
        /// list and the screen. When there are no results, or the list is null, the product name is
        /// reported instead.
        /// </summary>
        public void OnAutopickPressed() {
            List<SerialBatchNumber> result;
            try {
                using (var mw = new MWService()) {
                    result = mw.Instance.QueryBatchNumbersAutomatically(BLRequestCtx,
                        AL.CurrentJob.MainProduct.PlannedQuantity);
                }
                if (result == null || result.Count <= 0) {
                    ShowErrorMessage("NoBatchNumberFoundForProduct", AL.CurrentJob.ProductName);
                } else {
                    foreach (var item in result) {
                        var alreadyExists = false;
                        foreach (var batch in AL.CurrentJob.MainProduct.SerialBatchNumbers) {
                            if (batch.SerialBatchNumber == item.Number &&
                                AL.CurrentJob.MainProduct.Warehouse == item.Warehouse) {
                                alreadyExists = true;
                                // Only a changed quantity is written and redrawn.
                                if (batch.Quantity != item.SelectedQuantity) {
                                    batch.Quantity = item.SelectedQuantity;
                                    Screen.RefreshBatchNumberItem(batch);
                                }
                            }
                        }
                        if (!alreadyExists) {
                            var newBatch = new JobSerialBatch {
                                IsNew = true,
                                IsSerial = false,
                                IsBatch = true,
                                Quantity = item.SelectedQuantity,
                                SerialBatchNumber = item.Number
                            };
                            AL.CurrentJob.MainProduct.SerialBatchNumbers.Add(newBatch);
                            Screen.AddBatchNumberItem(newBatch);

                        }
                        // Totals are redrawn after each result, so the screen updates as the merge
                        // proceeds.
                        UpdateQuantities();
                    }
                }
            } catch (Exception e) {
                UI.HandleException(e);
            }
        }

        /// <summary>
        /// Outside view mode the entries must sum to the target quantity before booking. A positive
        /// sum against a target of 0 opens a Yes/No message box and stops without booking, and any
        /// other mismatch reports the product code. For example, sum 7 with target 7 books, while
        /// sum 7 with target 5 is refused. In view mode the checks are skipped and booking runs
        /// directly.
        /// </summary>
        public void OnDonePressed() {
            try {
                if (AL.CurrentJobBookingMode != BookingMode.View) {
                    decimal selectedBatchQuantity = 0;
                    foreach (var item in AL.SerialBatchPickerCurrentProduct.SerialBatchNumbers) {
                        selectedBatchQuantity += item.Quantity;
                    }
                    if ((selectedBatchQuantity > 0) && (AL.SerialBatchPickerCurrentProductQuantity == 0)) {
                        UI.NewMessageBoxScreen(Screen, MessageType.Info,
                            UI.TranslateText("SerialBatchNumberQuantityDoesNotMatch",
                                AL.SerialBatchPickerCurrentProduct.ProductName), "Yes", "No", null, null);
                        return;
                    }
                    if (selectedBatchQuantity != AL.SerialBatchPickerCurrentProductQuantity) {
                        ShowErrorMessage("SerialBatchQuantityError", AL.SerialBatchPickerCurrentProduct.ProductCode);
                        return;
                    }
                    AL.SerialBatchPickerCurrentProductQuantity = selectedBatchQuantity;
                }
                AL.PerformBookingForCurrentByProducts();
            } catch (Exception e) {
                UI.HandleException(e);
            }
        }

        public void OnSetSelectedItem(JobSerialBatch item) {
            try {
                AL.SelectedJobSerialBatch = item;
                SelectedBatchNumber = item;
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
        /// Removes the selected entry from both the product's list and the screen, then redraws the
        /// totals.
        /// </summary>
        public void OnDeletePressed() {
            try {
                if (AL.SelectedJobSerialBatch == null) {
                    ShowErrorMessage("YouShouldPickABatchNumberFirst");
                    return;
                }

                AL.SerialBatchPickerCurrentProduct.SerialBatchNumbers.Remove(AL.SelectedJobSerialBatch);
                Screen.RemoveBatchNumberItem(AL.SelectedJobSerialBatch);
                UpdateQuantities();
            } catch (Exception e) {
                UI.HandleException(e);
            }
        }

        /// <summary>
        /// Only a button value of 1 acts. It sets the target to the sum of the entries, so the
        /// OnDonePressed call at the end passes its match check: entries of 3 and 4 make the target
        /// 7.
        /// </summary>
        public void OnUpdateBatchQty(int button) {
            try {
                if (button == 1) {
                    decimal quantity = AL.SerialBatchPickerCurrentProduct.SerialBatchNumbers.Sum(b => b.Quantity);
                    AL.SerialBatchPickerCurrentProductQuantity = quantity;
                    // For a by-product, which is a different object from the main product, the
                    // total becomes its CompletedQuantity and booking follows.
                    if (AL.SerialBatchPickerCurrentProduct != AL.CurrentJob.MainProduct) {
                        AL.SerialBatchPickerCurrentProduct.CompletedQuantity = quantity;
                        OnDonePressed();
                        return;
                    }
                    // The old job is kept so it can be passed to AL.TakeBookedTimes after
                    // AL.CurrentJob is replaced by a job created with the new quantity and the old
                    // job's completed quantity and flags.
                    Job job = AL.CurrentJob;
                    AL.CurrentJob = AL.CreateNewJob(AL.SelectedResource, quantity, AL.CurrentJob.CompletedResourceQty,
                        true, AL.SelectedResource.JobPlannedQuantity,
                        AL.SelectedResource.SetupPlannedQuantity, AL.CurrentJob.IsNew, AL.CurrentJob.IsFinished);
                    AL.TakeBookedTimes(job);
                    // The new job's main product takes over the edited batch list, so the picks
                    // survive the rebuild.
                    AL.CurrentJob.MainProduct.SerialBatchNumbers = AL.SerialBatchPickerCurrentProduct.SerialBatchNumbers;
                    OnDonePressed();
                }
            } catch (Exception e) {
                UI.HandleException(e);
            }
        }
    }
}
