/*
 * Launcher activity shown at app start: it records device and configuration settings, starts the
 * application logic, and after a short delay tells its events object that the splash is finished.
 * NoHistory keeps it out of the back stack.
 */
namespace RalbeRix.Screens
{
	using System;

	using Android.App;
	using Android.Content.PM;
	using Android.OS;

	using BXMobileClientFramework;

	using NorreRio;
	using NorreRio.EventInterfaces;
	using NorreRio.Screens;

	using EldeLin;
	using AndroidUtil = BXMobileClientFramework.AndroidUtil;
	using RalbeRix.Services;
	using Resource = RalbeRix.Resource;

	[Activity(Theme = "@style/theme_splash", MainLauncher = true, Icon = "@drawable/icon", NoHistory = true)]
	public class SplashScreen : MWActivityBase, ISplashScreen
	{
		protected ISplashEvents ScreenEvents { get; set; }

		protected override void OnCreate(Bundle bundle)
		{
			// Set before base.OnCreate so it is already in place while the base activity
			// initializes.
			UI.Application = this.Application;
			base.OnCreate(bundle);
			SetContentView(Resource.Layout.Screen_Splash);
		}

		protected override void OnStart()
		{
			base.OnStart();
		}

		private Action CloseIt;
		private Handler CloseHandler = new Handler();

		protected void CloseSplash()
		{
			ScreenEvents.OnFinished();
		}

		protected override void OnResume()
		{
			base.OnResume();

			// Locks the orientation to the sensor-driven variant of whichever orientation the
			// device is in now.
			if(this.Resources.Configuration.Orientation == Android.Content.Res.Orientation.Landscape)
			{
				UI.ScreenOrientation = ScreenOrientation.SensorLandscape;
			}
			else
			{
				UI.ScreenOrientation = ScreenOrientation.SensorPortrait;
			}
			
			var config = new Configuration(this);
			UI.ForceOffline = config.ForceOffline;
			UI.SimpleWorkTimeMode = config.IsSimpleWorkTimeMode;
			UI.PublicAddress = AndroidUtil.GetPublicAddress(this);
			UI.BroadcastAddress = AndroidUtil.GetBroadcastAddress(this);
			UI.IsCustomizationDebugMode = config.IsCustomizationAssistEnabled;
			
			try
			{
				// If start-up fails, the configuration form is forced open at login. The error
				// text is shown only when a service context is configured.
				AppLogic.StartUp(UI);
			}
			catch (Exception ex)
			{
				if (!String.IsNullOrEmpty(AL.BLServerCfg.ServiceContext))
				{
					UI.ShowErrorMessage(ex.Message);
				}
				UI.ForceOpenConfigFormOnLogin = true;
			}
			
			// Assigned after StartUp, so CloseSplash and OnDestroy use the events obtained here.
			ScreenEvents = AL.GetSplashEvents(this);
			
			UI.SetServerNotification(AL);
			CloseIt  = () => CloseSplash();
			// Waits 1000 ms when a debugger is attached and 2500 ms otherwise.
			CloseHandler.PostDelayed(CloseIt, 
			                          System.Diagnostics.Debugger.IsAttached ? 1000 : 2500
			                         );
		}

		protected override void OnPause()
		{
			base.OnPause();
			// Cancels a pending close so the splash does not finish while paused; OnResume posts
			// it again.
			CloseHandler.RemoveCallbacks(CloseIt);
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			ScreenEvents.OnUnload();
		}

		protected override string Caption
		{
			get
			{
				return "";
			}
		}
	}
}
