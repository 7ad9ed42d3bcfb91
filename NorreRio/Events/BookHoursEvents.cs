/*
 * Drives the hour-booking screen for AL.SelectedResource and AL.CurrentJob. On load it fills the
 * screen from the current job and from the minutes the employee has already booked for the
 * server's current day. Each date, time or job-length edit pushes the range back to the screen and
 * re-estimates the resource quantity from the resource's time rates. OnNextPressed replaces
 * AL.CurrentJob with a new job built from the entries and hands it to AL for booking.
 */
using System;
using NorreRio.EventInterfaces;
using NorreRio.Screens;

namespace NorreRio.Events
{
	public class BookHoursEvents : EventsBase, IBookHoursEvents
	{
		protected new IBookHoursScreen Screen
		{
			get { return (IBookHoursScreen)base.Screen; }
		}

		public BookHoursEvents(IBookHoursScreen screen)
			: base(screen)
		{
		}

		public override void OnLoad()
		{
			try
			{
		        base.OnLoad();

		        // When this configuration flag is off, the product quantity input is hidden; the
		        // rest of the load runs either way.
		        if (!AL.Configuration.RFPForMainProduct)
		        {
		            Screen.HideProductQtyField();
		        }

                Screen.SetInformationFields(AL.SelectedResource, AL.CurrentJob);
                Screen.SetCompletionPercentageField(AL.CurrentJob.CompletionRatio);
                Screen.SetFinishedField(AL.CurrentJob.IsFinished);
                Screen.SetDateTimes(AL.CurrentJob.DateFrom, AL.CurrentJob.DateTo, AL.CurrentJob.TimeFrom, AL.CurrentJob.TimeTo);
                EstimateResourceQty(AL.CurrentJob.DateFrom, AL.CurrentJob.DateTo, AL.CurrentJob.TimeFrom, AL.CurrentJob.TimeTo);
                Screen.SetCommentField(AL.CurrentJob.Comment);

                // The day for the this-day total comes from server time, not the device clock, and
                // the MWService block keeps the UI suspended while the call runs.
                DateTime now = AL.ServerTime;
		        using (MWService service = new MWService())
		        {
		            int minutes = service.Instance.GetJobMinutesForEmployeeOnDate(BLRequestCtx, AL.Employee.EmpNumber, now.Date).Value;
		            Screen.SetThisDayField(minutes);
		        }

			}
			catch (Exception ex)
			{
				this.HandleException(ex);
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
				this.HandleException(ex);
			}
		}

		public void OnCancelPressed()
		{
			try
			{
				Screen.CloseScreen();
			}
			catch (Exception ex)
			{
				this.HandleException(ex);
			}
		}

        public void OnDateTimeValidating(DateTime dateFrom, DateTime dateTo, TimeSpan timeFrom, TimeSpan timeTo)
		{
			try
			{
                Screen.SetDateTimes(dateFrom, dateTo, timeFrom, timeTo);
                EstimateResourceQty(dateFrom, dateTo, timeFrom, timeTo);
			}
			catch (Exception ex)
			{
				this.HandleException(ex);
			}
		}

        public void OnJobTimeValidating(DateTime dateFrom, TimeSpan timeFrom, Int32 jobTime)
        {
            try
            {
                // Both ends come from one sum, so a length that crosses midnight rolls the date:
                // 23:00 plus 120 minutes gives 01:00 on the next day.
                TimeSpan timeTo = (dateFrom + timeFrom).AddMinutes(jobTime).TimeOfDay;
                DateTime dateTo = (dateFrom + timeFrom).AddMinutes(jobTime).Date;

                Screen.SetDateTimes(dateFrom, dateTo, timeFrom, timeTo);
                EstimateResourceQty(dateFrom, dateTo, timeFrom, timeTo);
            }
            catch (Exception ex)
            {
                this.HandleException(ex);
            }
        }

        public void OnTextDateFromValidating(DateTime date)
        {
            try
            {
                using (MWService service = new MWService())
                {
                    int minutes = service.Instance.GetJobMinutesForEmployeeOnDate(
                        BLRequestCtx, 
                        AL.Employee.EmpNumber, 
                        date
                    ).Value;

                    Screen.SetThisDayField(minutes);
                }
            }
            catch (Exception ex)
            {
                this.HandleException(ex);
            }
        }

