/*
 * Drives the screen that finishes a job, or books part of it, on AL.SelectedResource. OnLoad picks
 * the caption and AL.CurrentJobType from the booking mode and the resource's last job type, then
 * builds AL.CurrentJob. It also shows the minutes since the last job, the employee's booked
 * minutes for today and an estimated resource quantity. OnProductQtyValidating can recompute that
 * quantity from a product quantity. OnDoneClick checks the entered quantities, rebuilds the job
 * from them, attaches the U_ custom fields and performs the booking. In Partial and Stop modes,
 * cancel asks for confirmation before closing.
 */
using System;
using System.Collections.Generic;
using NorreRio.EventInterfaces;
using NorreRio.Screens;
using AppLogicBaseCustomization;
using BradeRex;

namespace NorreRio.Events
{
    public class StopJobEvents : EventsBase, IStopJobEvents
    {
        protected IStopJobScreen Screen
        {
            get
            {
                return (IStopJobScreen) base.Screen;
            }
        }
        public StopJobEvents(IStopJobScreen screen)
            : base(screen)
        {
        }

        public override void OnLoad()
        {
            try
            {
                base.OnLoad();

                // The product quantity field is hidden unless RFPForMainProduct is configured.
                if (!AL.Configuration.RFPForMainProduct)
                    Screen.HideProductQtyField();
                // Makes sure a job object exists before the mode switch; in View mode this is the
                // only job this method sets up.
                if (AL.CurrentJob == null)
                    AL.CurrentJob = new Job();

                switch (AL.CurrentJobBookingMode)
                {
                    case BookingMode.Partial:
                        // A resource whose last job was a start or partial setup continues as a
                        // setup (PartialSetup here, CompletedSetup in Stop mode); any other last
                        // job type books the job itself.
                        if (AL.SelectedResource.LastJobType == JobTypes.PartialSetup || AL.SelectedResource.LastJobType == JobTypes.StartSetup)
                        {
                            Screen.SetCaption("PartialSetup");
                            AL.CurrentJobType = JobTypes.PartialSetup;
                        }
                        else
                        {
                            Screen.SetCaption("PartialJob");
                            AL.CurrentJobType = JobTypes.PartialJob;
                        }
                        // The job is recreated with zero quantities. Only when it has a positive
                        // ID are the completion ratio and finished flag reloaded from the stored
                        // job.
                        AL.CurrentJob = AL.CreateNewJob(AL.SelectedResource, 0, 0, true, 0, 0, false, false);
                        if (AL.CurrentJob.ID > 0)
                        {
                            using (var mwService = new MWService())
                            {
                                var job = mwService.Instance.GetJobByCode(base.BLRequestCtx, AL.CurrentJob.ID);
                                AL.CurrentJob.CompletionRatio = job.CompletionRatio;
                                AL.CurrentJob.IsFinished = job.IsFinished;
                            }
                        }
                        // The last job date plus its time of day gives when the last job was
                        // booked. Minutes to server time are rounded to a whole number, so 75.6
                        // minutes becomes 76.
                        var lastJobDateTime = AL.SelectedResource.LastJobDate + AL.SelectedResource.LastJobTime;
                        var timeSinceLastJob = Convert.ToInt32((AL.ServerTime - lastJobDateTime).TotalMinutes);
                        Screen.SetInformationFields(AL.SelectedResource, AL.CurrentJob, timeSinceLastJob);
                        Screen.SetCommentField(AL.CurrentJob.Comment);
                        using (var mwService = new MWService())
                        {
                            // Minutes the logged-in employee has already booked on the server
                            // date.
                            Screen.SetThisDayField(mwService.Instance.GetJobMinutesForEmployeeOnDate(base.BLRequestCtx, AL.Employee.EmpNumber, AL.ServerTime.Date).Value);
                        }
                        // The product quantity starts at 0, and the resource quantity is estimated
                        // from elapsed time.
                        Screen.SetProductQty(0);
                        EstimateResourceQty();
                        break;
                    // Same steps as Partial, but with the completed job types. lastJobDateTime and
                    // timeSinceLastJob are the variables declared in the Partial section, because
                    // all sections of a switch share one scope.
                    case BookingMode.Stop:
                        if (AL.SelectedResource.LastJobType == JobTypes.PartialSetup || AL.SelectedResource.LastJobType == JobTypes.StartSetup)
                        {
                            Screen.SetCaption("CompleteSetup");
                            AL.CurrentJobType = JobTypes.CompletedSetup;
                        }
                        else
                        {
                            Screen.SetCaption("CompleteJob");
                            AL.CurrentJobType = JobTypes.CompletedJob;
                        }
                        AL.CurrentJob = AL.CreateNewJob(AL.SelectedResource, 0, 0, true, 0, 0, false, false);
                        if (AL.CurrentJob.ID > 0)
                        {
                            using (var mwService = new MWService())
                            {
                                var job = mwService.Instance.GetJobByCode(base.BLRequestCtx, AL.CurrentJob.ID);
                                AL.CurrentJob.CompletionRatio = job.CompletionRatio;
                                AL.CurrentJob.IsFinished = job.IsFinished;
                            }
                        }
                        lastJobDateTime = AL.SelectedResource.LastJobDate + AL.SelectedResource.LastJobTime;
                        timeSinceLastJob = Convert.ToInt32((AL.ServerTime - lastJobDateTime).TotalMinutes);
                        Screen.SetInformationFields(AL.SelectedResource, AL.CurrentJob, timeSinceLastJob);
                        Screen.SetCommentField(AL.CurrentJob.Comment);
                        using (var mwService = new MWService())
                        {
                            Screen.SetThisDayField(mwService.Instance.GetJobMinutesForEmployeeOnDate(base.BLRequestCtx, AL.Employee.EmpNumber, AL.ServerTime.Date).Value);
                        }
                        Screen.SetProductQty(0);
                        EstimateResourceQty();
                        break;
                    // View mode only sets the caption and disables controls; no job is built and
                    // no quantities are filled.
                    case BookingMode.View:
                        Screen.SetCaption("View");
                        Screen.DisableControlsInViewMode();
                        break;
                }
            }
            catch (Exception ex)
            {
                UI.HandleException(ex);
            }
        }
        
