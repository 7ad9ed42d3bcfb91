/*
 * Handles the events of the start-booking screen. An operation ID is scanned or picked and split
 * into a resource ID and an optional activity code. It is then looked up through MWService, and
 * the result is kept in ScannedResource and shown with its notes and, for labor or machine
 * resources, an asset or labor field. The asset or labor can then be scanned or chosen from a
 * list, and the choice is written onto ScannedResource as MachineCode or LaborEmpNum.
 * OnBookHoursPressed checks the resource against started and setup jobs, builds the current job
 * from ScannedResource and opens the book-hours screen. The resource must be scanned first: the
 * asset handlers and OnBookHoursPressed report an error while ScannedResource is null.
 */
using System;
using BxServiceCommon.Data;
using BradeRex;
using System.Collections.Generic;
using System.Linq;
using NorreRio.EventInterfaces;
using NorreRio.Screens;

namespace NorreRio.Events
{
    public class StartBookEvents : EventsBase, IStartBookEvents
    {
        /// <summary>
        /// Casts base.Screen to the screen interface the constructor accepts and passes to the
        /// base.
        /// </summary>
        protected IStartBookScreen Screen
        {
            get
            {
                return (IStartBookScreen) base.Screen;
            }
        }
        /// <summary>
        /// Resource found by the last accepted scan. It is null until then, and is reset to null
        /// when a scan is empty, unknown, not bookable or names an activity without a precreated
        /// job. Its ActivityCode, Notes, MachineCode and LaborEmpNum are set here and read again
        /// when the job is built.
        /// </summary>
        private ProductionOrderResource ScannedResource { get; set; }
        /// <summary>
        /// Lazily loaded lists of fixed assets and labors for ScannedResource. Null means not yet
        /// queried, and each accepted resource scan resets both so the lists of a previous resource
        /// are not reused.
        /// </summary>
        private List<Item> AvailableAssets { get; set; }
        private List<Employee> AvailableLabors { get; set; }
        /// <summary>
        /// Last asset or labor matched by OnAssetCodeScanned.
        /// </summary>
        private Item SelectedAsset { get; set; }
        private Employee SelectedLabor { get; set; }
        public StartBookEvents(IStartBookScreen screen)
            : base(screen)
        {
            // Registers this screen on AL.StartBookScreen; OnUnload sets it back to null.
            AL.StartBookScreen = screen;
        }

        public override void OnLoad()
        {
            try
            {
                base.OnLoad();
                // The cancel caption follows whether the screen was opened from running jobs, the
                // same flag OnLogout uses to choose between closing the screen and logging out.
                Screen.SetCancelButtonCaption(AL.StartJobScreenComesFromRunningJobs);
                if (!AL.Configuration.ResourcePickingEnabled)
                    Screen.DisableResourcePicking();
            }
            catch (Exception ex)
            {
                UI.HandleException(ex);
            }
        }

        public override void OnUnload()
        {
            try
            {
                base.OnUnload();
                // Clears the screen reference set in the constructor once the base unload has run.
                AL.StartBookScreen = null;
            }
            catch (Exception ex)
            {
                UI.HandleException(ex);
            }
        }

        public void OnLogout()
        {
            try
            {
                // When opened from running jobs, logout only closes this screen; otherwise the
                // employee field is cleared before AL.Logout runs.
                if (AL.StartJobScreenComesFromRunningJobs)
                    Screen.CloseScreen();
                else
                {
                    Screen.ClearEmployeeOnLogout();
                    AL.Logout();
                }
            }
            catch (Exception ex)
            {
                UI.HandleException(ex);
            }
        }

