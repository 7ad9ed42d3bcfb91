/*
 * Acts as the single application-logic object for the client. StartUp builds one instance, stores
 * it in the static Me so that event handlers can reach it, and then runs Connect. Connect obtains
 * the server settings and request context, loads the configuration, checks that the client and
 * server versions match, and sets up customization before the UI shows the splash screen. After
 * that, reads of Configuration refresh it from the server on a timer. The partial class also holds
 * the screen-to-screen state, such as the employee, the selected resource, the current job and the
 * serial or batch picks, that the other parts of the class and the event handlers share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AppLogicBaseInterfaces;
using NorreRio.Events;
using BLServicesBaseInterfaces;
using AppLogicBaseCustomization;
using BxServiceCommon.Data;
using BradeRex;
using BXMWServices;
using Clients;

namespace NorreRio
{
    public partial class AppLogic : ICustomServiceFunctions, ICustomServicePrinting, IBLServerNotification
    {
        // Workaround to facilitate using internal class variables in event handlers
        public static AppLogic Me { get; set; }

        public BLRequestContext BLRequestCtx { get; private set; }
        public BLServerConfiguration BLServerCfg { get; private set; }
        public IUIConnector UIConnector { get; set; }

        internal CustomizationManager CustomizationManager { get; set; }
        /// <summary>
        /// Keyed by screen id and filled by EventsBase.SetupCustomizationForPage, which keeps the
        /// two dictionaries in step. Connect creates both empty, so each reconnect discards every
        /// registered page.
        /// </summary>
        internal Dictionary<string, IMScreenCustomizationServices> CustomScreens { get; set; }
        internal Dictionary<string, PageCustomizationInfo> CustomPageInfo { get; set; }

        internal DateTime ConfigurationUpdatedAt { get; set; }
        /// <summary>
        /// Refresh interval used by the Configuration getter: once more than 20 seconds have passed
        /// since ConfigurationUpdatedAt, the next read fetches the configuration again from the
        /// server.
        /// </summary>
        internal int ConfigurationUpdateFrequencyInSeconds { get { return 20; } }

        internal NorreRio.Screens.ILoginScreen LoginScreen { get; set; }
        internal NorreRio.Screens.IRunningJobsScreen RunningJobsScreen { get; set; }
        internal NorreRio.Screens.IStartBookScreen StartBookScreen { get; set; }
        internal AdminInfo AdminInfo { get; set; }
        internal Version ClientVersion { get; set; }
        internal Version ServerVersion { get; set; }

        public DateTime NULL_DATE = new DateTime(1899, 12, 30);
        // Config has become a property rather than a variable so that it can be automatically updated
        private Configuration myConfiguration;
        public Configuration Configuration
        {
            get
            {
                // For example, a read 25 seconds after the last attempt gives 25 > 20 and
                // refreshes; a read after 15 seconds returns the cached object. Every read can
                // therefore cost a server call.
                if ((DateTime.Now - this.ConfigurationUpdatedAt).TotalSeconds > this.ConfigurationUpdateFrequencyInSeconds)
                {
                    this.UpdateConfiguration(false);
                }

                return this.myConfiguration;
            }
            set
            {
                this.myConfiguration = value;
            }
        }


        /// <summary>
        /// These attributed members are among the values that Customization_GetALObjectValues hands
        /// to the customization manager's attribute-based lookup.
        /// </summary>
        [CustomExposedProperty("Employee", "*")]
        public Employee Employee { get; internal set; }


        [CustomExposedProperty("RunningJobsResources")]
        public List<ProductionOrderResource> RunningJobsResources { get; set; }
        [CustomExposedProperty("SelectedResource")]
        public ProductionOrderResource SelectedResource { get; set; }
        internal bool RunningJobsForceStopScreen { get; set; }
        internal bool StartJobScreenComesFromRunningJobs { get; set; }
        internal BookingMode CurrentJobBookingMode { get; set; }
        internal DateTime RunningJobsPostingDateTime { get; set; }
        [CustomExposedProperty("CurrentJob")]
        public Job CurrentJob { get; set; }
        internal JobTypes CurrentJobType { get; set; }

        internal List<SerialBatchNumber> SerialBatchItems { get; set; }

        internal JobMaterial SerialBatchPickerCurrentMaterial { get; set; }
        internal JobProduct SerialBatchPickerCurrentProduct { get; set; }
        internal decimal SerialBatchPickerCurrentProductQuantity { get; set; }

        internal SerialBatchNumber SelectedSerialBatchItem { get; set; }
        internal JobSerialBatch SelectedJobSerialBatch { get; set; }

        // Book-starting-specific.
        internal bool FilterToday { get; set; }
        internal bool FilterMyOpenJobs { get; set; }
        internal bool FilterMyTasks { get; set; }

        #region Constructors

        private AppLogic(IUIConnector uiConnector)
        {
            UIConnector = uiConnector;
        }

        #endregion

        #region Functions

        // IMPLEMENTER VISIBLE:

        public static void StartUp(IUIConnector uiConnector)
        {
            // Me is assigned before Connect runs because UpdateConfiguration's failure path writes
            // through Me, and EventsBase and BLServicesFactory reach this instance only through
            // Me.
            Me = new AppLogic(uiConnector);
            Me.Connect();
        }

        public void Connect()
        {
            //read settings from config file and test connectivity

            CustomPageInfo = new Dictionary<string, PageCustomizationInfo>();
            CustomScreens = new Dictionary<string, IMScreenCustomizationServices>();

            // Registers this instance, as IBLServerNotification, with the UI before any server
            // traffic starts.
            UIConnector.SetServerNotification(this);

            ClientVersion = UIConnector.ClientVersion;
            BLServicesFactory.Reset();
            UIConnector.Reset();

            // The server settings and request context must exist before UpdateConfiguration,
            // because the configuration fetch sends BLRequestCtx.
            BLServerCfg = UIConnector.GetBLServerConfiguration();
            BLRequestCtx = BLServicesFactory.GetRequestContext(BLServerCfg);

            // firstTime is true here, so a failed fetch throws ServerException and stops Connect,
            // where later refreshes would swallow the error.
            UpdateConfiguration(true);

            using (var MW = new MWService())
            {
                this.AdminInfo = MW.Instance.GetAdminInfo(BLRequestCtx);
                this.ServerVersion = new Version(this.AdminInfo.ServerVersionMajor, this.AdminInfo.ServerVersionMinor, this.AdminInfo.ServerVersionBuild, this.AdminInfo.ServerVersionRevision);
                // Only major and minor versions must agree. A client at 3.1.x works with a server
                // at 3.1.y.z, while a client at 3.2 against a server at 3.1 throws.
                if (this.ClientVersion.Major != this.ServerVersion.Major || this.ClientVersion.Minor != this.ServerVersion.Minor)
                {
                    throw new ServerException(string.Format("Server version ({0}.{1}.{2}.{3}) is not compatible with client version ({4}.{5}.{6})",
                        this.ServerVersion.Major, this.ServerVersion.Minor, this.ServerVersion.Build, this.ServerVersion.Revision, this.ClientVersion.Major, this.ClientVersion.Minor, this.ClientVersion.Build));
                }
                this.AdminInfo.ApplicationName = "ApplicationName";
            }

            // Setup CM
            this.CustomizationManager = new CustomizationManager(this, "FensanixOperator", UIConnector.IsCustomizationDebugMode);
            // The manager is given this instance, which implements ICustomServiceFunctions, and it
            // is created only after the configuration and admin info are in place.
            this.CustomizationManager.DownloadCustomizationData();

            UIConnector.PassAdminInfoAndVersionsToUI(this.AdminInfo, this.ServerVersion, this.ClientVersion);
            UIConnector.NewSplashScreen();
        }

        public string GetClientVersion()
        {
            if (ClientVersion == null)
                return string.Empty;

            // Numbers are zero-padded to fixed widths. For example, version 3.1.42 gives
            // "03.01.00042", and a null version gives an empty string.
            return this.ClientVersion.Major.ToString("D2") + "." + this.ClientVersion.Minor.ToString("D2") + "." + this.ClientVersion.Build.ToString("D5");
        }

        public string GetServerVersion()
        {
            if (ServerVersion == null)
                return string.Empty;

            return this.ServerVersion.Major.ToString("D2") + "." + this.ServerVersion.Minor.ToString("D2") + "." + this.ServerVersion.Build.ToString("D5") + "." + this.ServerVersion.Revision;
        }


        private void UpdateConfiguration(bool firstTime)
        {
            try
            {
                this.ConfigurationUpdatedAt = DateTime.Now;
                using (var MW = new MWService())
                {
                    this.Configuration = MW.Instance.GetConfiguration(this.BLRequestCtx);
                }
                // The UI's setting overwrites whatever SimpleWorkTimeMode the server sent, and it
                // does so on every refresh.
                this.Configuration.SimpleWorkTimeMode = UIConnector.SimpleWorkTimeMode;
            }
            catch
            {
                // On later refreshes the error is swallowed and the previously loaded
                // configuration stays in use.
                if (firstTime)
                {
                    // An empty Configuration and AdminInfo are set before throwing, so code that
                    // reads them after the failure does not meet nulls.
                    this.Configuration = new Configuration();
                    Me.AdminInfo = new AdminInfo();
                    throw new ServerException("Connection could not be established to the Service Broker. Either it is not running or the application is not configured. Please run the configuration tool and/or check if the Service Broker has been started.");
                }
            }
        }

        /// <summary>
        /// The explicit interface implementations can be called only through
        /// ICustomServiceFunctions. Each one opens and disposes its own MWService for the single
        /// call.
        /// </summary>
        CustomizationData AppLogicBaseCustomization.ICustomServiceFunctions.GetCustomizationDataFromServer()
        {
            using (var MW = new MWService())
            {
                return MW.Instance.GetCustomizationData(this.BLRequestCtx);
            }
        }

        UserQueryResults ICustomServiceFunctions.ExecuteUserQuery(UserQueryRequest uqparams)
        {
            using (var MW = new MWService())
            {
                return MW.Instance.Customization_ExecuteUserQuery(this.BLRequestCtx, uqparams);
            }
        }
        #endregion
    }
}