        /// <summary>
        /// Estimates the resource quantity from the seconds since the last job. If either rate is
        /// 0, the result is 0 and no division happens. With one unit per 1, 60 or 3600 seconds, the
        /// result is elapsed seconds, minutes or hours and the field is locked: 90 minutes with
        /// 3600 gives 5400 / 3600 = 1.5. Otherwise the field stays editable and holds seconds /
        /// TimePerResUnit * ResUnitPerTime, so 30 minutes with 600 and 2 gives 1800 / 600 * 2 = 6.
        /// </summary>
        private void EstimateResourceQty()
        {
            if (AL.SelectedResource.ResUnitPerTime == 0 || AL.SelectedResource.TimePerResUnit == 0)
            {
                Screen.SetResourceQty(0);
                return;
            }

            var lastJobDateTime = AL.SelectedResource.LastJobDate + AL.SelectedResource.LastJobTime;
            // Minutes are rounded before being multiplied by 60, so the seconds always come in
            // whole minutes.
            var timeSinceLastJob = Convert.ToInt32((AL.ServerTime - lastJobDateTime).TotalMinutes) * 60;
            if (AL.SelectedResource.ResUnitPerTime == 1)
            {
                if (AL.SelectedResource.TimePerResUnit == 1 || AL.SelectedResource.TimePerResUnit == 60 ||
                    AL.SelectedResource.TimePerResUnit == 60 * 60)
                {
                    Screen.SetResourceQty(timeSinceLastJob / (decimal)AL.SelectedResource.TimePerResUnit);
                    Screen.DisableResourceQtyField();
                    return;
                }
            }


            Screen.SetResourceQty((timeSinceLastJob / (decimal)AL.SelectedResource.TimePerResUnit) *
                                  AL.SelectedResource.ResUnitPerTime);
        }

