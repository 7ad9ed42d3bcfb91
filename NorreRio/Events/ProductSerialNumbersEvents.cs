/*
 * Manages serial numbers for the product in AL.SerialBatchPickerCurrentProduct, which may be the
 * job's main product or another product. The expected count is in
 * AL.SerialBatchPickerCurrentProductQuantity. Scans add distinct serials of quantity one, delete
 * removes AL.SelectedJobSerialBatch, and each change refreshes the counted-versus-expected fields.
 * Done checks that the count matches before calling AL.PerformBookingForCurrentByProducts.
 * OnUpdateSerialQty instead adopts the scanned count as the quantity; for the main product it also
 * rebuilds AL.CurrentJob.
 */
using System;
using System.Collections.Generic;
using NorreRio.EventInterfaces;
using AppLogicEnums;
using NorreRio.Screens;
using BradeRex;
using AppLogicBaseCustomization;

namespace NorreRio.Events
{
	public class ProductSerialNumbersEvents : EventsBase, IProductSerialNumbersEvents
	{
        protected new IProductSerialNumbersScreen Screen
        {
            get { return (IProductSerialNumbersScreen)base.Screen; }
        }

        /// <summary>
        /// Exposed as "SelectedSerial" and kept in step with AL.SelectedJobSerialBatch, which is
        /// the value OnDeletePressed reads.
        /// </summary>
        [CustomExposedProperty("SelectedSerial")]
        private JobSerialBatch SelectedSerialNumber { get; set; }

        public ProductSerialNumbersEvents(IProductSerialNumbersScreen screen) : base(screen)
		{
		}

		public override void OnLoad()
		{
			try
			{
				base.OnLoad();

				UpdateQuantities();

				if (AL.CurrentJobBookingMode == BookingMode.View)
				{
					Screen.DisableControlsInViewMode();
				}

				Screen.SetListDataSource(AL.SerialBatchPickerCurrentProduct.SerialBatchNumbers);

			    Screen.SetInformationTextBoxes(AL.CurrentJob);
			}
			catch (Exception e)
			{
				UI.HandleException(e);
			}
		}

		public override void OnUnload()
		{
			try
			{
				base.OnUnload();
			}
			catch (Exception e)
			{
				UI.HandleException(e);
			}
		}

		public void OnSerialNumberScanned(string serialNumber)
		{
			try
			{
                if (string.IsNullOrEmpty(serialNumber)) return;

                // A serial that is already listed is selected instead of added again, so each
                // number appears once.
                foreach (var item in AL.SerialBatchPickerCurrentProduct.SerialBatchNumbers)
				{
					if (item.SerialBatchNumber == serialNumber)
					{
						Screen.SelectSerialBatchItem(item);
						Screen.ClearSerialNumberField();
						Screen.FocusOnSerialNumberField();
						return;
					}
				}

				JobSerialBatch newItem = new JobSerialBatch();
                newItem.IsNew = true;
			    newItem.IsSerial = true;
				// Each serial entry counts as exactly one unit.
				newItem.Quantity = decimal.One;
				newItem.SerialBatchNumber = serialNumber;

				AL.SerialBatchPickerCurrentProduct.SerialBatchNumbers.Add(newItem);

				Screen.AddSerialNumberItem(newItem);
				Screen.ClearSerialNumberField();
				Screen.FocusOnSerialNumberField();
                UpdateQuantities();
			}
			catch (Exception e)
			{
				UI.HandleException(e);
			}
		}

		/// <summary>
		/// The expected quantity is truncated to int for display, e.g. 4.9 shows as 4.
		/// </summary>
		private void UpdateQuantities()
		{
			int serialNumbersQuantity = AL.SerialBatchPickerCurrentProduct.SerialBatchNumbers.Count;
			Screen.UpdateQuantityFields(serialNumbersQuantity, (int)AL.SerialBatchPickerCurrentProductQuantity, AL.SerialBatchPickerCurrentProduct.InventoryUoM);
		}

