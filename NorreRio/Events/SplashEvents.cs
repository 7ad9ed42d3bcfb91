using System;
using BLServicesBaseInterfaces;

namespace NorreRio.Events
{
	/// <summary>
	/// Summary description for SplashEvents.
	/// </summary>
	public partial class SplashEvents : EventsBase, NorreRio.EventInterfaces.ISplashEvents
	{
		#region CTOR DTOR
		/// <summary>
		/// Initializes a new instance of the <see cref="SplashEvents"/> class.
		/// </summary>
		/// <param name="splashScreen">The splash screen.</param>
		public SplashEvents(NorreRio.Screens.ISplashScreen splashScreen)
			: base(splashScreen)
		{
		}
		#endregion

		#region Base Methods
		/// <summary>
		/// The splash screen opts out of both the base time-out and customization handling.
		/// </summary>
		protected override bool TimeOutEnabled { get { return false; } }
		protected override bool CustomizationEnabled { get { return false; } }

		#region OnLoad, OnUnload
		public override void OnLoad()
		{
			// Errors go to HandleException rather than escaping, so load failures are reported
			// instead of thrown to the caller.
			try
			{
				base.OnLoad();
			}
			catch (Exception ex)
			{
				HandleException(ex);
			}
		}

		#endregion
		#endregion

		#region Methods

		/// <summary>
		/// Called when [finished].
		/// </summary>
		public void OnFinished()
		{
			try
			{
				// Finishing the splash always opens a new login screen.
				UI.NewLoginScreen();
			}
			catch (Exception ex)
			{
				HandleException(ex);
			}
		}
		#endregion //Methods
	}
}
