/*
 * Drives the employee login screen. A scanned ID is looked up through MWService and kept in the
 * shared AL.Employee only when that employee may use the terminal. The login button requires that
 * value and then opens the next screen: the start-book screen in simple work time mode, otherwise
 * the start-job screen when the employee has no active or pending jobs, or else the running-jobs
 * screen. While loaded, the screen is published as AL.LoginScreen, which StartJobEvents uses to
 * return here after a booking.
 */
using System;
using BLRef.MWTE.Utils;
using BLRef.MWTE.Services;
using BLRef.MWTE.MobileTerminalCustomization;
using AppLogicBaseInterfaces;
using NorreRio.Screens;
using NorreRio.EventInterfaces;
using BxServiceCommon;

namespace NorreRio.Events
{
	/// <summary>
	/// Summary description for LoginEvents.
	/// </summary>
	public partial class LoginEvents : EventsBase, ILoginEvents
	{
		public const string MSGBXID_UserIdentification_Login = "UI_Login";

		#region FIELDS
		protected ILoginScreen Screen
		{
			get { return (ILoginScreen)base.Screen; }
		}
		#endregion

		#region CTOR DTOR
		/// <summary>
		/// Initializes a new instance of the <see cref="LoginEvents"/> class.
		/// </summary>
		/// <param name="loginScreen">The login screen.</param>
		public LoginEvents(ILoginScreen loginScreen)
			: base(loginScreen)
		{
		}
		#endregion

		#region Base Methods
		/// <summary>
		/// Returns false so the base class's time-out handling is off for this screen.
		/// </summary>
		protected override bool TimeOutEnabled { get { return false; } }

		#region OnLoad, OnUnload
		public override void OnLoad()
		{
			try
			{
				base.OnLoad();
				// Published so StartJobEvents can call GoBackToScreen(AL.LoginScreen) when
				// LogoutAfterBooking is set; OnUnload clears it again.
				AL.LoginScreen = Screen;
				if (AL.Configuration.LoginIsPasswordProtected)
				{
					Screen.SetLoginTextToPasswordProtected();
				}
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
				AL.LoginScreen = null; 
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
		/// Called when [activate].
		/// </summary>
		public void OnActivate()
		{
			try
			{
				// If no custom screen is registered under this Id, the load logic and the "Load"
				// customization event rerun on every activation.
				if (!AL.CustomScreens.ContainsKey(Screen.Id))
				{
					OnLoad();
					Customization_Event(Screen.Id, "Load", Screen);
				}
				Screen.FillEmployee(AL.Employee);
			}
			catch (Exception ex)
			{
				UI.HandleException(ex);
			}
		}

		/// <summary>
		/// Called when [employee ID scanned].
		/// </summary>
		/// <param name="employeeID">The employee ID.</param>
		public void OnEmployeeIDScanned(string employeeID)
		{
			try
			{
				using (MWService svc = new MWService())
				{
					// An empty ID returns before any lookup; the using block still disposes the
					// service.
					if (string.IsNullOrEmpty(employeeID))
					{
						return;
					}

					// The lookup result replaces any earlier employee, so a failed scan leaves
					// nobody selected.
					AL.Employee = svc.Instance.GetEmployee(BLRequestCtx, employeeID);

					if (AL.Employee == null)
					{
						ShowErrorMessage("NoEmployeeFoundForID", employeeID);
						Screen.FillEmployee(null);

						Screen.FocusOnEmployeeID();
					}
					else
					{
						if (!AL.Employee.CanUseMWTerminal)
						{
							ShowErrorMessage("NotAMWEmployee", AL.Employee.FirstName, AL.Employee.LastName);
							Screen.FillEmployee(null);

							// Clearing the employee makes a later login press fail with the
							// valid-ID message.
							AL.Employee = null;
							Screen.FocusOnEmployeeID();
						}
						else
						{
							Screen.FillEmployee(AL.Employee);
							// ContextUser is set to the employee number as text, e.g. 42 becomes
							// "42".
							AL.BLServerCfg.ContextUser = AL.Employee.EmpNumber.ToString();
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
		/// Called when [clear employee].
		/// </summary>
		public void OnClearEmployee()
		{
			try
			{
				AL.Employee = null;
			}
			catch (Exception ex)
			{
				UI.HandleException(ex);
			}
		}

		private void _OnButtonLoginPressed()
		{
		}

		/// <summary>
		/// Called when [button login pressed].
		/// </summary>
		public void OnButtonLoginPressed()
		{
			try
			{
				if (AL.Employee == null)
				{
					ShowErrorMessage("PleaseTypeAValidEmployeeIDFirst");
					Screen.FocusOnEmployeeID();
				}
				else
				{
					if (!AL.Configuration.SimpleWorkTimeMode)
					{
						using (MWService svc = new MWService())
						{
							AL.RunningJobsResources = svc.Instance.QueryActivePendingJobs(BLRequestCtx, (AL.Employee.EmpNumber));

							if (AL.RunningJobsResources.Count == 0)
							{
								// False tells StartJobEvents.OnLogout to log the employee out
								// instead of only closing its screen.
								AL.StartJobScreenComesFromRunningJobs = false;
								UI.NewStartJobScreen();
							}
							else
							{
								UI.NewRunningJobsScreen();
							}
						}
					}
					else
					{
						UI.NewStartBookScreen();
					}

					Screen.EmployeeLoggedIn(AL.Employee);

					ShowInformationMessage("SuccessfullLogin", AL.Employee.FirstName, AL.Employee.LastName);
				}
			}
			catch (Exception ex)
			{
				UI.HandleException(ex);
			}
		}

		public void OnForceButtonLoginPressed()
		{
			// With no employee this does nothing, without the error shown by a normal login press.
			if (AL.Employee != null)
				OnButtonLoginPressed();
		}

		public void OnBackToMainMenu()
		{
			Screen.CloseScreen();
		}
		#endregion //Methods
	}
}
