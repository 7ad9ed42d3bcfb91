using System;
using System.Text;
using System.Diagnostics;
using System.Threading;
using System.IO;
using System.Reflection;
using System.Net.Sockets;

using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;

using BLServicesBaseInterfaces;
using AppLogicBaseInterfaces;

using BxServiceCommon;
using BxServiceCommon.Data;
using BxServiceCommon.Body.AdminService;

using BXMobileClientFramework.Interfaces;
using BXMobileClientFramework.Dialogs;

namespace BXMobileClientFramework
{
    /// <summary>
    /// Android implementation of the UI connector. Nearly every member needs Application or
    /// TopMostActivity to be set first. The three two-argument Show*Message methods are virtual, so
    /// subclasses can replace the toast.
    /// </summary>
    public class UIConnectorBase
    {
        /// <summary> Only one may exists of this object in this AppDomain, call the initWithdDefaultScreenTypes() to create and initialize it. </summary>
        protected static UIConnectorBase theInstance;
        /// <summary> The last excpetion will be written to this file. </summary>
        const string LAST_EXCEPTION_FILENAME = "last_exception.txt";

        /// <summary>
        /// Access the one and only instanxe of UIConnector in this AppDomain. 
        /// Initialize it, call the initWithdDefaultScreenTypes() method when your Mobile application has been loaded. 
        /// </summary>
        public static UIConnectorBase Me
        {
            get { return theInstance; }
        }

        /// <summary>
        /// This is the version of the database block reader web server
        /// </summary>
        public Version ServerVersion { get; set; }

        /// <summary>
        /// This is the version of this client
        /// </summary>
        public virtual Version ClientVersion { get; set; }

        /// <summary> Additional administration properties needed by MobileClientFramework components </summary>
        public BxServiceCommon.Data.AdminInfo AdminInfo { get; set; }

        /// <summary>
        /// This variable is set on initialization (constructor). It holds the type of StringResources class so later we can retrieve simple messages.
        /// </summary>
        private Type StringResourcesType { get; set; }

        /// <summary> We use a generated access token to ensure the communication is coming from us. </summary>
        private String myAccessToken = null;

        /// <summary> Getter on the generated access token. </summary>
        public String AccessToken { get { return myAccessToken; } }

        /// <summary>
        /// Constructor function.
        /// </summary>
        /// <param name="stringResourcesType">Type of the StringResources class. This is used for giving back the simple messages with their IDs.</param>
        public UIConnectorBase(Type stringResourcesType, bool isCustomizationDebugMode)
        {
            // 32 lowercase hex digits without hyphens ("N" format), generated once per instance.
            // Every BLServerConfiguration built here carries this same token.
            myAccessToken = System.Guid.NewGuid().ToString("N");
            IsCustomizationDebugMode = isCustomizationDebugMode;
            StringResourcesType = stringResourcesType;
        }

        #region IUI implementaiton
        /// <summary> 
        /// Shows a standard error message box. 
        /// The default implementation shows a message box. You can override for other implementation. 
        /// </summary>
        /// <param name="message">The message to be displayed</param>

        public void ShowErrorMessage(String message) { ShowErrorMessage(message, null); }
        /// <summary> 
        /// Shows a standard warning box. 
        /// The default implementation shows a message box. You can override for other implementation. 
        /// </summary>
        /// <param name="message">The message to be displayed</param>

        public void ShowWarningMessage(String message) { ShowWarningMessage(message, null); }
        /// <summary>
        ///  Shows a standard information box. 
        /// The default implementation shows a message box. You can override for other implementation. 
        /// </summary>
        /// <param name="message">The message to be displayed</param>

        public void ShowInformationMessage(String message) { ShowInformationMessage(message, null); }

