/*
 * Handles the start-job screen, where an employee scans a resource ID, optionally picks a machine
 * or labor asset, and then books a setup start or a job start. OnResourceIDScanned validates the
 * resource through MWService, splits off an optional activity code, and fills ScannedResource plus
 * cached asset or labor lists that the later asset handlers reuse. Both start handlers reject
 * duplicate or blocked bookings through service checks, send the job with CreateOrUpdateJob, and
 * then return to the login screen, the running-jobs screen, or a new running-jobs screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorreRio.Screens;
using NorreRio.EventInterfaces;
using BradeRex;
using BLRef.MWTE.Utils;
using BLRef.MWTE.Services;
using AppLogicBaseInterfaces;


namespace NorreRio.Events
{
	public partial class StartJobEvents : NorreRio.EventsBase, NorreRio.EventInterfaces.IStartJobEvents
	{
		#region FIELDS
		protected NorreRio.Screens.IStartJobScreen Screen
		{
			get { return (NorreRio.Screens.IStartJobScreen)base.Screen; }
		}
		/// <summary>
		/// Resource accepted by the last successful scan; while null, start and asset actions are
		/// refused. Its MachineCode and LaborEmpNum hold the chosen asset.
		/// </summary>
		private BradeRex.ProductionOrderResource ScannedResource { get; set; }
		/// <summary>
		/// Cached per scanned resource: cleared on each new scan and loaded lazily by the asset
		/// handlers.
		/// </summary>
		private List<BradeRex.Item> AvailableAssets { get; set; }
		private List<BradeRex.Employee> AvailableLabors { get; set; }

		private BradeRex.Item SelectedAsset { get; set; }
		private BradeRex.Employee SelectedLabor { get; set; }
		#endregion //FIELDS


		#region CTOR DTOR
		public StartJobEvents(NorreRio.Screens.IStartJobScreen screen)
		: base(screen)
		{
		}
		#endregion


		#region Base Class Methods
			#region OnLoad, OnUnload
			public override void OnLoad()
			{
				try
				{
					base.OnLoad();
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
				}
				catch (Exception ex)
				{
					UI.HandleException(ex);
				}
			}
			#endregion
		#endregion

		#region Methods
		public void OnLogout()
		{
			try
			{
				// Opened from running jobs, cancel only closes this screen; opened right after
				// login, it logs the employee out.
				if (AL.StartJobScreenComesFromRunningJobs)
				{
					Screen.CloseScreen();
				}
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
				// An empty scan clears the resource and asset so no stale resource can be booked.
				if (string.IsNullOrEmpty(operationID))
				{
					ScannedResource = null;
					Screen.FillResourceField(null);
					Screen.FillAssetField(null);
				}
				else
				{
					var resID = operationID;
					// A third dash-separated part is an activity code: "A-B-7" gives code 7 and
					// resource ID "A-B", while "A-B" gives -1. A non-numeric third part throws in
					// Convert.ToInt32 and lands in the catch.
					var acCode = resID.Split('-').Count() > 2 ? Convert.ToInt32(resID.Split('-')[2]) : -1;
					// A code of 0 or below counts as absent, so "A-B-0" is looked up whole.
					var acAvailable = resID.Split('-').Count() > 2 && acCode > 0;

					if (acAvailable)
						resID = resID.Substring(0, resID.LastIndexOf('-'));

					using (var svc = new MWService())
					{
						ScannedResource = svc.Instance.GetProductionOrderResourceByID(BLRequestCtx, resID);
						// A resource that exists but disallows job booking gets a different
						// message from one not found, hence the found flag taken before clearing.
						if (ScannedResource == null || !ScannedResource.IsJobBookingEnabled)
						{
							var found = ScannedResource != null;
							ScannedResource = null;
							Screen.FillResourceField(null);
							Screen.FillAssetField(null);
							Screen.FocusOnResourceField();

							if (found)
								ShowErrorMessage("BookingOnResourceIsNotAllowed", resID);
							else
								ShowErrorMessage("NoOperationFound", resID);
							return;
						}

						// The precreated-job check uses the full scanned string, code included,
						// not the stripped resID.
						if (acAvailable && !svc.Instance.HasPrecreatedJob(BLRequestCtx, operationID, AL.Employee.EmpNumber).Value)
						{
							ShowErrorMessage("NoActivityFoundForKey", acCode);
							ScannedResource = null;
							Screen.FillResourceField(null);
							Screen.FillAssetField(null);
							Screen.FocusOnResourceField();
							return;
						}

						//recieved operationID from reg code may be different from ProductionOrderResourceIDD,
						//we need the original for other calls.
						ScannedResource.ActivityCode = acCode;
						Screen.FillResourceField(ScannedResource);
						// Caches from a previous resource are dropped before the asset field is
						// reset.
						AvailableAssets = null;
						AvailableLabors = null;
						Screen.FillAssetField(null);

						// With an activity code, the job's comment replaces the resource notes
						// shown in the comment field.
						BradeRex.Job job = null;
						if (acAvailable)
						{
							job = svc.Instance.GetJobByCode(BLRequestCtx, acCode);
						}

						if (job != null)
						{
							ScannedResource.Notes = job.Comment;
						}
						
						// The comment field is enabled only when there are notes to show.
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

						switch (ScannedResource.ResourceType)
						{
							case ResourceTypes.Labor:
							{
								// A count of 1 picks the only labor automatically, more than 1
								// only enables the field for a choice, and 0 leaves the field
								// unenabled here.
								int count = svc.Instance.GetLaborCount(BLRequestCtx, resID).Value;
								if (count > 0)
								{
									Screen.EnableAssetField(ScannedResource.ResourceType);
								}

								if (count == 1)
								{
									AvailableLabors = svc.Instance.QueryLaborsForResource(BLRequestCtx, resID);
									Screen.FillAssetField(AvailableLabors[0]);
									// Storing the chosen employee number makes later booking
									// checks use it instead of the logged-in employee.
									ScannedResource.LaborEmpNum = AvailableLabors[0].EmpNumber;
								}
								break;
							}
							case ResourceTypes.Machine:
							{
								int count = svc.Instance.GetFixedAssetsCount(BLRequestCtx, resID).Value;
								if (count > 0)
								{
									Screen.EnableAssetField(ScannedResource.ResourceType);
								}

								if (count == 1)
								{
									AvailableAssets = svc.Instance.QueryFixedAssetsForResource(BLRequestCtx, resID);
									Screen.FillAssetField(AvailableAssets[0]);
									// This machine code is sent with the IsJobAlreadyStarted and
									// HasJobSetupOpen checks.
									ScannedResource.MachineCode = AvailableAssets[0].Code;
								}
								break;
							}
								
							// Other resource types enable the asset field with no count check or
							// preselection.
							default:
							{
								Screen.EnableAssetField(ScannedResource.ResourceType);
								break;
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				UI.HandleException(ex);
			}
		}

		public void OnStartSetupPressed()
		{
			try
			{
				using (var svc = new MWService())
				{
					// Checks run in order; the first failure shows its message and stops, so no
					// job is sent.
					if (ScannedResource == null)
					{
						ShowErrorMessage("PleaseTypeAValidResourceIDFirst");
						return;
					}

					if (!AL.Configuration.SetupBookingsEnabled)
					{
						ShowErrorMessage("SetupBookingsAreNotAllowed");
						return;
					}

					// LaborEmpNum 0 means no labor was picked, so the logged-in employee's number
					// is checked instead.
					if (svc.Instance.IsJobAlreadyStarted(BLRequestCtx, ScannedResource.ID, AL.Employee.EmpNumber, ScannedResource.MachineCode,
							ScannedResource.LaborEmpNum != 0 ? ScannedResource.LaborEmpNum : AL.Employee.EmpNumber).Value)
					{
						ShowErrorMessage("YouHaveAlreadyStartedThisJobOnThisAsset");
						return;
					}

					if (svc.Instance.HasJobSetupOpen(BLRequestCtx, ScannedResource.ID, ScannedResource.MachineCode,
							ScannedResource.LaborEmpNum != 0 ? ScannedResource.LaborEmpNum : AL.Employee.EmpNumber).Value)
					{
						ShowErrorMessage("PleaseFirstCloseTheSetupJobForThisResource");
						return;
					}
					
					var serverTime = AL.ServerTime;
					// True when the scan carried no activity code, e.g. ActivityCode -1.
					var isNewJob = (ScannedResource.ActivityCode <= 0);
					var nJob = AL.CreateNewJob(ScannedResource, 0, 0, false, 0, 0, isNewJob, false);

					// The setup job stays in this local; unlike OnStartJobPressed, the AL booking
					// state is left unchanged.
					nJob.JobType = JobTypes.StartSetup;
					nJob.ProductionOrderResourceID = ScannedResource.ID;
					nJob.Date = serverTime.Date;
					// Time is the time of day: a server time of 14:30:00 on any date gives
					// 14:30:00 once the date part is subtracted.
					nJob.Time = serverTime - serverTime.Date;
					var outNewJob = svc.Instance.CreateOrUpdateJob(BLRequestCtx, nJob);
					// An ID different from the one sent is reported as a created booking; the same
					// ID is reported as a modification.
					if (outNewJob.ID != nJob.ID)
						ShowInformationMessage("BookingSuccessfullyCreated");
					else
						ShowInformationMessage("BookingHasBeenModified");

					// LogoutAfterBooking returns to the login screen; otherwise an open
					// running-jobs screen is reused, or a new one is opened.
					if (AL.Configuration.LogoutAfterBooking)
						UI.GoBackToScreen(AL.LoginScreen);
					else if (AL.RunningJobsScreen != null)
						UI.GoBackToScreen(AL.RunningJobsScreen);
					else
						UI.NewRunningJobsScreen();
				}
			}
			catch (Exception ex)
			{
				UI.HandleException(ex);
			}
		}


		public void OnStartJobPressed()
		{
			try
			{
				using (var svc = new MWService())
				{
					if (ScannedResource == null)
					{
						ShowErrorMessage("PleaseTypeAValidResourceIDFirst");
						return;
					}

					if (svc.Instance.IsJobAlreadyStarted(BLRequestCtx, ScannedResource.ID, AL.Employee.EmpNumber, ScannedResource.MachineCode,
							ScannedResource.LaborEmpNum != 0 ? ScannedResource.LaborEmpNum : AL.Employee.EmpNumber).Value)
					{
						ShowErrorMessage("YouHaveAlreadyStartedThisJobOnThisAsset");
						return;
					}

					// With planned setups enforced, a resource whose setup planned quantity is
					// above zero must already have a setup job.
					if (AL.Configuration.EnforcePlannedSetups &&
							ScannedResource.SetupPlannedQuantity > 0 && !svc.Instance.HasJobSetup(BLRequestCtx, ScannedResource.ID).Value)
					{
						ShowErrorMessage("StartSetupIsRequiredBeforeStartingJob");
						return;
					}

					if (svc.Instance.HasJobSetupOpen(BLRequestCtx, ScannedResource.ID, ScannedResource.MachineCode,
							ScannedResource.LaborEmpNum != 0 ? ScannedResource.LaborEmpNum : AL.Employee.EmpNumber).Value)
					{
						ShowErrorMessage("PleaseFirstCloseTheSetupJobForThisResource");
						return;
					}

					// Unlike a setup start, a job start records its mode, type, posting time and
					// job in AL.
					AL.CurrentJobBookingMode = BookingMode.Start;
					AL.CurrentJobType = JobTypes.StartJob;
					AL.RunningJobsPostingDateTime = AL.ServerTime;
					var isNewJob = (ScannedResource.ActivityCode <= 0);
					AL.CurrentJob = AL.CreateNewJob(ScannedResource, 0, 0, true, 0, 0, isNewJob, false);

					var outJob = svc.Instance.CreateOrUpdateJob(BLRequestCtx, AL.CurrentJob);
					if (outJob.ID != AL.CurrentJob.ID)
						ShowInformationMessage("BookingSuccessfullyCreated");
					else
						ShowInformationMessage("BookingHasBeenModified");

					if (AL.Configuration.LogoutAfterBooking)
						UI.GoBackToScreen(AL.LoginScreen);
					else if (AL.RunningJobsScreen != null)
						UI.GoBackToScreen(AL.RunningJobsScreen);
					else
						UI.NewRunningJobsScreen();
				}
			}
			catch (Exception ex)
			{
				UI.HandleException(ex);
			}
		}


		public void OnAssetCFLClicked()
		{
			try
			{
				using (var svc = new MWService())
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
						{
							// With no assets, the chooser button does nothing and shows no
							// message.
							int count = svc.Instance.GetFixedAssetsCount(BLRequestCtx, ScannedResource.ID).Value;
							if (count <= 0)
							{
								return;
							}

							// The list is loaded once per scanned resource and reused by later
							// clicks and asset scans.
							if (AvailableAssets == null)
							{
								AvailableAssets = svc.Instance.QueryFixedAssetsForResource(BLRequestCtx, ScannedResource.ID);
							}
							
							// The chooser's id is the kind's name, "Asset", and this screen is its
							// parent.
							UI.NewSimpleChooserScreen(Screen, AvailableAssets, null, SimpleChooserKind.Asset, SimpleChooserKind.Asset.ToString());
							break;
						}
						case ResourceTypes.Labor:
						{
							int count = svc.Instance.GetLaborCount(BLRequestCtx, ScannedResource.ID).Value;
							if (count <= 0)
							{
								return;
							}

							if (AvailableLabors == null)
							{
								AvailableLabors = svc.Instance.QueryLaborsForResource(BLRequestCtx, ScannedResource.ID);
							}
							
							UI.NewSimpleChooserScreen(Screen, AvailableLabors, null, SimpleChooserKind.Labor, SimpleChooserKind.Labor.ToString());
							break;
						}
						default:
						{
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

		public void OnAssetCodeScanned(string assetCode)
		{
			// This clearing path runs before the try block and resets both the machine code and
			// the labor number.
			if (string.IsNullOrEmpty(assetCode))
			{
				Screen.FillAssetField(null);
				if (ScannedResource != null) { ScannedResource.MachineCode = null; ScannedResource.LaborEmpNum = 0; }
				return;
			}
			
			try
			{
				using (var svc = new MWService())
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
						// Only machine and labor resources are matched; other types leave the
						// field unchanged with no message.
						switch (ScannedResource.ResourceType)
						{
							case ResourceTypes.Machine:
							{
								if (AvailableAssets == null)
								{
									AvailableAssets = svc.Instance.QueryFixedAssetsForResource(BLRequestCtx, ScannedResource.ID);
								}
							
								foreach (var item in AvailableAssets)
								{
									// Matching is exact and case-sensitive on the asset code.
									if (item.Code.Equals(assetCode))
									{
										SelectedAsset = item;
										ScannedResource.MachineCode = item.Code;
										Screen.FillAssetField(item);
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
							}
							case ResourceTypes.Labor:
							{
								if (AvailableLabors == null)
								{
									AvailableLabors = svc.Instance.QueryLaborsForResource(BLRequestCtx, ScannedResource.ID);
								}

								foreach (var item in AvailableLabors)
								{
									// Labor codes are compared as text against the employee
									// number, so "042" does not match 42.
									if (item.EmpNumber.ToString().Equals(assetCode))
									{
										SelectedLabor = item;
										ScannedResource.LaborEmpNum = item.EmpNumber;
										Screen.FillAssetField(item);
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
				// An empty filter is passed, and the current resource, possibly null, is given as
				// the selected resource.
				UI.NewResourcePickerScreen(Screen, ScannedResource, "");
			}
			catch (Exception ex)
			{
				UI.HandleException(ex);
			}
		}






		#endregion //METHODS
	}
}