        public void OnSelectedSerialNumberChanged(JobSerialBatch serialItem)
        {
            try
            {
                AL.SelectedJobSerialBatch = serialItem;
                SelectedSerialNumber = serialItem;
            }
            catch (Exception e)
            {
                UI.HandleException(e);
            }
        }

		public void OnDeletePressed()
		{
			try
			{
			    if (AL.SelectedJobSerialBatch == null)
			    {
			        ShowErrorMessage("YouShouldPickASerialNumberFirst");
			        return;
			    }

				AL.SerialBatchPickerCurrentProduct.SerialBatchNumbers.Remove(AL.SelectedJobSerialBatch);
				Screen.RemoveSerialNumberItem(AL.SelectedJobSerialBatch);
			    UpdateQuantities();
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
                // This screen is for serial numbers only so no batches

			    if (AL.CurrentJobBookingMode != BookingMode.View)
			    {
			        int serialQuantity = AL.SerialBatchPickerCurrentProduct.SerialBatchNumbers.Count;

			        // Serials scanned against an expected quantity of zero raise a Yes/No info box
			        // and return without booking.
			        if (serialQuantity > 0 && AL.SerialBatchPickerCurrentProductQuantity == decimal.Zero)
			        {
			            UI.NewMessageBoxScreen(
                            Screen, MessageType.Info, 
                            UI.TranslateText("SerialBatchNumberQuantityDoesNotMatch", AL.SerialBatchPickerCurrentProduct.ProductName), 
                            "Yes", "No", null, null);
			            return;
			        }

			        if (serialQuantity != AL.SerialBatchPickerCurrentProductQuantity ||
			            AL.SerialBatchPickerCurrentProduct.SerialBatchNumbers.Count != AL.SerialBatchPickerCurrentProductQuantity)
			        {
			            ShowErrorMessage("SerialBatchQuantityError", AL.SerialBatchPickerCurrentProduct.ProductCode);
			            return;
			        }

			        AL.SerialBatchPickerCurrentProductQuantity = serialQuantity;
			    }

				AL.PerformBookingForCurrentByProducts();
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

        /// <summary>
        /// Acts only when button is 1. The scanned count becomes the expected quantity, so the
        /// OnDonePressed call that follows passes its match check.
        /// </summary>
        public void OnUpdateSerialQty(int button)
        {
            try
            {
                if (button != 1)
                    return;

                int serialNumbersQuantity = AL.SerialBatchPickerCurrentProduct.SerialBatchNumbers.Count;
                AL.SerialBatchPickerCurrentProductQuantity = serialNumbersQuantity;
                // For a product other than the main product, only that product's CompletedQuantity
                // is changed before booking.
                if (AL.SerialBatchPickerCurrentProduct != AL.CurrentJob.MainProduct)
                {
                    AL.SerialBatchPickerCurrentProduct.CompletedQuantity = serialNumbersQuantity;
                    OnDonePressed();
                    return;
                }
                // The old job is kept so TakeBookedTimes can copy its booked times into the
                // rebuilt job. IsNew, IsFinished and the resource quantity carry over from it.
                Job job = AL.CurrentJob;
		        AL.CurrentJob = AL.CreateNewJob(
		            AL.SelectedResource,
		            serialNumbersQuantity,
		            AL.CurrentJob.CompletedResourceQty,
		            true,
		            AL.SelectedResource.JobPlannedQuantity,
		            AL.SelectedResource.SetupPlannedQuantity,
		            AL.CurrentJob.IsNew,
		            AL.CurrentJob.IsFinished);
                AL.TakeBookedTimes(job);
                // Moves the scanned serial list onto the rebuilt job's main product so the serials
                // survive the rebuild.
                AL.CurrentJob.MainProduct.SerialBatchNumbers = AL.SerialBatchPickerCurrentProduct.SerialBatchNumbers;
                OnDonePressed();
            }
            catch (Exception exception)
            {
                UI.HandleException(exception);
            }
        }
	}
}
