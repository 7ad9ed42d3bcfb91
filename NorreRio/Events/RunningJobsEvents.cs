using System;
using NorreRio.Screens;
using NorreRio.EventInterfaces;
using AppLogicBaseCustomization;
using BLRef.MWTE.Utils;

namespace NorreRio.Events
{
	/// <summary>
	/// Summary description for RunningJobsEvents.
	/// </summary>
	public partial class RunningJobsEvents : EventsBase, IRunningJobsEvents
	{
		#region FIELDS
		protected IRunningJobsScreen Screen
		{
			get { return (IRunningJobsScreen)base.Screen; }
		}

		[CustomExposedProperty("SelectedJob")]
		protected BradeRex.ProductionOrderResource SelectedJob { get; set; }
		#endregion
				
		#region CTOR DTOR
		/// <summary>
		/// Initializes a new instance of the <see cref="RunningJobsEvents"/> class.
		/// </summary>
		/// <param name="screen">The screen.</param>
		public RunningJobsEvents(IRunningJobsScreen screen)
			: base(screen)
		{
			// Registers this screen globally. StartJobEvents goes back to it when it is set, and
			// opens a new running-jobs screen when it is null.
			AL.RunningJobsScreen = screen;
		}
		#endregion

		#region Base Methods
		#region OnLoad, OnUnload
		public override void OnLoad()
		{
			try
			{
				base.OnLoad();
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
				// Cleared after the base unload so that a closed screen is never returned to.
				AL.RunningJobsScreen = null;
			}
			catch (Exception ex)
			{
				UI.HandleException(ex);
			}
		}
		#endregion
		#endregion

		#region Methods

		/// <summary>
		/// Called when [logout].
		/// </summary>
		public void OnLogout()
		{
			try
			{
				Screen.ClearEmployeeOnLogout();
				AL.Logout();
			}
			catch (Exception ex)
			{
				UI.HandleException(ex);
			}
		}

		/// <summary>
		/// Called when [activate].
		/// </summary>
		public void OnActivate()
		{
			try
			{
				// Force-stop uses the resource list already held; the list is not re-queried in
				// this branch.
				if (AL.RunningJobsForceStopScreen)
				{
					// With no running resources the employee is sent to the start screen instead,
					// and the force-stop flag stays set.
					if (!OnHandleIfNoResourceOnActivate())
					{
					AL.RunningJobsForceStopScreen = false;
					UI.NewStopJobScreen();
				}
				}
				else
				{
					// Cleared first so that a selection from the previous list does not survive
					// the refresh.
					AL.SelectedResource = null;

					using (MWService svc = new MWService())
					{
						AL.RunningJobsResources = svc.Instance.QueryActivePendingJobs(BLRequestCtx, (AL.Employee.EmpNumber));
					}

					Screen.SetListDataSource(AL.RunningJobsResources);
					OnHandleIfNoResourceOnActivate();
				}
			}
			catch (Exception ex)
			{
				UI.HandleException(ex);
			}
		}

		/// <summary>
		/// Called when [resource ID scanned].
		/// </summary>
		/// <param name="resourceID">The resource ID.</param>
		public void OnResourceIDScanned(string resourceID)
		{
			try
			{
				if (!string.IsNullOrEmpty(resourceID))
				{
					foreach (BradeRex.ProductionOrderResource res in AL.RunningJobsResources)
					{
						if (res.ID == resourceID)
						{
							Screen.SelectResource(res);
							// Clears the scan input and refocuses it for the next scan. An empty
							// or unmatched ID changes nothing.
							Screen.ClearResource();
							Screen.FocusOnResource();
							return;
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
		/// Called when [resource select].
		/// </summary>
		/// <param name="resourceID">The resource ID.</param>
		public void OnResourceSelect(string resourceID)
		{
			try
			{
				// An empty ID clears the selection; an unmatched ID keeps the previous one.
				if (string.IsNullOrEmpty(resourceID))
				{
					AL.SelectedResource = null;
				}
				else
				{
					foreach (BradeRex.ProductionOrderResource res in AL.RunningJobsResources)
					{
						if (res.ID == resourceID)
						{
							AL.SelectedResource = res;
							// Kept equal to AL.SelectedResource for the "SelectedJob" exposed
							// property.
							SelectedJob = res;
							return;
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
		/// Called when [start click].
		/// </summary>
		public void OnStartClick()
		{
			try
			{
				// Makes the start screen's logout close only that screen and return here.
				AL.StartJobScreenComesFromRunningJobs = true;
				UI.NewStartJobScreen();
			}
			catch (Exception ex)
			{
				UI.HandleException(ex);
			}
		}

		/// <summary>
		/// Called when [stop selected job].
		/// </summary>
		public void OnStopSelectedJob()
		{
			try
			{
				if (AL.SelectedResource == null)
				{
					ShowWarningMessage("PleaseSelectAResourceFirst");
					return;
				}

				AL.CurrentJobBookingMode = BookingMode.Stop;
				AL.RunningJobsPostingDateTime = AL.ServerTime;
				UI.NewStopJobScreen();
				
			}
			catch (Exception ex)
			{
				UI.HandleException(ex);
			}
		}

		/// <summary>
		/// Called when [break selected job].
		/// </summary>
		public void OnBreakSelectedJob()
		{
			try
			{
				if (AL.SelectedResource == null)
				{
					ShowWarningMessage("PleaseSelectAResourceFirst");
					return;
				}

				// Opens the same stop screen as Stop, and only the booking mode differs. The
				// posting time is the server time at the click.
				AL.CurrentJobBookingMode = BookingMode.Partial;
				AL.RunningJobsPostingDateTime = AL.ServerTime;
				UI.NewStopJobScreen();

			}
			catch (Exception ex)
			{
				UI.HandleException(ex);
			}
		}

		/// <summary>
		/// Handles the scenario when the employee does not have any
		/// running resources, then take the employee to start job screen.
		/// </summary>
		private bool OnHandleIfNoResourceOnActivate()
		{
			if (AL.RunningJobsResources.Count == 0)
			{
				// The start screen then acts as the entry screen, so its logout logs the employee
				// out.
				AL.StartJobScreenComesFromRunningJobs = false;
				UI.NewStartJobScreen();
				return true;
			}
			return false;
		}

		#endregion //Methods
	}	
}