        public void OnResourceIDScanned(string operationID)
        {
            try
            {
                // An empty scan drops the current resource, so the asset handlers and
                // OnBookHoursPressed then ask for a valid resource ID.
                if (string.IsNullOrEmpty(operationID))
                {
                    ScannedResource = null;
                    Screen.FillResourceField(null);
                    Screen.FillAssetField(null);
                }
                else
                {
                    var resID = operationID;
                    // Operation IDs with three or more dash-separated parts carry an activity code
                    // in the third part. 'PO1-10-7' gives activity 7 and resource ID 'PO1-10',
                    // 'PO1-10' gives -1, and 'PO1-10-0' gives 0 and keeps the full text as
                    // resource ID. A non-numeric third part makes Convert.ToInt32 throw, and the
                    // catch below passes that on.
                    var activityCode = resID.Split('-').Count() > 2 ? Convert.ToInt32(resID.Split('-')[2]) : -1;
                    var useActivity = resID.Split('-').Count() > 2 && activityCode > 0;
                    // Cuts at the last dash, so the resource ID is everything before the final
                    // segment.
                    if (useActivity)
                        resID = resID.Substring(0, resID.LastIndexOf('-'));
                    using (var mwService = new MWService())
                    {
                        // The lookup uses the resource ID without the activity suffix.
                        ScannedResource = mwService.Instance.GetProductionOrderResourceByID(BLRequestCtx, resID);
                        if (ScannedResource == null || !ScannedResource.IsJobBookingEnabled)
                        {
                            // Remembered before clearing, so the message can tell an unknown ID
                            // apart from a resource whose job booking is disabled.
                            var isResourceAvailable = ScannedResource != null;
                            ScannedResource = null;
                            Screen.FillResourceField(null);
                            Screen.FillAssetField(null);
                            Screen.FocusOnResourceField();
                            if (isResourceAvailable)
                                ShowErrorMessage("BookingOnResourceIsNotAllowed", resID);
                            else
                                ShowErrorMessage("NoOperationFound", resID);
                            return;
                        }
                        // The precreated-job check receives the full operationID, activity part
                        // included, and the logged-in employee's number. Without a match the
                        // resource is dropped and the fields are cleared, as for an unknown ID.
                        if (useActivity && !mwService.Instance.HasPrecreatedJob(BLRequestCtx, operationID, AL.Employee.EmpNumber).Value)
                        {
                            ShowErrorMessage("NoActivityFoundForKey", activityCode);
                            ScannedResource = null;
                            Screen.FillResourceField(null);
                            Screen.FillAssetField(null);
                            Screen.FocusOnResourceField();
                            return;
                        }
                        // Stored even when it is -1 or 0; OnBookHoursPressed treats any value <= 0
                        // as no activity and starts a new one.
                        ScannedResource.ActivityCode = activityCode;
                        Screen.FillResourceField(ScannedResource);
                        // Clears the cached lists of any previous resource, so the asset handlers
                        // query again for this one.
                        AvailableAssets = null;
                        AvailableLabors = null;
                        Screen.FillAssetField(null);
                        Job precreatedJob = null;
                        // A precreated job's comment replaces the resource notes, and the comment
                        // field is enabled only when the resulting notes are not empty.
                        if (useActivity)
                            precreatedJob = mwService.Instance.GetJobByCode(BLRequestCtx, activityCode);
                        if (precreatedJob != null)
                        {
                            ScannedResource.Notes = precreatedJob.Comment;
                        }
                        if (!string.IsNullOrEmpty(ScannedResource.Notes))
                        {
                            Screen.EnableCommentField(true);
                            Screen.FillCommentField(ScannedResource.Notes);
                        }
                        else
                        {
                            Screen.EnableCommentField(false);
                            Screen.FillCommentField(null);
                        }
                        // Labor and machine resources get the asset field only if at least one
                        // candidate exists. Exactly one candidate is filled in and written to the
                        // resource at once, while two or more leave the field empty for the user
                        // to scan or pick. Other resource types get the field without any lookup.
                        switch (ScannedResource.ResourceType)
                        {
                            case ResourceTypes.Labor:
                                var laborCount = mwService.Instance.GetLaborCount(BLRequestCtx, resID).Value;
                                if (laborCount > 0)
                                    Screen.EnableAssetField(ScannedResource.ResourceType);
                                if (laborCount == 1)
                                {
                                    // The list is loaded only in the single-candidate case; with
                                    // more candidates the asset handlers load it on demand.
                                    AvailableLabors = mwService.Instance.QueryLaborsForResource(BLRequestCtx, resID);
                                    Screen.FillAssetField(AvailableLabors[0]);
                                    ScannedResource.LaborEmpNum = AvailableLabors[0].EmpNumber;
                                }
                                break;
                            case ResourceTypes.Machine:
                                var assetsCount = mwService.Instance.GetFixedAssetsCount(BLRequestCtx, resID).Value;
                                if (assetsCount > 0)
                                    Screen.EnableAssetField(ScannedResource.ResourceType);
                                if (assetsCount == 1)
                                {
                                    AvailableAssets = mwService.Instance.QueryFixedAssetsForResource(BLRequestCtx, resID);
                                    Screen.FillAssetField(AvailableAssets[0]);
                                    ScannedResource.MachineCode = AvailableAssets[0].Code;
                                }
                                break;
                            default:
                                Screen.EnableAssetField(ScannedResource.ResourceType);
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                UI.HandleException(ex);
            }
        }

        /// <summary>
        /// Opens a chooser with the machine's fixed assets or the labor resource's labors. The
        /// count is queried on every click and the list only when it is not cached yet. A count of
        /// zero opens nothing, and other resource types do nothing.
        /// </summary>
        public void OnAssetCFLClicked()
        {
            try
            {
                using (var mwService = new MWService())
                {
                    if (ScannedResource == null)
                    {
                        ShowErrorMessage("PleaseTypeAValidResourceIDFirst");
                        Screen.FillAssetField(null);
                        Screen.FocusOnResourceField();
                        return;
                    }
                    switch (ScannedResource.ResourceType)
                    {
                        case ResourceTypes.Machine:
                            if (mwService.Instance.GetFixedAssetsCount(BLRequestCtx, ScannedResource.ID).Value <= 0)
                                return;
                            if (AvailableAssets == null)
                                AvailableAssets = mwService.Instance.QueryFixedAssetsForResource(BLRequestCtx, ScannedResource.ID);
                            UI.NewSimpleChooserScreen(Screen, AvailableAssets, null, SimpleChooserKind.Asset, SimpleChooserKind.Asset.ToString());
                            break;
                        case ResourceTypes.Labor:
                            if (mwService.Instance.GetLaborCount(BLRequestCtx, ScannedResource.ID).Value <= 0)
                                return;
                            if (AvailableLabors == null)
                                AvailableLabors = mwService.Instance.QueryLaborsForResource(BLRequestCtx, ScannedResource.ID);
                            UI.NewSimpleChooserScreen(Screen, AvailableLabors, null, SimpleChooserKind.Labor, SimpleChooserKind.Labor.ToString());
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                UI.HandleException(ex);
            }
        }

        /// <summary>
        /// Matches the entered code against the current resource's candidates: a fixed asset by
        /// Code, a labor by its employee number as text, so '1042' matches 1042 but '01042' does
        /// not. A match is stored in SelectedAsset or SelectedLabor and on ScannedResource. No
        /// match clears that value, refocuses the asset field and shows an error.
        /// </summary>
        public void OnAssetCodeScanned(string assetCode)
        {
            // Empty input clears both MachineCode and LaborEmpNum on the resource and returns
            // before the try block is entered.
            if (string.IsNullOrEmpty(assetCode))
            {
                Screen.FillAssetField(null);
                if (ScannedResource != null)
                {
                    ScannedResource.MachineCode = null;
                    ScannedResource.LaborEmpNum = 0;
                }
                return;
            }
            try
            {
                using (var mwService = new MWService())
                {
                    if (ScannedResource == null)
                    {
                        ShowErrorMessage("PleaseTypeAValidResourceIDFirst");
                        Screen.FillAssetField(null);
                        Screen.FocusOnResourceField();
                        return;
                    }
                    if (!string.IsNullOrEmpty(assetCode))
                    {
                        bool found = false;

                        switch (ScannedResource.ResourceType)
                        {
                            case ResourceTypes.Machine:
                                if (AvailableAssets == null)
                                    AvailableAssets = mwService.Instance.QueryFixedAssetsForResource(BLRequestCtx, ScannedResource.ID);
                                foreach (var asset in AvailableAssets)
                                {
                                    // string.Equals here is an ordinal, case-sensitive comparison.
                                    if (asset.Code.Equals(assetCode))
                                    {
                                        SelectedAsset = asset;
                                        ScannedResource.MachineCode = asset.Code;
                                        Screen.FillAssetField(asset);
                                        found = true;
                                        break;
                                    }
                                }
                                if (!found)
                                {
                                    ScannedResource.MachineCode = null;
                                    Screen.FillAssetField(null);
                                    Screen.FocusOnAssetField();
                                    ShowErrorMessage("PleaseSelectAValidAssetCodeFirst");
                                }
                                break;
                            case ResourceTypes.Labor:
                                if (AvailableLabors == null)
                                    AvailableLabors = mwService.Instance.QueryLaborsForResource(BLRequestCtx, ScannedResource.ID);
                                foreach (var labor in AvailableLabors)
                                {
                                    if (labor.EmpNumber.ToString().Equals(assetCode))
                                    {
                                        SelectedLabor = labor;
                                        ScannedResource.LaborEmpNum = labor.EmpNumber;
                                        Screen.FillAssetField(labor);
                                        found = true;
                                        break;
                                    }
                                }
                                if (!found)
                                {
                                    ScannedResource.LaborEmpNum = 0;
                                    Screen.FillAssetField(null);
                                    Screen.FocusOnAssetField();
                                    ShowErrorMessage("PleaseSelectAValidAssetCodeFirst");
                                }
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                UI.HandleException(ex);
            }
        }

        public void OnResourceCFLClicked()
        {
            try
            {
                // The picker receives the current resource, which may be null, and an empty string
                // as its third argument.
                UI.NewResourcePickerScreen(Screen, ScannedResource, "");
            }
            catch (Exception ex)
            {
                UI.HandleException(ex);
            }
        }

        /// <summary>
        /// Checks the resource in order: it must exist; it must not already be started by this
        /// employee on the same asset or labor; its setup must exist when planned setups are
        /// enforced and a setup quantity is planned; and it must have no open setup. Each failed
        /// check shows one message and stops. After that the current job is prepared and the
        /// book-hours screen opens.
        /// </summary>
        public void OnBookHoursPressed()
        {
            try
            {
                using (var mwService = new MWService())
                {
                    if (ScannedResource == null)
                    {
                        ShowErrorMessage("PleaseTypeAValidResourceIDFirst");
                        return;
                    }
                    // MachineCode and LaborEmpNum from the asset step are passed, so the check
                    // covers that particular asset or labor.
                    if (mwService.Instance.IsJobAlreadyStarted(BLRequestCtx, ScannedResource.ID, AL.Employee.EmpNumber, ScannedResource.MachineCode, ScannedResource.LaborEmpNum).Value)
                    {
                        ShowErrorMessage("YouHaveAlreadyStartedThisJobOnThisAsset");
                        return;
                    }
                    if (AL.Configuration.EnforcePlannedSetups && ScannedResource.SetupPlannedQuantity > 0 && !mwService.Instance.HasJobSetup(BLRequestCtx, ScannedResource.ID).Value)
                    {
                        ShowErrorMessage("StartSetupIsRequiredBeforeStartingJob");
                        return;
                    }
                    if (mwService.Instance.HasJobSetupOpen(BLRequestCtx, ScannedResource.ID, ScannedResource.MachineCode, ScannedResource.LaborEmpNum).Value)
                    {
                        ShowErrorMessage("PleaseFirstCloseTheSetupJobForThisResource");
                        return;
                    }
                    AL.CurrentJobBookingMode = BookingMode.Stop;
                    AL.CurrentJobType = JobTypes.CompletedJob;
                    AL.RunningJobsPostingDateTime = AL.ServerTime;
                    // With no activity code (0 or -1) a new starting activity is used, and its
                    // start and end are both set to the same server-time instant. Otherwise the
                    // precreated activity is loaded, and its booked times and finished flag are
                    // taken over.
                    var useStartingActivity = ScannedResource.ActivityCode <= 0;
                    AL.CurrentJob = AL.CreateNewJob(ScannedResource, 0, 0, true, 0, 0, useStartingActivity, false);
                    AL.SelectedResource = ScannedResource;
                    if (useStartingActivity)
                    {
                        // A single server-time read supplies both date and time of day, so the
                        // from and to values match exactly.
                        var date = AL.ServerTime;
                        AL.CurrentJob.DateFrom = date.Date;
                        AL.CurrentJob.TimeFrom = date.TimeOfDay;
                        AL.CurrentJob.DateTo = date.Date;
                        AL.CurrentJob.TimeTo = date.TimeOfDay;
                    }
                    else
                    {
                        var activity = mwService.Instance.GetJobByCode(BLRequestCtx, ScannedResource.ActivityCode);
                        AL.TakeBookedTimes(activity);
                        AL.CurrentJob.IsFinished = activity.IsFinished;
                    }
                    UI.NewBookHoursScreen();
                }
            }
            catch (Exception ex)
            {
                UI.HandleException(ex);
            }
        }
    }
}
