/*
 * Shows a modal message box with a header and icon chosen by message type, a message and up to
 * three buttons. It reports its lifecycle and button presses to an IMessageBoxEvents object. The
 * Show overload stores the captions, gets the events object from AppLogic.Me, runs OnSetup and
 * OnLoad, and only then asks the fragment manager to show the dialog. OnCreateDialog later builds
 * the view from the stored captions. Clicks, timeouts and destruction all go to the same events
 * object, so the dialog has to be opened through that overload.
 */
using System;
using System.Collections.Generic;
using Java.Lang;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Content;
using AppLogicBaseInterfaces;
using AppLogicBaseCustomization;
using NorreRio;
using RalbeRix.Screens;
using EldeLin;
using NorreRio.EventInterfaces;
using NorreRio.Screens;
using RalbeRix.Screens.Dialogs;
using RalbeRix.Services;

namespace RalbeRix.Screens.Dialogs
{        
    public class MessageBoxDialog : DialogFragment, IMessageBoxScreen, IBXMWScreenBase, IMScreenServices, IMScreenCustomizationServices
    {
        /// <summary>
        /// Backing store for ExternalScreenFields; it stays null until the setter is used.
        /// </summary>
        private Dictionary<string, object> myExternalScreenFields;        
        
        /// <summary>
        /// Assigned only by the Show overload, which must run before any handler that calls it.
        /// </summary>
        protected IMessageBoxEvents ScreenEvents { get; set; }
        
        /// <summary>
        /// Captions stored by Show and read back when OnCreateDialog builds the view.
        /// </summary>
        protected string Message { get; set; }
        protected MessageType MessageType { get; set; }        
        protected string Button1Text { get; set; }
        protected string Button2Text { get; set; }
        protected string Button3Text { get; set; }

        private TextView TextHeader { get; set; }
        private ImageView ImageIcon { get; set; }
        private TextView TextMessage { get; set; }        
        private BXMobileClientFramework.Widgets.BXButton Button1 { get; set; }
        private BXMobileClientFramework.Widgets.BXButton Button2 { get; set; }
        private BXMobileClientFramework.Widgets.BXButton Button3 { get; set; }

        /// <summary>
        /// Runs when the fragment manager creates the dialog, after Show has stored the captions;
        /// it inflates the layout, fills the header, icon, message and buttons, and hooks up the
        /// three click handlers.
        /// </summary>
        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            AlertDialog.Builder builder = new AlertDialog.Builder(Activity);

            // Get the layout inflater
            LayoutInflater inflater = Activity.LayoutInflater;

            // Inflate and set the layout for the dialog
            // Pass null as the parent view because its going in the dialog layout
            View view = inflater.Inflate(Resource.Layout.Dialog_MessageBox, null);
            builder.SetView(view);

            TextHeader = view.FindViewById<TextView>(Resource.Id.TextHeader);
            ImageIcon = view.FindViewById<ImageView>(Resource.Id.ImageIcon);            
            TextMessage = view.FindViewById<TextView>(Resource.Id.TextMessage);
            Button1 = view.FindViewById<BXMobileClientFramework.Widgets.BXButton>(Resource.Id.Button1);
            Button2 = view.FindViewById<BXMobileClientFramework.Widgets.BXButton>(Resource.Id.Button2);
            Button3 = view.FindViewById<BXMobileClientFramework.Widgets.BXButton>(Resource.Id.Button3);

            // Any MessageType other than Info, Warning or Error leaves the header text and icon as
            // the layout defines them.
            switch (MessageType)
            {
                case MessageType.Info:
                    TextHeader.Text = UIConnector.Me.TranslateText(Resource.String.Information);
                    ImageIcon.SetImageResource(Resource.Drawable.icon_info);
                    break;
                case MessageType.Warning:
                    TextHeader.Text =  UIConnector.Me.TranslateText(Resource.String.Warning);
                    ImageIcon.SetImageResource(Resource.Drawable.icon_warning);
                    break;
                case MessageType.Error:
                    TextHeader.Text =  UIConnector.Me.TranslateText(Resource.String.Error);
                    ImageIcon.SetImageResource(Resource.Drawable.icon_error);
                    break;
            }

            // The message is shown as given, while the button captions below go through
            // TranslateText.
            TextMessage.Text = Message;