		public void OnNextPressed(decimal productQuantity, decimal resourceQuantity, DateTime date, TimeSpan timeTo, TimeSpan timeFrom, int jobTime, decimal completionRatio, bool isFinished, string comment)
		{
			try
			{
                // A quantity below zero stops the booking before AL.CurrentJob is replaced; zero
                // is allowed.
                if (resourceQuantity < 0 || productQuantity < 0)
                {
                    this.ShowErrorMessage(NorreRio.LR.QuantityMustBeNonNegative);
                    return;
                }

                // A non-positive activity code on the resource marks the new job as a setup job.
                bool isSetup = AL.SelectedResource.ActivityCode <= 0;
                AL.CurrentJob = AL.CreateNewJob(AL.SelectedResource, productQuantity, resourceQuantity, true, AL.SelectedResource.JobPlannedQuantity, AL.SelectedResource.SetupPlannedQuantity, isSetup, isFinished);
                AL.CurrentJob.DateFrom = date;
                AL.CurrentJob.TimeFrom = timeFrom;
                // The end is the start plus jobTime minutes, split into a date and a time of day
                // as in OnJobTimeValidating.
                DateTime realDateTo = (date + timeFrom).AddMinutes(jobTime);
                AL.CurrentJob.DateTo = realDateTo.Date;
                AL.CurrentJob.TimeTo = realDateTo - realDateTo.Date;
			    AL.CurrentJob.CompletionRatio = completionRatio;
			    AL.CurrentJob.Comment = comment;

                AL.PerformJobBookingForCurrentProduct();

			}
			catch (Exception ex)
			{
				this.HandleException(ex);
			}
		}

	    private void EstimateResourceQty(DateTime dateFrom, DateTime dateTo, TimeSpan timeFrom, TimeSpan timeTo)
	    {
            // A zero in either rate leaves the quantity field as it is, which also keeps
            // TimePerResUnit from being used as a zero divisor.
            if (AL.SelectedResource.ResUnitPerTime == 0 || AL.SelectedResource.TimePerResUnit == 0)
            {
                return;
            } 

	        // Seconds of the times are dropped, so the span is whole minutes: 08:00 to 09:30 gives
	        // 5400 seconds.
	        var dtTo = new DateTime(dateTo.Year, dateTo.Month, dateTo.Day, timeTo.Hours, timeTo.Minutes, 0);
	        var dtFrom = new DateTime(dateFrom.Year, dateFrom.Month, dateFrom.Day, timeFrom.Hours, timeFrom.Minutes, 0);
	        var seconds = (int)dtTo.Subtract(dtFrom).TotalSeconds;

            // One unit per 1, 60 or 3600 seconds means the quantity is just elapsed seconds,
            // minutes or hours (5400 / 60 = 90), so it is filled and the field is disabled.
            if (AL.SelectedResource.ResUnitPerTime == 1)
            {
                if (AL.SelectedResource.TimePerResUnit == 1 || AL.SelectedResource.TimePerResUnit == 60 ||
                    AL.SelectedResource.TimePerResUnit == 3600)
                {
                    Screen.SetResourceQty(((decimal) seconds)/AL.SelectedResource.TimePerResUnit);
                    Screen.DisableResourceQtyField();
                    return;
                }
            }            
    
	        // Any other rate scales linearly: with 2 units per 3600 seconds, 5400 seconds gives
	        // 5400 / 3600 * 2 = 3.
	        Screen.SetResourceQty( ((decimal)seconds)/AL.SelectedResource.TimePerResUnit 
                * AL.SelectedResource.ResUnitPerTime);
	    }

	    public void OnProductQtyValidating(decimal productQty)
	    {
            // When the quantity is time-derived and disabled, the product quantity must not
            // overwrite it, so the same rate check returns early.
            if (AL.SelectedResource.ResUnitPerTime == 1)
            {
                if (AL.SelectedResource.TimePerResUnit == 1 || AL.SelectedResource.TimePerResUnit == 60 ||
                    AL.SelectedResource.TimePerResUnit == 3600)
                {
                    return;
                }
            }

	        // Otherwise a positive product quantity times a positive base quantity becomes the
	        // resource quantity, for example 4 * 2.5 = 10; other values leave it alone.
	        if (AL.SelectedResource.BaseQuantity > 0 && productQty > 0)
	        {
	            Screen.SetResourceQty(productQty * AL.SelectedResource.BaseQuantity);
	        }
	    }
	}
}
