/*
 * Drives the by-products screen of the current job: it binds the job's ByProducts list, tracks the
 * product the user has focused, and either adds to or replaces that product's CompletedQuantity
 * from the quantity field. Scanning a code selects the matching by-product. A quantity change can
 * hand the product to the serial or batch number screens through the shared
 * AL.SerialBatchPickerCurrentProduct and AL.SerialBatchPickerCurrentProductQuantity fields. Done
 * books materials through AL. Every screen handler catches all exceptions and passes them to
 * UI.HandleException, so none escape to the caller.
 */
using System;
using AppLogicBase;
using AppLogicBaseCustomization;
using NorreRio.EventInterfaces;
using NorreRio.Screens;
using BradeRex;

#pragma warning disable 168

namespace NorreRio.Events {
    public class ByProductsEvents : EventsBase, IByProductsEvents {
        protected IByProductsScreen Screen => (IByProductsScreen) base.Screen;

        public ByProductsEvents(IByProductsScreen screen) : base(screen) {
        }

        //we need to custom expose this property
        [CustomExposedProperty("SelectedProduct")]
        private JobProduct SelectedProduct { get; set; }

        /// <summary>
        /// In view booking mode the controls are disabled before the list is bound, and the screen
        /// timeout comes from the global configuration.
        /// </summary>
        public override void OnLoad() {
            try {
                base.OnLoad();
                if (AL.CurrentJobBookingMode == BookingMode.View) {
                    Screen.DisableControlsInViewMode();
                }
                Screen.SetListDataSource(AL.CurrentJob.ByProducts);
                Screen.SetInformationTextBoxes(AL.CurrentJob);
                Screen.ScreenTimeoutInSeconds = AL.Configuration.GlobalScreenTimeout;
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

        public void OnAddSelectedItem(decimal quantity) {
            RefreshSelectedItem(quantity, false);
        }

        public void OnUpdateSelectedItem(decimal quantity) {
            RefreshSelectedItem(quantity, true);
        }

        /// <summary>
        /// Shared by the add and update handlers: update replaces CompletedQuantity, while add
        /// accumulates onto it. With no focused product it shows an error and resets the code field
        /// without changing any quantity.
        /// </summary>
        void RefreshSelectedItem(decimal quantity, bool isForUpdate) {
            try {
                if (SelectedProduct == null) {
                    ShowErrorMessage("PleaseSelectAProductlFirst");
                    Screen.ClearProductCodeField();
                    Screen.FocusOnProductCodeField();
                    return;
                }
                if (isForUpdate) {
                    SelectedProduct.CompletedQuantity = quantity;
                } else {
                    SelectedProduct.CompletedQuantity += quantity;
                }

                //Let's make sure we don't get values under 0
                if (SelectedProduct.CompletedQuantity < 0) {
                    // A negative add can push the total below zero: CompletedQuantity 5 plus -7
                    // gives -2, which is stored as 0.
                    SelectedProduct.CompletedQuantity = 0;
                }

                Screen.RefreshByProductQuantity(SelectedProduct);
                Screen.UpdateProductsOnScreen();

                // Unless configuration skips it, a serial or batch product opens its number screen
                // right after the change. For other products HandleSerialBatchAdjusting returns at
                // once.
                if (!AL.Configuration.SkipProductSerialBatchQuantitiesScreen) {
                    HandleSerialBatchAdjusting();
                }

                //Clear all info of the screen and put the focus on the product code field
                Screen.ClearProductCodeField();
                Screen.ClearQuantityField();
                Screen.FocusOnProductCodeField();
            } catch (Exception e) {
                UI.HandleException(e);
            }
        }

        public void OnDonePressed() {
            try {
                AL.PerformBookingForMaterials();
            } catch (Exception e) {
                UI.HandleException(e);
            }
        }

        /// <summary>
        /// Matching uses exact, case-sensitive string equality on ProductCode, and the first match
        /// is selected. A scan with no match reports the code and resets the field, and an empty or
        /// null scan does nothing.
        /// </summary>
        public void OnTextProductScanned(string productCode) {
            try {
                if (string.IsNullOrEmpty(productCode)) {
                    return;
                }
                foreach (var item in AL.CurrentJob.ByProducts) {
                    if (item.ProductCode.Equals(productCode)) {
                        Screen.SelectProduct(item);
                        return;
                    }
                }
                ShowErrorMessage("InvalidProductCode", productCode);
                Screen.ClearProductCodeField();
                Screen.FocusOnProductCodeField();
            } catch (Exception e) {
                UI.HandleException(e);
            }
        }

        /// <summary>
        /// Stores the product the screen reports as focused; RefreshSelectedItem and
        /// OnSerialBatchPressed act on this value.
        /// </summary>
        public void OnFocusedProductChanged(JobProduct product) {
            try {
                SelectedProduct = product;
                Screen.ClearProductCodeField();
                Screen.ClearQuantityField();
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
        /// Opens the number screen by hand, but only for a focused product that is serial or batch
        /// tracked; each of the two checks shows its own error.
        /// </summary>
        public void OnSerialBatchPressed() {
            try {
                if (SelectedProduct == null) {
                    ShowErrorMessage("PleaseSelectAProductlFirst");
                    Screen.ClearProductCodeField();
                    Screen.FocusOnProductCodeField();
                    return;
                }
                if (!SelectedProduct.IsBatch && !SelectedProduct.IsSerial) {
                    ShowErrorMessage("ThisProductIsNotASerialNeitherABatchItem");
                    Screen.ClearProductCodeField();
                    Screen.FocusOnProductCodeField();
                    return;
                }
                HandleSerialBatchAdjusting();
            } catch (Exception e) {
                UI.HandleException(e);
            }
        }

        /// <summary>
        /// Expects SelectedProduct to be non-null, which its callers check first. It publishes the
        /// product and its current CompletedQuantity through AL for the number screens to read. A
        /// product flagged as both serial and batch goes to the serial screen only.
        /// </summary>
        void HandleSerialBatchAdjusting() {
            if (!SelectedProduct.IsSerial && !SelectedProduct.IsBatch) {
                return;
            }
            AL.SerialBatchPickerCurrentProduct = SelectedProduct;
            AL.SerialBatchPickerCurrentProductQuantity = SelectedProduct.CompletedQuantity;

            if (AL.SerialBatchPickerCurrentProduct.IsSerial) {
                UI.NewProductSerialNumbersScreen();
                return;
            }

            if (AL.SerialBatchPickerCurrentProduct.IsBatch) {
                UI.NewProductBatchNumbersScreen();
            }
        }
    }

}
