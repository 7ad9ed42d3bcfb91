/*
 * Settings screen for the server URL, the employee, the company database and two switches, filled
 * from a Services.Configuration instance when the activity is created. Discovery and the company
 * selector each build a list and open a simple chooser screen tagged CID_SERVERS or CID_COMPANIES.
 * The chosen item comes back through OnItemReceivedFromChooser, which uses the tag to update the
 * URL or the company field. Apply writes the fields back through Configuration.Change, sets two
 * flags on UI, tries to reconnect and closes the screen. A menu item writes the error log to a
 * private file and opens an email to the configured support address.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using BXMobileClientFramework;
using BXMobileClientFramework.Widgets;
using NorreRio;
using NorreRio.Screens;
using EldeLin;
using BradeRex;
using BxServiceClientLib;
using BxServiceBroker.Admin.Data;
using Android.Content.PM;
using RalbeRix.Services;

namespace RalbeRix.Screens.SubScreens
{
    [Activity(Label = "", Icon = "@drawable/icon", Theme = "@style/theme_default", WindowSoftInputMode = SoftInput.StateVisible | SoftInput.AdjustPan)]
    public class ConfigurationSubScreen : MWActivityBase, IChooserParent
    {
        /// <summary>
        /// Chooser request tags; OnItemReceivedFromChooser compares the returned id with these to
        /// decide which field to update.
        /// </summary>
        public const string CID_SERVERS = "Servers";
        public const string CID_COMPANIES = "Companies";
        
        private BXEditText TextServerURL { get; set; }
        private BXEditText TextEmployeeID { get; set; }
        private BXItemSelector SelectorCompany { get; set; }
        private BXSwitch CheckCustomization { get; set; }
        private BXSwitch CheckSimpleWorkTimeMode { get; set; }
        private BXButton ButtonApply { get; set; }
        private TextView ClientVersion { get; set; }
        private Services.Configuration Configuration { get; set; }

        /// <summary>
        /// Reads the company selector's value, which is the database name set in OnCreate or taken
        /// from the chosen company; picking a server resets it with SetValue(null, "").
        /// </summary>
        protected string SelectedDatabaseName { get { return SelectorCompany.GetValueAs<String>(); } }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.SubScreen_Configuration);

            TextEmployeeID = FindViewById<BXEditText>(Resource.Id.TextEmployeeID);
            TextServerURL = FindViewById<BXEditText>(Resource.Id.TextServerURL);
            SelectorCompany = FindViewById<BXItemSelector>(Resource.Id.SelectorCompany);
            CheckCustomization = FindViewById<BXSwitch>(Resource.Id.CheckCustomization);
            CheckSimpleWorkTimeMode = FindViewById<BXSwitch>(Resource.Id.CheckSimpleWorkTimeMode);
            ButtonApply = FindViewById<BXButton>(Resource.Id.ButtonApply);
            ClientVersion = FindViewById<TextView>(Resource.Id.TextClientVersion);
            
            SelectorCompany.Click += new EventHandler(SelectorCompany_Click);
            ButtonApply.Click += new EventHandler(ButtonApply_Click);

            // Built from this context; it supplies the initial field values below.
            Configuration = new Services.Configuration(this);

            TextEmployeeID.Text = Configuration.DefaultEmployee;
            TextServerURL.Text = Configuration.ServerURL;
            CheckCustomization.Checked = Configuration.IsCustomizationAssistEnabled;
            CheckSimpleWorkTimeMode.Checked = Configuration.IsSimpleWorkTimeMode;
            ClientVersion.Text = "Client: " + AL.GetClientVersion();
            SelectorCompany.SetValue(Configuration.SelectedDatabase, Configuration.SelectedDatabase); // on the server we use the databasename as the id and as the display field
        }

        protected override bool AllowUpAction { get { return true; } }

        protected override void OnUpActionPressed()
        {
            base.Close();
        }

        protected override string Caption { get { return GetText(Resource.String.ConfigurationFormCaption); } }
        public override int FocusOnActivate { get { return Resource.Id.TextServerURL; } }        
        public override bool IsCustomizationAssistEnabled { get { return false; } } // this screen should never get customization
        /// <summary>
        /// A new list is built on each read, holding Discover and Send Log, both always shown.
        /// </summary>
        public override IEnumerable<BXMenuItem> OptionMenuItems
        {
            get
            {                
                return new List<BXMenuItem>
                {
                    new BXMenuItem(Resource.Drawable.icon_discover, Resource.String.Discover, MenuType.ShowAlways, new EventHandler(DiscoverMenu_Click)),
                    new BXMenuItem(Resource.Drawable.icon_send, Resource.String.SendLogToSupport, MenuType.ShowAlways, new EventHandler(SendLogMenu_Click))
                };                
            }
        }

        #region Menu Event handlers

        void SendLogMenu_Click(object sender, EventArgs e)
        {
            // FileCreationMode.Private writes into the app's own files directory and replaces any
            // earlier file of this name.
            string fn = "FensanixOperator.log";
            string log = UI.GetErrorLog("Fensanix Operator", UI.ClientVersion, UI.AdminInfo, AL.Configuration);
            try
            {
                using (StreamWriter sw = new StreamWriter(OpenFileOutput(fn, FileCreationMode.Private)))
                {
                    sw.WriteLine(log);
                    sw.Close();
                }
            }
            catch (Exception ex)
            {
                // If writing fails, the error is handled and no email is opened.
                UI.HandleException(ex);
                return;
            }
            // OpenFileOutput writes into FilesDir, so combining that path with the name gives the
            // full path of the file to attach.
            fn = System.IO.Path.Combine(this.ApplicationContext.FilesDir.AbsolutePath, fn);
            UI.NewEmailScreen(AL.Configuration.SupportEmailAddress, "Fensanix Operator error log", "", fn);
        }

        private void DiscoverMenu_Click(object sender, EventArgs e)
        {
            // Without a connection a warning is shown and no discovery runs.
            if (!IsInternetConnectionAvailable())
            {
                UIConnector.Me.ShowWarningMessage(Resources.GetString(Resource.String.NoConnection));
                return;
            }

            DiscoveryClient discoveryClient = new DiscoveryClient(UI.PublicAddress, UI.BroadcastAddress);
            List<DiscoveryClient.ServerInfo> discoveryResult = discoveryClient.DiscoverServers();
            List<BradeRex.ServerInfo> servers = new List<BradeRex.ServerInfo>();
            foreach (DiscoveryClient.ServerInfo server in discoveryResult)
            {
                // The hostname is preferred, with the address as fallback; when the result holds a
                // space, only the second space-separated token is kept, so "a b" becomes "b".
                string addrs = string.IsNullOrEmpty(server.Hostname) ? server.Address : server.Hostname;
                if (addrs.Contains(" "))
                {
                    addrs = addrs.Split(' ')[1];
                }

                servers.Add(new BradeRex.ServerInfo() { Address = addrs, ServerName = server.ServerName });
            }            
            // The current URL is passed as the preselected server, and the choice comes back
            // tagged CID_SERVERS.
            UI.NewSimpleChooserScreen(this, servers, new BradeRex.ServerInfo() { Address = TextServerURL.Text }, SimpleChooserKind.ServerInfo, CID_SERVERS);
        }

        #endregion

        private void ButtonApply_Click(object sender, EventArgs e)
        {
            // Saves the entered values, then reads the two flags back from Configuration rather
            // than from the switches.
            Configuration.Change(TextEmployeeID.Text, "", TextServerURL.Text, SelectedDatabaseName, 
                false, CheckCustomization.Checked, CheckSimpleWorkTimeMode.Checked);
            UI.SimpleWorkTimeMode = Configuration.IsSimpleWorkTimeMode;
            UI.IsCustomizationDebugMode = Configuration.IsCustomizationAssistEnabled;
            
            // A failed connection is reported but does not keep the screen open; Close runs either
            // way.
            try
            {
                AppLogic.Me.Connect();                
            }
            catch (Exception ex)
            {
                UI.HandleException(ex);
            }

            Close();
        }

        private void SelectorCompany_Click(object sender, EventArgs e)
        {            
            // Without a server URL there is nowhere to ask for databases, so the tap does nothing.
            if (string.IsNullOrEmpty(TextServerURL.Text))
            {
                return;
            }
            try
            {               
                // new Uri throws on a malformed URL, and the database query can fail; both cases
                // reach the catch and are handled without opening the chooser.
                BxServiceClientBase adminClient = new BxServiceClientBase(new Uri(TextServerURL.Text), "", "", "", "", "", UI.GetTerminalID(), "", "");
                List<BrokerDatabaseEntry> databases = adminClient.GetDatabaseEntries();
                List<BradeRex.Company> companies = new List<Company>();
                foreach (BrokerDatabaseEntry database in databases)
                {
                    companies.Add(new BradeRex.Company() { DatabaseName = database.DatabaseName, CompanyName = database.CompanyName });
                }                
                // Each database entry becomes a Company holding its database and company names;
                // the current database is passed as the preselection.
                UI.NewSimpleChooserScreen(this, companies, new BradeRex.Company() { DatabaseName = this.SelectedDatabaseName }, SimpleChooserKind.Company, CID_COMPANIES);                
            }
            catch (Exception ex)
            {
                UI.HandleException(ex);
            }

        }

        #region IChooserParent interface

        /// <summary>
        /// Both branches cast item with as, so item must be of the type that matches its tag.
        /// </summary>
        public void OnItemReceivedFromChooser(string id, object item)
        {
            if (id == CID_COMPANIES)
            {
                SelectorCompany.SetValue((item as Company).DatabaseName, (item as BradeRex.Company).DatabaseName);
            }
            if (id == CID_SERVERS)
            {
                // Picking a server clears the company, since the previous database came from the
                // list of whichever server was entered before.
                SelectorCompany.SetValue(null, "");
                TextServerURL.Text = (item as BradeRex.ServerInfo).Address;
            }
        }

        #endregion
    }
}