        /// <summary> 
        /// Shows a standard error message box. 
        /// The default implementation shows a message box. You can override for other implementation. 
        /// </summary>
        /// <param name="message">The message to be displayed</param>
        /// <param name="details">Additional informations appended to the log</param>
        public virtual void ShowErrorMessage(String message, String details)
        {
            // The log gets details when present and the toast gets message. An empty details
            // string counts as absent. HandleException relies on this to log the full stack trace
            // while toasting only ex.Message.
            LogError((string.IsNullOrEmpty(details)) ? message : details);
            Toast aToast = Toast.MakeText(Application, message, ToastLength.Short);
            // Raises the toast 180 pixels above the bottom edge.
            aToast.SetGravity(GravityFlags.Bottom, 0, 180);
            // Replaces the default toast frame with a drawable fetched fresh on each call.
            aToast.View.SetBackgroundDrawable(ToastErrorDrawable);
            aToast.Show();
        }
        /// <summary> 
        /// Shows a standard warning box. 
        /// The default implementation shows a message box. You can override for other implementation. 
        /// </summary>
        /// <param name="message">The message to be displayed</param>
        /// <param name="details">Additional informations appended to the log</param>
        public virtual void ShowWarningMessage(String message, String details)
        {
            LogWarning((string.IsNullOrEmpty(details)) ? message : details);
            Toast aToast = Toast.MakeText(Application, message, ToastLength.Short);
            aToast.SetGravity(GravityFlags.Bottom, 0, 180);
            aToast.View.SetBackgroundDrawable(ToastWarningDrawable);
            aToast.Show();
        }
        /// <summary>
        ///  Shows a standard information box. 
        /// The default implementation shows a message box. You can override for other implementation. 
        /// </summary>
        /// <param name="message">The message to be displayed</param>
        /// <param name="details">Additional informations appended to the log</param>
        public virtual void ShowInformationMessage(String message, String details)
        {
            LogInformation((string.IsNullOrEmpty(details)) ? message : details);
            Toast aToast = Toast.MakeText(Application, message, ToastLength.Short);
            aToast.SetGravity(GravityFlags.Bottom, 0, 180);
            aToast.View.SetBackgroundDrawable(ToastInfoDrawable);
            aToast.Show();
        }
        /// <summary>
        /// Replaces the line breaks with a placeholder so the text fits in one log line
        /// </summary>
        /// <param name="text"> The text to be converted</param>
        private string SwitchNewLineToPlaceHolder(string text)
        {
            // Log lines are kept single-line and GetErrorLog restores them. For example, "a" +
            // Environment.NewLine + "b" is logged as "a --- b". The text must not be null, because
            // Replace on null throws.
            return text.Replace(Environment.NewLine, " --- ");
        }
        /// <summary>
        /// Replaces the placeholders with line breaks
        /// </summary>
        /// <param name="text"> The text to be converted</param>
        private string SwitchPlaceHolderToNewLine(string text)
        {
            // This restores every " --- ", including ones the caller wrote literally, and always
            // uses "\r\n" regardless of the Environment.NewLine that was replaced.
            return text.Replace(" --- ", "\r\n");
        }
        /// <summary>
        /// Writes an error log
        /// </summary>
        /// <param name="text"> The text to be logged</param>
        public void LogError(string text)
        {
            // The tag is the package name. GetErrorLog filters logcat by this same tag, so
            // changing it here drops entries from the error log. Application must be set before
            // any logging.
            Android.Util.Log.Error(Application.PackageName, "[" + DateTime.Now.ToString() + "] " + SwitchNewLineToPlaceHolder(text));
        }
        /// <summary>
        /// Writes a warning log
        /// </summary>
        /// <param name="text"> The text to be logged</param>
        public void LogWarning(string text)
        {
            Android.Util.Log.Warn(Application.PackageName, "[" + DateTime.Now.ToString() + "] " + SwitchNewLineToPlaceHolder(text));
        }
        /// <summary>
        /// Writes an information log
        /// </summary>
        /// <param name="text"> The text to be logged</param>
        public void LogInformation(string text)
        {
            Android.Util.Log.Info(Application.PackageName, "[" + DateTime.Now.ToString() + "] " + SwitchNewLineToPlaceHolder(text));
        }
        /// <summary>
        /// Createes and returns a BLConfiguration object based on the parameters
        /// </summary>
        /// <param name="serverURL">URI of the block reader central web server</param>
        /// <param name="database">Application database</param>
        /// <param name="contextUser">Business application username</param>
        /// <param name="contextPassword">Business application password</param>
        /// <returns></returns>
        protected BLServerConfiguration GetBLServerConfiguration(string serverURL, string database,
                        string contextUser, string contextPassword, string language)
        {
            // The access token always comes from this instance, not from the parameters.
            return new BLServerConfiguration()
            {
                ServerURL = serverURL,
                AccessToken = myAccessToken,
                ServiceContext = database,
                ContextUser = contextUser,
                ContextPassword = contextPassword,
                LanguageISO = language,
            };
        }
        /// <summary>
        /// Handles Exception raised by BL
        /// </summary>
        /// <param name="ex"></param>
        public void HandleException(Exception ex)
        {
            // Overwriting the last exception log file
            SaveLastException(ex);

            // As we have no log screen, we push the error in a toast
            ShowErrorMessage(ex.Message, ex.ToString());
        }

