/*
 * Shared base for the app's screens. It reaches the UI connector and the app logic through their
 * static Me properties. On creation it applies the connector's requested orientation. While
 * registered, it records itself as the connector's TopMostActivity. Customization hooks take their
 * employee, company and view data from the connector and the layout.
 */
using Android.App;
using Android.OS;
using AppLogicBaseCustomization;
using BXMobileClientFramework;
using NorreRio;
using EldeLin;
using RalbeRix.Screens;
using Android.Widget;
using Android.Views;
using RalbeRix.Services;

namespace RalbeRix.Screens
{
    public class MWActivityBase : BXActivityBase
    {
        protected override void OnCreate(Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);

            // Unspecified is left alone, so the activity keeps whatever orientation the platform
            // gives it.
            if (this.UI.ScreenOrientation != Android.Content.PM.ScreenOrientation.Unspecified)
            {
                this.RequestedOrientation = this.UI.ScreenOrientation;
            }
        }

        protected override void OnRegisterActivity()
        {
            this.UI.TopMostActivity = this;
        }
        
        protected override void OnResume()
        {
            // The customization activation runs before the base resume, so a derived screen that
            // calls base.OnResume first sees it already done.
            this.CustomEventActivate();
            base.OnResume();
        }

        protected override void OnUnregisterActivity()
        {
            // Cleared on unregister so the connector no longer points at this activity.
            this.UI.TopMostActivity = null;
        }

        public override void OnTimeOut()
        {
            (CustomizationEvents as EventsBase)?.OnTimeOut();
        }

        protected UIConnector UI
        {
            get { return UIConnector.Me; }
        }

        protected AppLogic AL
        {
            get { return AppLogic.Me; }
        }

        protected override string EmployeeName
        {
            get { return this.UI.EmployeeName; }
        }

        protected override string CompanyName
        {
            get { return this.UI.AdminInfo?.CompanyName; }
        }

        public override bool IsCustomizationAssistEnabled
        {
            get { return new Configuration(this).IsCustomizationAssistEnabled; }
        }

        public override ViewGroup CustomizationView
        {
            // FindViewById returns null when the current layout has no CustomizationLayout view.
            get { return this.FindViewById<LinearLayout>(Resource.Id.CustomizationLayout); }
        }
    }
}
