// The app's UI connector: opens the screens the app logic asks for and hands it the device settings and the server client.
using System;
using System.Collections;
using System.Globalization;
using System.Net;
using Android.Content;
using Android.Content.PM;
using BLServicesBaseInterfaces;
using BXMWServices;
using NorreRio;
using NorreRio.Screens;

namespace RalbeRix.Services
{
    /// <summary>
    /// Each New...Screen method starts the matching activity from TopMostActivity and returns null,
    /// because the activity is created only after the call returns. Screen input travels either as
    /// an intent extra or through the static PostOffice slots, which are filled just before Start.
    /// </summary>
    public class UIConnector : BXMobileClientFramework.UIConnectorBase, IUIConnector
    {
        /// <summary>
        /// The base receives the app's string-resource class. Once the constructor runs,
        /// theInstance points at this object, so Me returns it from then on.
        /// </summary>
        public UIConnector()
            : base(typeof(RalbeRix.Resource.String), false)
        {
            theInstance = this;
            ClientVersion = typeof(UIConnector).Assembly.GetName().Version;
            // Unspecified leaves orientation to the device until a caller sets another value.
            ScreenOrientation = ScreenOrientation.Unspecified;
        }

        /// <summary>
        /// If no instance has been stored yet, this constructs one, and that constructor stores it
        /// in theInstance, so later calls return the same object.
        /// </summary>
        public static new UIConnector Me { get { return (UIConnector)theInstance ?? new UIConnector(); } }

        public ScreenOrientation ScreenOrientation { get; set; }
        public bool ForceOffline { get; set; }
        public bool DemoMode { get; set; }
        public bool SimpleWorkTimeMode { get; set; }
        public IPAddress PublicAddress { get; set; }
        public IPAddress BroadcastAddress { get; set; }
        public bool ForceOpenConfigFormOnLogin { get; set; }
        public IBLServerNotification ServerNotification { get; private set; }

        /// <summary>
        /// TopMostActivity must not be null, since both the intent and the launch use it.
        /// resourceID, when given, is added as the string extra "resourceID".
        /// </summary>
        private void Start(Type screen, string resourceID = null)
        {
            Intent intent = new Intent(TopMostActivity, screen);
            if (resourceID != null)
            {
                intent.PutExtra("resourceID", resourceID);
            }
            TopMostActivity.StartActivity(intent);
        }

        public IByProductsScreen NewByProductsScreen() { Start(typeof(Screens.ByProductsScreen)); return null; }
        public IJobConfirmationScreen NewJobConfirmationScreen() { Start(typeof(Screens.JobConfirmationScreen)); return null; }
        public ILoginScreen NewLoginScreen() { Start(typeof(Screens.LoginScreen)); return null; }
        public IMaterialBatchNumberPickerScreen NewMaterialBatchNumberPickerScreen() { Start(typeof(Screens.MaterialBatchNumberPickerScreen)); return null; }
        public IMaterialSerialNumberPickerScreen NewMaterialSerialNumberPickerScreen() { Start(typeof(Screens.MaterialSerialNumberPickerScreen)); return null; }
        public IMaterialsScreen NewMaterialsScreen() { Start(typeof(Screens.MaterialsScreen)); return null; }
        public IProductBatchNumbersScreen NewProductBatchNumbersScreen() { Start(typeof(Screens.ProductBatchNumbersScreen)); return null; }
        public IProductSerialNumbersScreen NewProductSerialNumbersScreen() { Start(typeof(Screens.ProductSerialNumbersScreen)); return null; }
        public IRunningJobsScreen NewRunningJobsScreen() { Start(typeof(Screens.RunningJobsScreen)); return null; }
        public IStartJobScreen NewStartJobScreen() { Start(typeof(Screens.StartJobScreen)); return null; }
        /// <summary>
        /// Starts the same screen as the overload above, but adds the resource id to the intent.
        /// </summary>
        public IStartJobScreen NewStartJobScreen(string resourceID) { Start(typeof(Screens.StartJobScreen), resourceID); return null; }
        public IStopJobScreen NewStopJobScreen() { Start(typeof(Screens.StopJobScreen)); return null; }
        public IMaterialPickerScreen NewMaterialPickerScreen() { Start(typeof(Screens.MaterialPickerScreen)); return null; }
        public IBookHoursScreen NewBookHoursScreen() { Start(typeof(Screens.BookHoursScreen)); return null; }
        public IStartBookScreen NewStartBookScreen() { Start(typeof(Screens.StartBookScreen)); return null; }
        public void NewConfigurationSubScreen() { Start(typeof(Screens.SubScreens.ConfigurationSubScreen)); }