        /// <summary>
        /// Called by handling from the Exception handler, saves the last exception message to Internal Storage 
        /// (i.e. Data\Data\Company.BXMobileClientFramework\files folder).
        /// The content of the file will be available throuh the ContentText of FooterFragment.
        /// </summary>
        /// <param name="ex">Exception object to be saved</param>
        private void SaveLastException(Exception ex)
        {
            try
            {
                // Every line break in the exception text becomes two spaces plus "\r\n", after a
                // timestamp header line.
                string msg = "  thrown on " + DateTime.Now.ToString() + "\r\n  " +
                             ex.ToString().Replace(System.Environment.NewLine, "  \r\n");
                // Nothing is written while no activity is registered. Any failure here is
                // swallowed, so exception handling itself never throws from this step.
                if (TopMostActivity != null)
                {
                    // FileCreationMode.Private overwrites the file, so only the latest exception
                    // is kept.
                    using (StreamWriter aWriter = new StreamWriter(TopMostActivity.OpenFileOutput(LAST_EXCEPTION_FILENAME, FileCreationMode.Private)))
                    {
                        aWriter.WriteLine(msg);
                        aWriter.Close();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the saved exception text. It returns "" when the file is missing, when
        /// TopMostActivity is null, or on any read failure, and never returns null.
        /// </summary>
        protected string LoadLastException()
        {
            string msg = "";
            try
            {
                using (StreamReader aReader = new StreamReader(TopMostActivity.OpenFileInput(LAST_EXCEPTION_FILENAME)))
                {
                    msg = aReader.ReadToEnd();
                    aReader.Close();
                }
                return msg;
            }
            catch
            {
                return "";
            }
        }
        /// <summary>
        /// Translates the console message with the specified message ID
        /// </summary>
        /// <param name="messageID">ID of the message. Eg. StringResources.WelcomeScreenLabelPressEnter, 2007</param>
        /// <param name="args">String argument to be included in the output</param>
        /// <returns>Returns the translated text in the selected language</returns>
        public string TranslateText(int messageID, params object[] args)
        {
            try
            {
                // messageID must be an Android string resource ID. On any failure the result is
                // the ID in brackets, e.g. "[2007]".
                string aFormat = Application.GetText(messageID);
                if (args == null || args.Length == 0) return aFormat;
                // Each argument is replaced in place with its UI string, so an array passed
                // explicitly by the caller is modified.
                for (int i = 0; i < args.Length; i++)
                {
                    args[i] = Utility.ToUIString(args[i]);
                }
                // Placeholders in the resource text follow string.Format rules. A "{2}" with only
                // two arguments throws and falls back to "[id]".
                return string.Format(aFormat, args);
            }
            catch
            {
                return "[" + messageID + "]";
            }
        }
        /// <summary>
        /// Translates the console message with the specified message ID
        /// </summary>
        /// <param name="messageID">ID of the message. Eg. StringResources.WelcomeScreenLabelPressEnter, 2007</param>
        /// <param name="args">String argument to be included in the output</param>
        /// <returns>Returns the translated text in the selected language</returns>
        public string TranslateText(string messageID, params object[] args)
        {
            try
            {
                // Looks up a public field by name on the resources type and uses its value as the
                // resource ID. An unknown name gives a null field, and the resulting exception
                // yields "[name]", e.g. "[WelcomeScreenLabelPressEnter]".
                FieldInfo aField = StringResourcesType.GetField(messageID);
                int anID = Convert.ToInt32(aField.GetValue(null));
                return TranslateText(anID, args);
            }
            catch
            {
                return "[" + messageID + "]";
            }
        }
        /// <summary>
        /// Show the child screen eg.: company form. Only sets appLogic.RetryingScreen to false
        /// </summary>
        /// <param name="screen"></param>
        public void GoBackToScreen(IMScreenServices screen)
        {
            var intent = new Intent(TopMostActivity, screen.GetType());
            // ClearTop with SingleTop returns to an existing instance of that activity in the back
            // stack. It finishes the activities above it and delivers the intent to that instance
            // instead of creating a new one. The screen object's type must be an Activity
            // subclass.
            intent.AddFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            TopMostActivity.StartActivity(intent);
        }
        /// <summary>
        /// Resumes the user interface and waits until the threads finish.
        /// </summary>
        public void ResumeUI()
        {
        }
        /// <summary>
        /// Suspends the screen updates until ResumeUI() is called.
        /// </summary>
        public void SuspendUI()
        {
        }
        /// <summary>
        /// Function to return a unique terminal identifier on the platform, which is used by the framework
        /// </summary>
        /// <returns>String of the terminal ID</returns>
        public string GetTerminalID()
        {
            // Build.Model is the device model name, so every device of the same model returns the
            // same value.
            return Android.OS.Build.Model;
        }
        /// <summary>
        /// Function to return a unique identifier of the process on the platform, which is used by the framework
        /// </summary>
        /// <returns>String of the process ID</returns>
        public string GetProcessID()
        {
            // The process ID changes every time the app process is restarted.
            string processName = Android.OS.Process.MyPid().ToString();
            return processName;
        }
        /// <summary>
        /// Function to return a unique identifier of the app user on the platform, which is used by the framework
        /// </summary>
        /// <returns>String of the process ID</returns>
        public string GetProcessUser()
        {
            // The Linux user ID Android assigns to the installed app, stable across restarts of
            // the same installation.
            return Android.OS.Process.MyUid().ToString();
        }
        /// <summary>
        /// Sets a prperty on the UIConnector to keep the AdminInfo and versions in it, so it can be pushed into the DataModel and can be used by the Framework
        /// </summary>
        public void PassAdminInfoAndVersionsToUI(AdminInfo adminInfo, Version serverVersion, Version clientVersion)
        {
            AdminInfo = adminInfo;
            ServerVersion = serverVersion;
            ClientVersion = clientVersion;
            // Utility receives the same AdminInfo stored above. TranslateText formats its
            // arguments through Utility.
            Utility.Initialize(adminInfo);
        }
        #endregion IUI implementation

        #region Android specific implementation

        /// <summary>
        /// The activity currently on top, used for starting screens and dialogs.
        /// </summary>
        public Activity TopMostActivity { get; set; }

        /// <summary> 
        /// The current logged in employee anem from FooterFragment.
        /// </summary>
        public string EmployeeName { get; set; }

        /// <summary> 
        /// A the MobileSampleApp this property is pushing the Android.App.Application object of the running application.
        /// See Android.App.Application.RunningInstance
        /// </summary>
        public Android.App.Application Application { get; set; }

        /// <summary>
        /// This is already in use for accessing files cross platform, its purpose is to retrieve the folder paths of the applications.
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public string GetFullPathOfDataFile(string fileName)
        {
            // Path.Combine returns fileName unchanged when it is already a rooted path.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), fileName);
        }

        // In relation to Debugging Customizations in the sample application
        public bool IsCustomizationDebugMode { get; set; }

        #region Android specific implementation to help columns fit on screen



        /// <summary>
        /// Returns error toast background
        /// </summary>
        protected Drawable ToastErrorDrawable
        {
            get
            {
                // Resolved on each access, so Application must be set before any toast is shown.
                return Application.Resources.GetDrawable(Resource.Drawable.toast_error_background);
            }
        }

        /// <summary>
        /// Returns warning toast background
        /// </summary>
        protected Drawable ToastWarningDrawable
        {
            get
            {
                return Application.Resources.GetDrawable(Resource.Drawable.toast_warning_background);
            }
        }

        /// <summary>
        /// Returns info toast background
        /// </summary>
        protected Drawable ToastInfoDrawable
        {
            get
            {
                return Application.Resources.GetDrawable(Resource.Drawable.toast_info_background);
            }
        }
        #endregion

        /// <summary>
        /// Merges the different audit log message parts to sent it to the server.
        /// </summary>
        /// <param name="applicationName">Name of the application</param>
        /// <param name="clientVersion">Version of the client</param>
        /// /// <param name="adminInfo">The AdminInfo object</param>
        /// <param name="configuration"> The BLServerConfiguration object</param>
        /// <returns></returns>
        public string GetErrorLog(string applicationName, Version clientVersion, AdminInfo adminInfo, Object configuration)
        {
            string newLine = "\r\n";
            string text = applicationName + " Error Log" + newLine;
            // Only the date is included, formatted by the current culture.
            text += String.Format("  Created on {0}", DateTime.Now.ToShortDateString()) + newLine + newLine;
            // clientVersion must not be null.
            text += String.Format("Client version: {0}", clientVersion.ToString()) + newLine + newLine;
            text += "Properties of AdminInfo" + newLine + Utility.GetPropertyListOfObject(adminInfo, "  - ") + newLine + newLine;
            text += "Properties of Configuration" + newLine + Utility.GetPropertyListOfObject(configuration, "  - ") + newLine + newLine;
            string lastExcpetion = LoadLastException();
            if (lastExcpetion != null)
                text += "Last excpetion" + newLine + lastExcpetion + newLine + newLine;

            // Runs logcat once and collects its output. -d dumps the current buffer and exits, -s
            // silences every tag by default, and "{package}:w" lets through only entries tagged
            // with the package name at warning level or above. This matches the tag used by
            // LogError and LogWarning. LogInformation entries are at info level, so they never
            // appear here.
            Java.Lang.Process process = Java.Lang.Runtime.GetRuntime().Exec(string.Format("logcat -s -d {0}:w", Application.PackageName));
            Java.IO.BufferedReader bufferedReader = new Java.IO.BufferedReader(new Java.IO.InputStreamReader(process.InputStream));
            bool reachedEndOfInput = false;
            string lineOfInput = "";
            bool skippingFirstLine = true;
            while (reachedEndOfInput == false)
            {
                string line = bufferedReader.ReadLine();
                // An empty line ends reading just like the end of the stream, so anything after a
                // blank line is not collected.
                reachedEndOfInput = string.IsNullOrEmpty(line);
                if (!reachedEndOfInput)
                {
                    int index = line.IndexOf(':');
                    // Drops everything up to the first colon plus the one character after it. A
                    // line like "W/tag(123): text" becomes "text". A line without a colon is kept
                    // whole.
                    line = (index == -1) ? line : line.Substring(index + 2);
                    // The first line of output is always discarded and never reaches the result.
                    if (!skippingFirstLine)
                        lineOfInput = SwitchPlaceHolderToNewLine(line) + newLine + lineOfInput;
                    else
                        skippingFirstLine = false;
                }
            }
            // Closes the reader and ends the logcat process so the child process is not left
            // running.
            bufferedReader.Close();
            process.Destroy();

            return text + lineOfInput;
        }

        /// <summary>
        /// Emptu in case of Android
        /// </summary>
        /// <param name="encodedFile"></param>
        public void CreateCompanyLogoCache(string encodedFile)
        {
        }

        /// <summary>
        /// Empty in case of Android
        /// </summary>
        public void SetCustomUIStuffs()
        {

        }
        #endregion

        #region methods where Invokes are needed in the Silverlight implementaiton. We don't do Invoke in Android implementation        

        /// <summary>
        /// Initiates the procedure of new date selection Dialog
        /// </summary>
        /// <param name="parentScreen"></param>
        /// <param name="dateTime"></param>
        public void NewDatePickerDialog(string tag, ICustomDatePickerParent parentScreen, DateTime dateTime)
        {
            DatePickerDialog frag = new DatePickerDialog();
            // Dialogs are attached to the current top activity's fragment manager; TopMostActivity
            // must be non-null.
            frag.Show(TopMostActivity.FragmentManager, tag, parentScreen, dateTime);
        }
        /// <summary>
        /// Initiates the procedure of new time selection Dialog
        /// </summary>
        /// <param name="parentScreen"></param>
        /// <param name="timeSpan"></param>
        public void NewTimePickerDialog(string tag, ICustomTimePickerParent parentScreen, TimeSpan timeSpan)
        {
            TimePickerDialog frag = new TimePickerDialog();
            frag.Show(TopMostActivity.FragmentManager, tag, parentScreen, timeSpan);
        }

        /// <summary>
        /// Initiates the procedure of new Message Box Dialog with Error message and OK button
        /// </summary>
        /// <param name="message">The given text for the message box</param>
        public void ShowErrorMessageBox(string message)
        {
            MessageBoxDialog frag = new MessageBoxDialog();
            // The message box is shown without a tag and without a callback; only the OK button is
            // offered.
            frag.Show(TopMostActivity, TopMostActivity.FragmentManager, "", null, MessageType.Error, message, TopMostActivity.Resources.GetString(Resource.String.Ok));
        }

        /// <summary>
        /// Initiates the procedure of new Message Box Dialog with Error message and OK button and And inner Delegate
        /// </summary>
        /// <param name="message">The given text for the message box</param>
        /// <param name="innerDelegate">What should happen after closing the dialog</param>
        public void ShowErrorMessageBox(string message, Action innerDelegate)
        {
            MessageBoxDialog frag = new MessageBoxDialog();
            frag.Show(TopMostActivity, TopMostActivity.FragmentManager, "", innerDelegate, MessageType.Error, message, TopMostActivity.Resources.GetString(Resource.String.Ok));
        }
        /// <summary>
        /// Initiates the procedure of new Message Box Dialog with Information message and OK button
        /// </summary>
        /// <param name="message">The given text for the message box</param>
        public void ShowInformationMessageBox(string message)
        {
            MessageBoxDialog frag = new MessageBoxDialog();
            frag.Show(TopMostActivity, TopMostActivity.FragmentManager, "", null, MessageType.Information, message, TopMostActivity.Resources.GetString(Resource.String.Ok));
        }

        /// <summary>
        /// Initiates the procedure of new Message Box Dialog with Information message and OK button and And inner Delegate
        /// </summary>
        /// <param name="message">The given text for the message box</param>
        /// <param name="innerDelegate">What should happen after closing the dialog</param>
        public void ShowInformationMessageBox(string message, Action innerDelegate)
        {
            MessageBoxDialog frag = new MessageBoxDialog();
            frag.Show(TopMostActivity, TopMostActivity.FragmentManager, "", innerDelegate, MessageType.Information, message, TopMostActivity.Resources.GetString(Resource.String.Ok));
        }

        /// <summary>
        /// Initiates the procedure of new Message Box Dialog with Warning message and OK button
        /// </summary>
        /// <param name="message">The given text for the message box</param>
        public void ShowWarningMessageBox(string message)
        {
            MessageBoxDialog frag = new MessageBoxDialog();
            frag.Show(TopMostActivity, TopMostActivity.FragmentManager, "", null, MessageType.Warning, message, TopMostActivity.Resources.GetString(Resource.String.Ok));
        }

        /// <summary>
        /// Initiates the procedure of new Message Box Dialog with Warning message and OK button and And inner Delegate
        /// </summary>
        /// <param name="message">The given text for the message box</param>
        /// <param name="innerDelegate">What should happen after closing the dialog</param>
        public void ShowWarningMessageBox(string message, Action innerDelegate)
        {
            MessageBoxDialog frag = new MessageBoxDialog();
            frag.Show(TopMostActivity, TopMostActivity.FragmentManager, "", innerDelegate, MessageType.Warning, message, TopMostActivity.Resources.GetString(Resource.String.Ok));
        }

        /// <summary>
        /// Initiates the procedure of new Message Box Dialog with Warning message and Yes and No buttons
        /// </summary>
        /// <param name="message">The given text for the message box</param>
        /// <returns>True if chosen yes button</returns>
        public bool ShowYesNoMessageBox(string message)
        {
            MessageBoxDialog frag = new MessageBoxDialog();
            frag.Show(TopMostActivity, TopMostActivity.FragmentManager, "", null, MessageType.Warning, message, TopMostActivity.Resources.GetString(Resource.String.Yes), TopMostActivity.Resources.GetString(Resource.String.No));
            return false;
        }

        /// <summary>
        /// Initiates the procedure of new Message Box Dialog with Warning message and Yes and No buttons and inner Delegate
        /// </summary>
        /// <param name="message">The given text for the message box</param>
        /// <param name="innerDelegate">What should happen after closing the dialog</param>
        public void ShowYesNoMessageBox(string message, Action innerDelegate)
        {
            MessageBoxDialog frag = new MessageBoxDialog();
            // innerDelegate is handed to the dialog, so the caller continues there rather than by
            // a return value.
            frag.Show(TopMostActivity, TopMostActivity.FragmentManager, "", innerDelegate, MessageType.Warning, message, TopMostActivity.Resources.GetString(Resource.String.Yes), TopMostActivity.Resources.GetString(Resource.String.No));
        }

        /// <summary>
        /// Helps to run a delegate by starting a new thread.
        /// </summary>
        /// <param name="action">Delegate to start</param>
        /// <returns></returns>
        public Thread StartThread(Action action)
        {
            // Runs off the UI thread, so the action must not touch Android views directly. The new
            // thread is a foreground thread by default.
            Thread aThread = new Thread(new ThreadStart(action));
            aThread.Start();
            return aThread;
        }
        /// <summary>
        /// Starts the email client of the platform with the given parameters
        /// </summary>
        /// <param name="sendTo">Comma separated list of email addresses to be send to</param>
        /// <param name="subject">Subject od the mail</param>
        /// <param name="body">Body of the mail</param>
        /// <param name="attachmentFileName">The file is attached to the new email. The file has to be locally availABLE.</param>
        public void NewEmailScreen(string sendTo, string subject, string body, string attachmentFileName = null)
        {
            Intent emailIntent = new Intent(Intent.ActionSend);
            // The "message/rfc822" type narrows the handlers offered to email clients.
            emailIntent.SetType("message/rfc822");
            // ExtraEmail takes an array. The whole comma-separated sendTo string is passed as its
            // single element.
            emailIntent.PutExtra(Intent.ExtraEmail, new string[] { sendTo });
            emailIntent.PutExtra(Intent.ExtraSubject, subject);
            emailIntent.PutExtra(Intent.ExtraText, body);
            if (attachmentFileName != null)
            {
                // The attachment path is turned into a file URI as given, so it must be an
                // absolute local path.
                emailIntent.PutExtra(Intent.ExtraStream, Android.Net.Uri.Parse("file://" + attachmentFileName));
            }
            // Next lines are from http://docs.xamarin.com/guides/android/platform_features/introduction_to_android_development/part_3_-_using_attributes_and_other_ways_to_declare_intent_filters/part_3_-_using_attributes_and_other_ways_to_declare_intent_filters
            if (TopMostActivity.PackageManager.QueryIntentActivities(emailIntent, PackageInfoFlags.MatchDefaultOnly).Count > 0)
            {
                TopMostActivity.StartActivity(emailIntent);
            }
        }
        /// <summary>
        /// Creates a new General Action View (geo intent) screen for the application in the smartphone
        /// </summary>
        /// <param name="location">Using the format specified here http://developer.android.com/guide/topics/location/strategies.html#DisplayMap </param>
        public void NewGeoScreen(string location)
        {
            // Address format: //http://developer.android.com/guide/topics/location/strategies.html#DisplayMap
            Android.Net.Uri geoLocation = Android.Net.Uri.Parse(location);
            Intent intent = new Intent(Intent.ActionView, geoLocation);
            // The URI is parsed as given; an unmatched format simply means no handler and no
            // screen.
            if (TopMostActivity.PackageManager.QueryIntentActivities(intent, PackageInfoFlags.MatchDefaultOnly).Count > 0)
            {
                TopMostActivity.StartActivity(intent);
            }
        }
        /// <summary>
        /// Creates a new General action View (web intent) for the application
        /// </summary>
        /// <param name="webUri"></param>
        public void NewWebScreen(string webUri)
        {
            // Address format: http://developer.android.com/guide/components/intents-common.html#Browser
            Android.Net.Uri siteUri = Android.Net.Uri.Parse(webUri);
            Intent intent = new Intent(Intent.ActionView, siteUri);
            if (TopMostActivity.PackageManager.QueryIntentActivities(intent, PackageInfoFlags.MatchDefaultOnly).Count > 0)
            {
                TopMostActivity.StartActivity(intent);
            }
        }
        /// <summary>
        /// Creates a new General intent of view (tel intent) for the application
        /// </summary>
        /// <param name="number">Telephone number of the speed dial</param>
        public void NewPhoneDialerScreen(string number)
        {
            // Address format: http://developer.android.com/guide/components/intents-common.html#Phone
            Android.Net.Uri telNumber = Android.Net.Uri.Parse("tel:" + number);
            // The number is appended unescaped after "tel:".
            Intent intent = new Intent(Intent.ActionView, telNumber);
            if (TopMostActivity.PackageManager.QueryIntentActivities(intent, PackageInfoFlags.MatchDefaultOnly).Count > 0)
            {
                TopMostActivity.StartActivity(intent);
            }
        }
        /// <summary>
        /// Creates a new Contacts screen (Pick action).
        /// It can return a ContactsContract.Contacts.CONTENT_URI in the onActivityResult of UINavigator.ProcessOnActivityResult 
        /// </summary>
        public void NewContactsScreen()
        {
            // Address format: http://developer.android.com/guide/components/intents-common.html#Contacts
            // http://developer.android.com/guide/topics/providers/contact-providers.html
            Intent intent = new Intent(Intent.ActionPick, Android.Provider.ContactsContract.Contacts.ContentUri);
            if (TopMostActivity.PackageManager.QueryIntentActivities(intent, PackageInfoFlags.MatchDefaultOnly).Count > 0)
            {
                // The result comes back under REQ_PHONENUMBER, which is how result handling tells
                // it apart from the email picker.
                TopMostActivity.StartActivityForResult(intent, BXActivityBase.REQ_PHONENUMBER);
            }
        }
        /// <summary>
        /// Creates a new Contacts screen (Pick action). 
        /// It can return a ContactsContract.CommonDataKinds.Email.CONTENT_URI in the onActivityResult of UINavigator.ProcessOnActivityResult 
        /// </summary>
        public void NewEmailContactsScreen()
        {
            // Address format: http://developer.android.com/guide/components/intents-common.html#Contacts
            // http://developer.android.com/guide/topics/providers/contact-providers.html
            Intent intent = new Intent(Intent.ActionPick, Android.Provider.ContactsContract.CommonDataKinds.Email.ContentUri);
            if (TopMostActivity.PackageManager.QueryIntentActivities(intent, PackageInfoFlags.MatchDefaultOnly).Count > 0)
            {
                // The result comes back under REQ_EMAIL, distinct from the phone-number pick
                // above.
                TopMostActivity.StartActivityForResult(intent, BXActivityBase.REQ_EMAIL);
            }
        }
        #endregion
    }

}
