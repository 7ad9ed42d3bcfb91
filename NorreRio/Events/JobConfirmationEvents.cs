/*
 * Drives the confirmation screen at the end of a booking flow, working on the shared
 * AL.CurrentJob. On load it picks a caption from the booking mode and from whether the job type's
 * name contains "Setup". It then fills the summary boxes and hides each section whose count or
 * quantity is not positive. Done saves the job through the service in every mode except View,
 * reports whether the booking was created or modified, and moves to a screen chosen from
 * configuration. The private quantity and count properties catch any exception while reading the
 * job and return zero or an empty string instead.
 */
using System;
using NorreRio.EventInterfaces;
using AppLogicEnums;

using NorreRio.Screens;
using BradeRex;

namespace NorreRio.Events
{
	public class JobConfirmationEvents : EventsBase, IJobConfirmationEvents
	{
        /// <summary>
        /// Narrows the inherited Screen to the confirmation screen interface; the cast throws
        /// InvalidCastException on access if the base screen is of another type.
        /// </summary>
        protected new IJobConfirmationScreen Screen
        {
            get { return (IJobConfirmationScreen)base.Screen; }
        }

		public JobConfirmationEvents(IJobConfirmationScreen screen) : base(screen) { }

        /// <summary>
        /// Screen to return to after a booking. LogoutAfterBooking is checked first, so with it and
        /// SimpleWorkTimeMode both set the login screen wins; with neither set the running jobs
        /// screen is used.
        /// </summary>
        private IBXMWScreenBase CallerScreen
        {
            get
            {
                if (AL.Configuration.LogoutAfterBooking) return AL.LoginScreen;
                if (AL.Configuration.SimpleWorkTimeMode) return AL.StartBookScreen;
                else return AL.RunningJobsScreen;
            }
        }

