/*
 * Handles logout, timeout, the booking sequence and job creation for the shared AppLogic instance.
 * Booking moves through a fixed chain: main product, then by-products, then materials, then
 * confirmation. Each step either opens a screen for the user and stops, or fills in planned
 * quantities and calls the next step. CreateNewJob builds a Job from a production-order resource,
 * the logged-in employee, the posting time and the current job type. It can also load materials
 * and products from the server. The remaining members are thin wrappers that open an MWService for
 * a single server call.
 */
using System;
using System.Collections.Generic;

using AppLogicBaseInterfaces;
using BradeRex;
using BXMWServices;
using BLServicesBaseInterfaces;
using AppLogicBaseCustomization;

using Clients;
using BxServiceCommon.Data;

namespace NorreRio
{
    public partial class AppLogic
    {
        /// <summary>
        /// Reads Employee's name for the message before clearing it, so Employee must not be null
        /// when this runs.
        /// </summary>
        void Logout(bool isTimeOut)
        {
            if (isTimeOut)
            {
                this.UIConnector.ShowWarningMessage(UIConnector.TranslateText("TimeExpireLogout", this.Employee.FirstName, this.Employee.LastName));
            }
            else
            {
                this.UIConnector.ShowInformationMessage(UIConnector.TranslateText("SuccessfullLogout", this.Employee.FirstName, this.Employee.LastName));
            }

            // The order matters: the employee is cleared and the UI is reset before returning to
            // LoginScreen, which must already have been set.
            this.Employee = null;
            this.UIConnector.Reset();
            this.UIConnector.GoBackToScreen(LoginScreen);
        }

        public void TimeOut()
        {
            try
            {
                // Both public entry points pass any exception to the UI handler, so a failure
                // during logout never reaches the caller.
                this.Logout(true);
            }
            catch (Exception ex)
            {
                this.UIConnector.HandleException(ex);
            }
        }

        public void Logout()
        {
            try
            {
                this.Logout(false);
            }
            catch (Exception ex)
            {
                this.UIConnector.HandleException(ex);
            }
        }

        #region Booking handlers

        /// <summary>
        /// Starts the booking chain. Opening a screen ends the call, and the chain continues from
        /// outside this method. Falling through goes on to by-products.
        /// </summary>
        internal void PerformJobBookingForCurrentProduct()
        {
            if (this.CurrentJob.MainProduct != null)
            {
                // Quantities are asked for when something was completed or simple work time mode
                // is on. For example, CompletedQuantity 0 with simple mode off goes to the else
                // branch, which also catches negative quantities.
                if (this.CurrentJob.MainProduct.CompletedQuantity > 0 || this.Configuration.SimpleWorkTimeMode)
                {
                    if (!this.Configuration.SkipProductSerialBatchQuantitiesScreen)
                    {
                        SerialBatchPickerCurrentProduct = this.CurrentJob.MainProduct;
                        SerialBatchPickerCurrentProductQuantity = this.CurrentJob.MainProduct.CompletedQuantity;

                        // A product marked as serial goes to the serial screen even if it is also
                        // marked as batch. When it is neither, execution falls through to the
                        // by-products step.
                        if (this.CurrentJob.MainProduct.IsSerial)
                        {
                            this.UIConnector.NewProductSerialNumbersScreen();
                            return;
                        }

                        if (this.CurrentJob.MainProduct.IsBatch)
                        {
                            this.UIConnector.NewProductBatchNumbersScreen();
                            return;
                        }
                    }
                }
                else
                {
                    // Nothing was completed, so any earlier quantity and serial or batch picks are
                    // reset before moving on.
                    this.CurrentJob.MainProduct.CompletedQuantity = 0.0m;
                    this.CurrentJob.MainProduct.SerialBatchNumbers.Clear();
                }
            }

            this.PerformBookingForCurrentByProducts();
        }

        internal void PerformBookingForCurrentByProducts()
        {
            // The screen opens only when it is not skipped and there are by-products. Otherwise,
            // every by-product is booked at its planned quantity.
            if (!this.Configuration.SkipByProductQuantitiesScreen && this.CurrentJob.ByProducts.Count > 0)
            {
                this.UIConnector.NewByProductsScreen();
            }
            else
            {
                if (this.CurrentJob.ByProducts != null)
                  foreach (JobProduct p in this.CurrentJob.ByProducts)
                  {
                      p.CompletedQuantity = p.PlannedQuantity;
                  }

                this.PerformBookingForMaterials();
            }
        }

        internal void PerformBookingForMaterials()
        {
            // Same pattern as for by-products. When the materials screen is skipped or there are
            // no materials, each material takes its planned quantity and the chain ends at the
            // confirmation screen.
            if (!this.Configuration.SkipMaterialQuantitiesScreen && this.CurrentJob.Materials.Count > 0)
            {
                this.UIConnector.NewMaterialsScreen();
            }
            else
            {
                if (this.CurrentJob.Materials != null) {
                  foreach (JobMaterial m in this.CurrentJob.Materials)
                  {
                      m.Quantity = m.PlannedQuantity;
                  }
                }

                this.UIConnector.NewJobConfirmationScreen();
            }
        }

        #endregion