        /// <summary>
        /// In the time-based case that EstimateResourceQty locks, the resource quantity stays as
        /// estimated. Otherwise a positive product quantity and a positive BaseQuantity set it to
        /// their product, so 4 with 2.5 gives 10. A zero product quantity, or a BaseQuantity of
        /// zero or less, leaves it unchanged.
        /// </summary>
        public void OnProductQtyValidating(decimal productQty)
        {
            if (AL.SelectedResource.ResUnitPerTime == 1)
            {
                if (AL.SelectedResource.TimePerResUnit == 1 || AL.SelectedResource.TimePerResUnit == 60 ||
                    AL.SelectedResource.TimePerResUnit == 60 * 60)
                {
                    return;
                }
            }

            if (AL.SelectedResource.BaseQuantity > 0 && productQty > 0)
            {
                Screen.SetResourceQty(productQty*AL.SelectedResource.BaseQuantity);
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
                UI.HandleException(ex);
            }
        }

        public void OnCancelPressed()
        {
            try
            {
                // Partial and Stop modes ask for confirmation in a message box, and the answer
                // arrives in OnCancelAnswered. Other modes close the screen at once.
                if (AL.CurrentJobBookingMode == BookingMode.Partial || AL.CurrentJobBookingMode == BookingMode.Stop)
                {
                    UI.NewMessageBoxScreen(Screen, MessageType.Warning, UI.TranslateText("ThisWillCancelAllOfYourWork"),
                                           "Yes", "No", null, null);
                    return;
                }
                Screen.CloseScreen();
            }
            catch (Exception ex)
            {
                UI.HandleException(ex);
            }
        }

        /// <summary>
        /// Negative quantities are rejected before anything is built. In View mode the existing job
        /// is booked as it is and the entered values are ignored. Otherwise the job is rebuilt with
        /// the entered quantities, the resource's planned job and setup quantities and the finished
        /// flag, and completion, comment and custom fields are added before booking.
        /// </summary>
        public void OnDoneClick(decimal resourceQuantity, decimal productQuantity, decimal completion, bool isFinished, string comment)
        {
            try
            {
                if (resourceQuantity < 0 || productQuantity < 0)
                {
                    ShowErrorMessage("QuantityMustBeNonNegative");
                    return;
                }
                if (AL.CurrentJobBookingMode == BookingMode.View)
                    AL.PerformJobBookingForCurrentProduct();
                else
                {
                    AL.CurrentJob = AL.CreateNewJob(AL.SelectedResource, productQuantity, resourceQuantity, true, AL.SelectedResource.JobPlannedQuantity, AL.SelectedResource.SetupPlannedQuantity, false, isFinished);
                    AL.CurrentJob.CompletionRatio = completion;
                    AL.CurrentJob.Comment = comment;
                    // Custom fields are attached after CreateNewJob, so they go onto the job
                    // instance that is then booked.
                    SaveBookingCustomFieldValues();
                    AL.PerformJobBookingForCurrentProduct();
                }
            }
            catch (Exception ex)
            {
                UI.HandleException(ex);
            }
        }

        public void OnCancelAnswered(int button)
        {
            try
            {
                // Only button 1 closes the screen; any other answer keeps it open with its
                // entries.
                if (button == 1)
                    Screen.CloseScreen();
            }
            catch (Exception ex)
            {
                UI.HandleException(ex);
            }
        }
        
        /// <summary>
        /// Copies only keys that start with 'U_' onto the current job. Each name and its value are
        /// appended at the same position of the parallel Names and Values lists, so entry i of one
        /// belongs to entry i of the other.
        /// </summary>
        private void SaveBookingCustomFieldValues()
        {
            //Get all the custom field values
            var userFieldsValues = Screen.Customization_GetFieldValues();

            //No custom field values => return without doing anything
            if (userFieldsValues == null)
                return;

            
            //Save the user level custom field values
            foreach(var key in userFieldsValues.Keys)
            {
                //Check if the custom field is a user level custom field
                if (key.StartsWith("U_"))
                {
                    AL.CurrentJob.UserFields.Names.Add(key);
                    AL.CurrentJob.UserFields.Values.Add(userFieldsValues[key]);
                }
            }
        }
    }
}
