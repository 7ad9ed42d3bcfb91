/*
 * Lets an employee identify themselves by typing or scanning an ID, shows the matching name, and
 * hands login to an events object created in OnCreate via AL.GetLoginEvents. Validating the ID
 * field either clears the employee or reports the entered ID. The events object answers through
 * FillEmployee, EmployeeLoggedIn and the other screen methods. Each resume refreshes the version
 * text, and it may first run the configuration menu handler or, once per screen instance, submit
 * the configured default employee.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Preferences;
using Android.Content;
using Android.Views.InputMethods;
using Android.Text;

using BXMobileClientFramework;
using RalbeRix.Services;


using BradeRex;
using NorreRio.Screens;
using BXMobileClientFramework.Widgets;

using EventInterfaces=NorreRio.EventInterfaces;
using Resource=RalbeRix.Resource;
using AL=NorreRio.AppLogic;

namespace RalbeRix.Screens
{
    [Activity(Theme = "@style/theme_default", Label = "", WindowSoftInputMode = SoftInput.StateHidden | SoftInput.AdjustResize, Icon="@drawable/icon")]
    public class LoginScreen : MWActivityBase, ILoginScreen
    {
        protected new EventInterfaces.ILoginEvents ScreenEvents
        {
            get;
            set;
        }

        /// <summary>
        /// Starts false, like any bool property. It is set true on the first OnResume that reaches
        /// the default-employee step, so one instance of the screen submits the default at most
        /// once.
        /// </summary>
        protected bool IsNotFirstLaunch  // will check if it is the first time launch, in order to load the default employee.
        {
            get;
            set;
        }

        #region UI Controls
        private BXEditText TextEmployeeID
        {
            get;
            set;
        }

        private TextView TextEmployeeName
        {
            get;
            set;
        }

        private BXButton ButtonLogin
        {
            get;
            set;
        }

        private TextView Versions
        {
            get;
            set;
        }

        #endregion

        /// <summary>
        /// The Validate and Click handlers are attached and the versions shown before OnLoad is
        /// raised, so the events object sees a fully wired screen.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.Screen_Login);
            ScreenEvents = AL.GetLoginEvents(this); // app logic
            TextEmployeeID =    FindViewById<BXEditText>(Resource.Id.TextEmployeeID);
            TextEmployeeName =  FindViewById<TextView>(Resource.Id.TextEmployeeName);
            ButtonLogin =       FindViewById<BXButton>(Resource.Id.ButtonLogin);
            Versions =          FindViewById<TextView>(Resource.Id.TextVersions);
            TextEmployeeID.Validate += new EventHandler(TextEmployeeID_Validate);
            ButtonLogin.Click += new EventHandler(ButtonLogin_Click);
            DisplayVersions();
            ScreenEvents.OnLoad();
        }

#region Version

        /// <summary>
        /// Called from both OnCreate and OnResume, so the versions are re-read whenever the screen
        /// returns to the foreground.
        /// </summary>
        private void DisplayVersions()
        {
            Versions.Text = string.Format("Client: {0}\nServer: {1}", AL.GetClientVersion(), AL.GetServerVersion());
        }
#endregion

        #region MWActivityBase members

        protected override string Caption
        {
            get { return GetText(Resource.String.Login); }
        }

        public override int FocusOnActivate
        {
            get
            {
                return Resource.Id.TextEmployeeID;
            }
        }

        protected override bool AllowUpAction
        {
            get
            {
                return true;
            }
        }

        protected override void OnUpActionPressed()
        {
            ScreenEvents.OnBackToMainMenu();
        }

        /// <summary>
        /// Yields a single configuration item that is shown always; selecting it calls
        /// ConfigurationMenu_Click.
        /// </summary>
        public override IEnumerable<BXMenuItem> OptionMenuItems
        {
            get
            {
                yield return new BXMenuItem(Resource.Drawable.icon_configuration, Resource.String.Configuration, MenuType.ShowAlways, ConfigurationMenu_Click);
            }
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            Finish();
        }

        private void ConfigurationMenu_Click(object sender, EventArgs e)
        {
            UI.NewConfigurationSubScreen();
        }

        /// <summary>
        /// Order matters here. The force-open flag is cleared before the configuration handler
        /// runs, so it fires only once. The early return skips the default-employee step and leaves
        /// IsNotFirstLaunch false, so the default is tried on a later resume instead.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            ScreenEvents.OnActivate();
            DisplayVersions();
            if (UI.ForceOpenConfigFormOnLogin)
            {
                UI.ForceOpenConfigFormOnLogin = false;
                ConfigurationMenu_Click(null, null);
                return;
            }

            if (!IsNotFirstLaunch)
            {
                IsNotFirstLaunch = true;
                Services.Configuration conf = new Services.Configuration(this);
                // When the configured default employee is null or empty, no ID is submitted and
                // the field waits for input.
                if(!string.IsNullOrEmpty(conf.DefaultEmployee))
                {
                    ScreenEvents.OnEmployeeIDScanned(conf.DefaultEmployee);
                }
            }
        }
        /// <summary>
        /// The notification object is null-checked before Quit, and OnUnload is raised last, after
        /// base destruction.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            if(UI.ServerNotification!=null)
            {
                UI.ServerNotification.Quit();
            }
            ScreenEvents.OnUnload();
        }
        #endregion

        private void ButtonLogin_Click(object sender, EventArgs e)
        {
            ScreenEvents.OnButtonLoginPressed();
        }


        /// <summary>
        /// An empty field clears both the ID and name views and raises OnClearEmployee. Any other
        /// text, for example "1024", is passed unchanged to OnEmployeeIDScanned.
        /// </summary>
        private void TextEmployeeID_Validate(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(TextEmployeeID.Text))
            {
                FillEmployee(null);
                ScreenEvents.OnClearEmployee();
            }
            else ScreenEvents.OnEmployeeIDScanned(TextEmployeeID.Text);
        }

        #region ILoginScreen members
        /// <summary>
        /// A null employee blanks both fields. Otherwise the ID field shows ExtEmpId, and the name
        /// field applies the NameFormat string with the first name as argument 0 and the last name
        /// as argument 1.
        /// </summary>
        public void FillEmployee(Employee employee)
        {
            if (employee == null)
            {
                TextEmployeeID.Text = "";
                TextEmployeeName.Text = "";
            }
            else
            {
                TextEmployeeID.Text = employee.ExtEmpId;
                TextEmployeeName.Text = string.Format(GetText(Resource.String.NameFormat), employee.FirstName, employee.LastName);
            }
        }

        public void FocusOnEmployeeID()
        {
            TextEmployeeID.RequestFocus();
        }

        public void EmployeeLoggedIn(Employee employee)
        {
            UI.EmployeeName = string.Format(GetText(Resource.String.NameFormat), employee.FirstName, employee.LastName);
        }

        public void CloseScreen()
        {
            Close();
        }

        /// <summary>
        /// Combining the text class with the password variation makes Android mask the characters
        /// typed into the employee ID field.
        /// </summary>
        public void SetLoginTextToPasswordProtected()
        {
            TextEmployeeID.InputType = InputTypes.ClassText | InputTypes.TextVariationPassword;
        }


        #endregion


    }
}