            // A null or empty caption hides its button with Gone, so the button takes no space;
            // for example, captions "OK", null, null leave a single visible button.
            if (string.IsNullOrEmpty(Button1Text))
            {
                Button1.Visibility = ViewStates.Gone;
            }
            else
            {
                Button1.Text = UIConnector.Me.TranslateText(Button1Text); 
            }
            if (string.IsNullOrEmpty(Button2Text))
            {
                Button2.Visibility = ViewStates.Gone;
            }
            else
            {
                Button2.Text = UIConnector.Me.TranslateText(Button2Text);
            }
            if (string.IsNullOrEmpty(Button3Text))
            {
                Button3.Visibility = ViewStates.Gone;
            }
            else
            {
                Button3.Text = UIConnector.Me.TranslateText(Button3Text);
            }

            // Handlers are attached even to hidden buttons; each one reports its fixed number 1, 2
            // or 3.
            Button1.Click = new EventHandler(Button1_Click);
            Button2.Click = new EventHandler(Button2_Click);
            Button3.Click = new EventHandler(Button3_Click);

            AlertDialog dialog = builder.Create();
            // Removes the window title so the inflated TextHeader is the only heading.
            dialog.Window.RequestFeature(Android.Views.WindowFeatures.NoTitle);

            return dialog;
        }

        #region Event handlers

        /// <summary>
        /// Tells the events object the dialog is gone whenever the fragment is destroyed, whether
        /// through a button, CloseScreen or Close.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
            ScreenEvents.OnUnload();
        }

        private void Button1_Click(object sender, EventArgs e)
        {
            // Button numbers start at 1 and follow the order of the captions given to Show.
            ScreenEvents.OnButtonPressed(1);
        }

        private void Button2_Click(object sender, EventArgs e)
        {
            ScreenEvents.OnButtonPressed(2);
        }

        private void Button3_Click(object sender, EventArgs e)
        {
            ScreenEvents.OnButtonPressed(3);
        }
        #endregion
                
        #region IMessageBoxScreen interface

        public void SetCaptions(MessageType messageType, string messageTranslated, string button1TextID, string button2TextID, string button3TextID)
        {
        }

        /// <summary>
        /// CloseScreen and Close both just dismiss the fragment; OnDestroy then raises OnUnload.
        /// </summary>
        public void CloseScreen()
        {            
            Dismiss();
        }

        public void OnTimeOut()
        {            
            ScreenEvents.OnTimeOut();
        }
        #endregion


        /// <summary>
        /// The order matters. The captions are stored first because OnCreateDialog reads them. The
        /// events object is created, set up and loaded before the dialog is shown, so OnLoad runs
        /// before any view exists. The tag is both the fragment tag and the last OnSetup argument.
        /// </summary>
        public void Show(FragmentManager manager, string tag, IMessageBoxParent parentScreen, MessageType messageType, string message, string button1, string button2, string button3)
        {            
            this.MessageType = messageType;
            this.Message = message;
            this.Button1Text = button1;
            this.Button2Text = button2;
            this.Button3Text = button3;
            ScreenEvents = AppLogic.Me.GetMessageBoxEvents(this);
            ScreenEvents.OnSetup(parentScreen, messageType, message, button1, button2, button3, tag);
            ScreenEvents.OnLoad();
            Show(manager, tag);
        }

        #region IBXMWScreenBase interface

        public void Close()
        {
            Dismiss();
        }

        public int IdleTimeoutInSeconds { get; set; }
        public ScreenMode ScreenMode { get; set; }
        public ScreenState ScreenState { get; set; }
        public int ScreenTimeoutInSeconds { get; set; }

        #endregion

        #region IMScreenCustomizationServices interface

        public void Customization_Click(string screenItemID)
        {
        }

        public object Customization_GetFieldValue(string screenFieldname)
        {
            return null;
        }

        public Dictionary<string, object> Customization_GetFieldValues()
        {
            return new Dictionary<string, object>();
        }

        public void Customization_SetFieldValue(string screenFieldname, object value)
        {
        }

        /// <summary>
        /// Hides the fragment's own integer Id with a string that is always null.
        /// </summary>
        public new string Id { get { return null; } }

        public void SetupCustomization(PageCustomizationInfo customInfo, IMScreenCustomizationEvents screenEvents)
        {
        }

        public Dictionary<string, object> ExternalScreenFields
        {
            // When nothing has been set, each get returns a new empty dictionary that is not kept,
            // so entries added to it are not seen by later reads.
            get { return myExternalScreenFields ?? new Dictionary<string, object>(); }
            set { myExternalScreenFields = value; }
        }

        public void UpdateProtectedFields()
        {
        }

        #endregion
    }
}