        // Gives the current job the hours, completion and comment booked on that job.
        internal void TakeBookedTimes(Job job)
        {
            // Copies only these six fields. CurrentJob must already be set, and it keeps its own
            // identity and quantities.
            this.CurrentJob.DateFrom = job.DateFrom;
            this.CurrentJob.TimeFrom = job.TimeFrom;
            this.CurrentJob.DateTo = job.DateTo;
            this.CurrentJob.TimeTo = job.TimeTo;
            this.CurrentJob.CompletionRatio = job.CompletionRatio;
            this.CurrentJob.Comment = job.Comment;
        }

        internal Job CreateNewJob(ProductionOrderResource resource, decimal productQuantity, decimal resourceQuantity, bool setupMaterialsAndProducts, decimal plannedQuantity, decimal resourceAdditionalQuantity, bool isNew, bool isFinished)
        {
            Job job = new Job();

            // When this is false, the job gets empty material and by-product lists and no main
            // product.
            if (setupMaterialsAndProducts)
            {
                using (var MW = new MWService())
                {
                    // All three queries use CurrentJobType and productQuantity. plannedQuantity is
                    // passed only to the by-product and main-product queries.
                    job.Materials = MW.Instance.QueryMaterialsForResource(this.BLRequestCtx, resource.ID, this.CurrentJobType, productQuantity);
                    job.ByProducts = MW.Instance.QueryByProductsForResource(this.BLRequestCtx, resource.ID, this.CurrentJobType, productQuantity, plannedQuantity);
                    job.MainProduct = MW.Instance.GetMainProductForResource(this.BLRequestCtx, resource.ID, this.CurrentJobType, productQuantity, plannedQuantity);


                    // Skipping the quantity screen implies prefilling, so the booked quantities
                    // equal the planned ones.
                    if (Configuration.PreFillPlannedMaterialQuantities || Configuration.SkipMaterialQuantitiesScreen)
                    {
                        foreach (var m in job.Materials)
                        {
                            m.Quantity = m.PlannedQuantity;
                        }
                    }

                    if (Configuration.PreFillPlannedByProductQuantities || Configuration.SkipByProductQuantitiesScreen)
                    {

                        foreach (var p in job.ByProducts)
                        {
                            p.CompletedQuantity = p.PlannedQuantity;
                        }

                        // The main product is prefilled under the same by-product settings as the
                        // by-products.
                        job.MainProduct.CompletedQuantity = job.MainProduct.PlannedQuantity;
                    }
                }
            }
            else
            {
                job.ByProducts = new List<JobProduct>();
                job.Materials = new List<JobMaterial>();
            }

            // A new job gets the ID -1. An existing one reuses the resource's ActivityCode.
            job.ID = isNew ? -1 : resource.ActivityCode;
            job.IsNew = isNew;
            job.CompletedResourceQty = resourceQuantity;
            job.MachineDuration = 0;
            job.PersonDuration = 0;
            job.EmployeeID = this.Employee.EmpNumber;
            job.Date = this.RunningJobsPostingDateTime.Date;
            // The posting moment is split into a date and a time of day. For example, 14:30 on
            // some day gives Date at midnight of that day and Time as a 14:30 time span.
            job.Time = this.RunningJobsPostingDateTime - this.RunningJobsPostingDateTime.Date;
            job.ResourceCode = resource.Code;
            job.ResourceName = resource.Name;
            job.JobType = this.CurrentJobType;
            job.ProductCode = resource.MainProductCode;
            job.ProductName = resource.MainProductName;
            job.ProductionOrderDocEntry = resource.ProductionOrderDocEntry;
            job.ProductionOrderDocNum = resource.ProductionOrderDocNum;
            job.ProductionOrderLineNum = resource.LineNum;
            job.ProductionOrderResourceID = resource.ID;
            job.MachineCode = resource.MachineCode;
            job.LaborEmpNum = resource.LaborEmpNum;
            // When the resource has neither a machine nor a labor employee, the logged-in employee
            // is used as the labor employee.
            if ((string.IsNullOrEmpty(resource.MachineCode)) && (resource.LaborEmpNum == 0))
            {
                job.LaborEmpNum = this.Employee.EmpNumber;
            }

            job.TimePerResource = resource.TimePerResUnit;
            job.ResourcePerTime = resource.ResUnitPerTime;
            job.ResoureUoM = resource.UoM;

            job.IsFinished = isFinished;

            // The job records the configuration's mode at creation time. Reading Configuration
            // here may trigger a refresh.
            job.IsSimpleWorkTimeMode = Configuration.SimpleWorkTimeMode;

            return job;
        }

        internal DateTime ServerTime
        {
            get
            {
                DateTime? serverTime = DateTime.Now;
                using (var MW = new MWService())
                {
                    serverTime = MW.Instance.GetServerTime(BLRequestCtx);
                }
                // Each read is a server call. A null reply makes .Value throw, and ToUniversalTime
                // treats a value of unspecified kind as local time.
                return serverTime.Value.ToUniversalTime();
            }
        }

        public UserPrintingResults UserPrinting(UserPrintingRequest printData)
        {
            using (var MWS = new MWService())
            {
                // A new MWService is opened for each print request and disposed when the call
                // returns.
                return MWS.Instance.UserPrinting(BLRequestCtx, printData);
            }
        }

        public void Quit()
        {
            using (var MWS = new MWService())
            {
                // Sends Quit using the current request context, over a service instance that lives
                // only for this call.
                MWS.Instance.Quit(BLRequestCtx);
            }
        }


    }
}