		public override void OnLoad()
		{
			try
			{
				base.OnLoad();

				// Partial and Stop tell setup jobs apart by substring on the enum name, so any job
				// type whose name contains "Setup" (CompletedSetup, for one) gets the setup
				// caption. A mode not listed here leaves the caption unchanged.
				switch (AL.CurrentJobBookingMode)
				{
					case BookingMode.Partial:
                        if (AL.CurrentJob.JobType.ToString().Contains("Setup"))
                        {
                            Screen.SetCaption("PartialSetupConfirmation");
                        }
                        else
                        {
                            Screen.SetCaption("PartialJobConfirmation");
                        }
						break;
					case BookingMode.Stop:
                        if (AL.CurrentJob.JobType.ToString().Contains("Setup"))
                        {
                            Screen.SetCaption("CompleteSetupConfirmation");
                        }
                        else
                        {
						    Screen.SetCaption("CompleteJobConfirmation");
                        }
						break;
					case BookingMode.Start:
						Screen.SetCaption("StartJobConfirmation");
						break;
					case BookingMode.View:
						Screen.SetCaption("JobConfirmation");
						Screen.DisableControlsInViewMode();
						break;
				}

				// Each count property walks the job's lists on every read, and they are read here
				// and again by the checks below.
				Screen.SetInformationTextBoxes(AL.CurrentJob, CompletedQuantity, ResourceQuantity, ProductUoM, ResourceUoM,
					SerialNumbersCount, BatchNumbersCount, ByProductsCount, MaterialsCount);

			    if (CompletedQuantity <= 0)
			    {
			        Screen.HideProductField();
			    }
			    if (MaterialsCount <= 0)
			    {
                    Screen.HideMaterialsField();
			    }
			    // The serial/batch section stays visible if either count is positive, e.g. 0
			    // serial numbers and 3 batch entries keeps it shown.
			    if (SerialNumbersCount <= 0 && BatchNumbersCount <= 0)
			    {
			        Screen.HideSerialBatchField();
			    }
			    if (ByProductsCount <= 0)
			    {
			        Screen.HideByProductsField();
			    }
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

		public void OnDonePressed()
		{
			try
			{
                DateTime serverDateTime = AL.ServerTime;
					// Partial, Stop and Start save the job before navigating; View saves nothing
					// and only goes back.
					switch (AL.CurrentJobBookingMode)
					{
						case BookingMode.Partial:
                            OnProcessCreatedJob();
							UI.GoBackToScreen(CallerScreen);
							break;
						case BookingMode.Stop:
                            OnProcessCreatedJob();
                            // Exact equality with CompletedSetup, unlike the "Setup" substring
                            // test in OnLoad. In that case an info box with Yes/No buttons is
                            // shown and no navigation happens here.
                            if (AL.CurrentJob.JobType == JobTypes.CompletedSetup)
                            {
                                UI.NewMessageBoxScreen(Screen, MessageType.Info,
                                    UI.TranslateText("YouHaveJustFinnishedSetup"), "Yes", "No", null, null);
                            }
                            else if (AL.Configuration.SimpleWorkTimeMode)
                            {
                                // Under SimpleWorkTimeMode a completed job opens a new start-book
                                // screen rather than returning to CallerScreen.
                                UI.NewStartBookScreen();
                            }
                            else
                            {
                                UI.GoBackToScreen(CallerScreen);
                            }
							break;
						case BookingMode.Start:
                            OnProcessCreatedJob();
                            // Start always ends at the login screen, whatever LogoutAfterBooking
                            // says, after the screen clears the employee.
                            Screen.ClearEmployeeOnLogout();
							UI.GoBackToScreen(AL.LoginScreen);
							break;
						case BookingMode.View:
							UI.GoBackToScreen(CallerScreen);
							break;
					}
			}
            catch (Exception e)
            {
                UI.HandleException(e);
            }
			
		}

		/// <summary>
		/// Creates a StartJob booking for the same resource and production order line only when
		/// button is 1; any other value skips creation, and both paths return to CallerScreen.
		/// </summary>
		public void OnStartJobPart(int button)
		{
			try
			{
				if (button == 1)
				{
					Job job = AL.CurrentJob;
					Job newPartialJob = new Job();
					DateTime serverTime = AL.ServerTime;
					newPartialJob.Date = serverTime.Date;
					// Time holds the time of day as the span since midnight, e.g. a server time of
					// 14:30:05 gives Date at 00:00 and Time 14:30:05.
					newPartialJob.Time = serverTime - serverTime.Date;
					newPartialJob.EmployeeID = AL.Employee.EmpNumber;
					newPartialJob.IsNew = true;
					newPartialJob.JobType = JobTypes.StartJob;
					newPartialJob.ResourceCode = job.ResourceCode;
                    newPartialJob.ResourceName = job.ResourceName;
                    newPartialJob.ProductCode = job.ProductCode;
					newPartialJob.ProductionOrderDocEntry = job.ProductionOrderDocEntry;
					newPartialJob.ProductionOrderDocNum = job.ProductionOrderDocNum;
					newPartialJob.ProductionOrderLineNum = job.ProductionOrderLineNum;
					newPartialJob.ProductionOrderResourceID = job.ProductionOrderResourceID;
					newPartialJob.MachineCode = job.MachineCode;
					newPartialJob.LaborEmpNum = job.LaborEmpNum;
                    newPartialJob.ResoureUoM = job.ResoureUoM;
					using (MWService s = new MWService())
					{
					    // The saved job is not put into AL.CurrentJob, and the service result is
					    // discarded.
					    s.Instance.CreateOrUpdateJob(BLRequestCtx, newPartialJob);
					}
				}
				UI.GoBackToScreen(CallerScreen);
			}
			catch (Exception e)
			{
				UI.HandleException(e);
			}
		}

        /// <summary>
        /// Saves AL.CurrentJob and compares the ID the service returns with the job's own ID. Equal
        /// IDs mean an existing booking was updated. A different ID, e.g. a new job at 0 coming
        /// back as 57, means one was created.
        /// </summary>
        private void OnProcessCreatedJob()
        {
            int jobId = 0;
            using (MWService s = new MWService())
            {
                // Only the returned ID is used; the result is not assigned back, so
                // AL.CurrentJob.ID keeps its prior value for the comparison below.
                jobId = s.Instance.CreateOrUpdateJob(BLRequestCtx, AL.CurrentJob).ID;
            }

            if (AL.CurrentJob.ID == jobId)
            {
                ShowInformationMessage("BookingHasBeenModified");
            }
            else
            {
                ShowInformationMessage("BookingHasBeenCreated", 1);
            }
        }

        /// <summary>
        /// Any failure while reading, such as a null MainProduct, yields zero, which makes OnLoad
        /// hide the product section.
        /// </summary>
        private decimal CompletedQuantity
        {
            get
            {
                try { return AL.CurrentJob.MainProduct.CompletedQuantity; }
                catch { return decimal.Zero; }
            }
        }

        private decimal ResourceQuantity
        {
            get
            {
                try { return AL.CurrentJob.CompletedResourceQty; }
                catch { return decimal.Zero; }
            }
        }

        private string ResourceUoM
        {
            get
            {
                try
                {
                    return AL.CurrentJob.ResoureUoM;
                }
                catch
                {
                    return "";
                }
            }
        }

        private string ProductUoM
        {
            get
            {
                try
                {
                    return AL.CurrentJob.MainProduct.InventoryUoM;
                }
                catch
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// Sums the serial entries of materials flagged IsSerial and skips those with a null list,
        /// e.g. two serial materials holding 2 and 3 numbers give 5.
        /// </summary>
        private int SerialNumbersCount
        {
            get
            {
                try
                {
                    int counter = 0;
                    foreach (var material in AL.CurrentJob.Materials)
                    {
                        if (material.SerialBatchNumbers != null && material.IsSerial)
                        {
                            counter += material.SerialBatchNumbers.Count;
                        }
                    }
                    return counter;
                }
                catch
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Counts only materials with a positive quantity, not every material on the job, so
        /// all-zero materials hide the section.
        /// </summary>
        private int MaterialsCount
        {
            get
            {
                try
                {
                    int counter = 0;
                    foreach (var material in AL.CurrentJob.Materials)
                    {
                        if (material.Quantity > decimal.Zero)
                        {
                            counter++;
                        }
                    }
                    return counter;
                }
                catch
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Counts by-products with a positive completed quantity.
        /// </summary>
        private int ByProductsCount
        {
            get
            {
                try
                {
                    int counter = 0;
                    foreach (var byProduct in AL.CurrentJob.ByProducts)
                    {
                        if (byProduct.CompletedQuantity > decimal.Zero)
                        {
                            counter++;
                        }
                    }
                    return counter;
                }
                catch
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Counts batch entries, not batch quantities: one batch entry of quantity 10 counts as 1.
        /// </summary>
        private int BatchNumbersCount
        {
            get
            {
                try
                {
                    int counter = 0;
                    foreach (var material in AL.CurrentJob.Materials)
                    {
                        if (material.SerialBatchNumbers != null && material.IsBatch)
                        {
                            counter += material.SerialBatchNumbers.Count;
                        }
                    }
                    return counter;
                }
                catch
                {
                    return 0;
                }
            }
        }  
    }
}