        // Connect ends here; the splash screen that called it is already showing.
        public ISplashScreen NewSplashScreen() { return TopMostActivity as ISplashScreen; }

        /// <summary>
        /// Unlike the other screens, the message box is a dialog fragment shown over the top-most
        /// activity, not a new activity. That is why a real screen object can be returned at once.
        /// </summary>
        public IMessageBoxScreen NewMessageBoxScreen(IMessageBoxParent parentScreen, NorreRio.Screens.MessageType messageType, string message,
            string button1TextID, string button2TextID, string button3TextID, string msgBoxID)
        {
            var dialog = new Screens.Dialogs.MessageBoxDialog();
            dialog.Show(TopMostActivity.FragmentManager, msgBoxID, parentScreen, messageType, message, button1TextID, button2TextID, button3TextID);
            return dialog;
        }

        /// <summary>
        /// None of these objects go into the intent, so the picker can only reach them through
        /// PostOffice. They are static slots, so a second call made before the picker reads them
        /// replaces the first call's values.
        /// </summary>
        public IResourcePickerScreen NewResourcePickerScreen(IChooserParent parentScreen, BradeRex.ProductionOrderResource selectedResource, string filterString)
        {
            PostOffice.ResourcePicker.ParentScreen = parentScreen;
            PostOffice.ResourcePicker.SelectedResource = selectedResource;
            PostOffice.ResourcePicker.FilterString = filterString;
            Start(typeof(Screens.ResourcePickerScreen));
            return null;
        }

        /// <summary>
        /// Hands the data source, focused item, kind and id over through PostOffice in the same way
        /// as the resource picker above.
        /// </summary>
        public ISimpleChooserScreen NewSimpleChooserScreen(IChooserParent parentScreen, IList dataSource, object focusedItem, SimpleChooserKind kind, string id)
        {
            PostOffice.SimpleChooser.ParentScreen = parentScreen;
            PostOffice.SimpleChooser.DataSource = dataSource;
            PostOffice.SimpleChooser.SelectedItem = focusedItem;
            PostOffice.SimpleChooser.Kind = kind;
            PostOffice.SimpleChooser.Id = id;
            Start(typeof(Screens.SimpleChooserScreen));
            return null;
        }

        /// <summary>
        /// Reads the saved settings fresh on each call and passes them to the base overload. The
        /// selected database is the second argument, an empty string the third, the context
        /// password the fourth, and the current UI culture name (for example "en-US") the last.
        /// </summary>
        public BLServerConfiguration GetBLServerConfiguration()
        {
            Configuration configuration = new Configuration(Application);
            return GetBLServerConfiguration(configuration.ServerURL, configuration.SelectedDatabase, "", configuration.ContextPassword, CultureInfo.CurrentUICulture.Name);
        }

        /// <summary>
        /// Each call builds a new client. The terminal id, process id and process user are fetched
        /// from the base class at call time; the other arguments are passed through unchanged.
        /// </summary>
        public IMWServices GetOnlineServerServices(Uri serverURL, string accessToken, string serviceContext, string contextUser, string contextPassword, string language)
        {
            return new EldeLin.MWClient(serverURL, accessToken, serviceContext, contextUser, contextPassword, language, GetTerminalID(), GetProcessID(), GetProcessUser());
        }

        /// <summary>
        /// Clears only the employee name. The mode flags, addresses and server notification keep
        /// their values.
        /// </summary>
        public void Reset()
        {
            EmployeeName = null;
        }

        /// <summary>
        /// Stores the notification for later readers of ServerNotification; passing null clears it.
        /// </summary>
        public void SetServerNotification(IBLServerNotification serverNotification)
        {
            ServerNotification = serverNotification;
        }
    }
}
