/*
 * Base Android activity for the framework's screens. On resume it fires customization page events,
 * chains keyboard focus through a tab order, starts idle and screen time-outs, and registers the
 * screen. When customization is set up it adds generated controls for configured fields to a
 * customization layout. It then walks the view tree to hook control events, read and write field
 * values, and build the option menu. Contact picks and location updates go to the EditText, Photo
 * and EditTextForLocation targets. SetupCustomization assigns PageCustomizationInfo and
 * CustomizationEvents, which the customization, menu and back handling then read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using BXMobileClientFramework.Widgets;
using System.Collections;
using Android.Net;
using AppLogicBaseCustomization;
using Android.Graphics;
using Android.Locations;
using Android.Database;
using Android.Provider;
using BXMobileClientFramework.Activities;
using AppLogicBaseInterfaces;
using BxServiceCommon.Data;
using MediaStore = Android.Provider.MediaStore;

namespace BXMobileClientFramework
{
    /// <summary>
    /// Base class for all Activity screens. Derived from Android Activity
    /// </summary>
    public class BXActivityBase : Activity, IMScreenCustomizationServices, ILocationListener
    {
        #region Activities

        /// <summary>
        /// Request codes used when launching other activities. OnActivityResult switches on them,
        /// and they are passed to ShowInformation so the target control can tell which kind of
        /// result it gets. REQ_LOCATION is not handled in OnActivityResult; it only tags updates
        /// forwarded from OnLocationChanged.
        /// </summary>
        public const int REQ_PHOTO = 1;
        public const int REQ_PHONENUMBER = 2;
        public const int REQ_EMAIL = 3;
        public const int REQ_LOCATION = 4;

        /// <summary>
        /// True until the first OnResume finishes. It makes the Load and Activate events run only
        /// on the first resume, and ReActivate run on every later one.
        /// </summary>
        private bool IsFirstActivate = true;

        /// <summary>
        /// OnCreate reads Caption, and OnResume reads EmployeeName and CompanyName. Each derived
        /// screen has to override all three, or the NotImplementedException thrown here escapes
        /// from those lifecycle methods.
        /// </summary>
        protected virtual string Caption { get { throw new NotImplementedException(); } }

        protected virtual string EmployeeName { get { throw new NotImplementedException(); } }

        protected virtual string CompanyName { get { throw new NotImplementedException();  } }

        protected virtual bool TimeOutEnabled
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Maps the item ids assigned in OnCreateOptionsMenu to their BXMenuItem, so
        /// OnOptionsItemSelected can find the handler. It is rebuilt on every menu creation and
        /// stays null until the first one.
        /// </summary>
        private Dictionary<int, BXMenuItem> OptionMenusDictionary { get; set; }

        /// <summary>
        /// Fully prefixed event names, rebuilt by SetupCustomEvents and handed to
        /// PostActivity.Events by SetCustomizationValues.
        /// </summary>
        protected List<string> myCustomEvents;

        private Dictionary<string, object> myExternalScreenFields = null;

        protected override void OnCreate(Bundle bundle)
        {
            // The window features are requested right after base.OnCreate, because Android accepts
            // them only before a content view is set. A derived OnCreate should therefore call
            // this base method before it sets its layout.
            base.OnCreate(bundle);
            RequestWindowFeature(WindowFeatures.IndeterminateProgress);
            RequestWindowFeature(WindowFeatures.ActionBar);
            
            SetTitleWithDetails(Caption);

            if (ActionBar != null) ActionBar.SetDisplayHomeAsUpEnabled(AllowUpAction);
            // Seeds the re-activation focus target with the first-activation one, so the first
            // OnResume focuses FocusOnActivate. The default of -1 means no view gets focus.
            FocusOnReActivate = FocusOnActivate;
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Cancelled or failed pickers are ignored, so the target controls get nothing in those
            // cases.
            if (resultCode == Result.Ok)
            {
                switch (requestCode)
                {
                    case REQ_PHOTO:
                        // The photo result is not read from data here. BXPhoto.OnPhotoResult is
                        // only told that the capture finished.
                        if (Photo != null)
                        {
                            Photo.OnPhotoResult();
                        }
                        break;
                    case REQ_EMAIL:
                        if (EditText != null && data != null)
                        {
                            string email = "";

                            // The picked contact URI is queried first to read the contact's Id.
                            // That Id then selects rows of the email data table whose Id column
                            // matches, and the Data column of the first such row becomes the
                            // email.
                            var contactData = ManagedQuery(data.Data, null, null, null, null);
                            if (contactData != null && contactData.MoveToFirst())
                            {
                                var contactId = contactData.GetString(contactData.GetColumnIndex(ContactsContract.Contacts.InterfaceConsts.Id));

                                var allEMails = ManagedQuery(ContactsContract.CommonDataKinds.Email.ContentUri, null, ContactsContract.CommonDataKinds.Email.InterfaceConsts.Id + "=?", new string[] { contactId }, null);
                                if (allEMails != null && allEMails.MoveToFirst())
                                {
                                    email = allEMails.GetString(allEMails.GetColumnIndex(ContactsContract.CommonDataKinds.Email.InterfaceConsts.Data));
                                }
                            }

                            // ShowInformation is still called when no row was found. In that case
                            // the control receives an empty string.
                            EditText.ShowInformation(REQ_EMAIL, email);
                        }
                        break;

                    case REQ_PHONENUMBER:
                        if (EditText != null && data != null)
                        {
                            string phoneNumber = "";

                            // Same two-step lookup as the email case, but against the phone data
                            // table. The first matching row's Data column is passed on, or an
                            // empty string if nothing matched.
                            var contactData = ManagedQuery(data.Data, null, null, null, null);
                            if (contactData != null && contactData.MoveToFirst())
                            {
                                var contactId = contactData.GetString(contactData.GetColumnIndex(ContactsContract.Contacts.InterfaceConsts.Id));

                                var allPhones = ManagedQuery(ContactsContract.CommonDataKinds.Phone.ContentUri, null, ContactsContract.CommonDataKinds.Phone.InterfaceConsts.Id + "=?", new string[] { contactId }, null);
                                if (allPhones != null && allPhones.MoveToFirst())
                                {
                                    phoneNumber = allPhones.GetString(allPhones.GetColumnIndex(ContactsContract.CommonDataKinds.Phone.InterfaceConsts.Data));
                                }
                            }

                            EditText.ShowInformation(REQ_PHONENUMBER, phoneNumber);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Used to display the screen title
        /// </summary>
        /// <param name="caption">Usually obtained from the Caption resource</param>
        protected void SetTitleWithDetails(string caption)
        {
            Title = caption;
        }

        protected override void OnResume()
        {
            base.OnResume();
            // The subtitle is "Name - Company" when EmployeeName has text. With an empty or null
            // EmployeeName it is just the company name.
            if (ActionBar != null) ActionBar.Subtitle = string.IsNullOrEmpty(EmployeeName) ? CompanyName : EmployeeName + " - " + CompanyName;

            if (IsFirstActivate)
            {
                // Load runs before the tab order and focus are applied, so a customization can
                // still change the views before focus lands on them.
                CustomEventLoad();
            }

            // Links each view to its neighbours in TabOrder. With ids [a, b, c], a gets focus; b
            // has left and up set to a, and right, down and forward set to c. The first entry has
            // no backward links and the last has no forward links. A null TabOrder skips all of
            // this.
            if (TabOrder != null)
            {
                for (int i = 0; i < TabOrder.Count; i++)
                {
                    var view = FindViewById(TabOrder[i]);

                    if (i == 0)
                        view.RequestFocus();

                    if (i > 0)
                    {
                        view.NextFocusLeftId = TabOrder[i - 1];
                        view.NextFocusUpId = TabOrder[i - 1];
                    }
                    
                    if (i < TabOrder.Count - 1)
                    {
                        view.NextFocusRightId = TabOrder[i + 1];
                        view.NextFocusDownId = TabOrder[i + 1];
                        view.NextFocusForwardId = TabOrder[i + 1];
                    }
                }
            }

            // This runs after the tab-order pass, so a valid FocusOnReActivate id overrides the
            // focus given to the first tab-order view. Ids that are not found in the layout are
            // ignored.
            if (FocusOnReActivate != -1 && FindViewById(FocusOnReActivate) != null)
                FindViewById(FocusOnReActivate).RequestFocus();


            OnRegisterActivity();
            // shown is true here, so both the idle and the screen time-out start counting from
            // this resume.
            RestartTimeOut(true);

            if (IsFirstActivate)
            {
                // Activate fires only after registration and the time-out restart. IsFirstActivate
                // is cleared only afterwards, so all later resumes take the ReActivate branch.
                CustomEventActivate();
                IsFirstActivate = false;
            }
            else
            {
                CustomEventReActivate();
            }
        }

        protected override void OnPause()
        {
            base.OnPause();

            // Bumping both counters makes every callback posted by RestartTimeOut stale. As a
            // result, no time-out fires while the screen is paused.
            OnUnregisterActivity();
            idleTimeOuts++;
            screenTimeOuts++;
        }

        /// <summary>
        /// Generation counters for the posted time-out callbacks. A callback acts only if the
        /// counter still holds the value it captured when posted.
        /// </summary>
        private int idleTimeOuts, screenTimeOuts;

        // Restarts the idle time-out (and the screen time-out when the screen is shown); OnTimeOut runs once, when the first passes.
        private void RestartTimeOut(bool shown)
        {
            // Each call captures a fresh counter value, so any earlier idle callback becomes
            // stale. With shown false the screen counter is left alone, and a screen callback
            // posted earlier stays live.
            int idle = ++idleTimeOuts, screen = shown ? ++screenTimeOuts : -1;
            // A value of zero or below disables that timer. Seconds are turned into milliseconds
            // as a long, so 30 gives 30000 ms.
            if (IdleTimeoutInSeconds > 0)
                new Handler().PostDelayed(() => { if (idle == idleTimeOuts) { screenTimeOuts++; OnTimeOut(); } }, IdleTimeoutInSeconds * 1000L);
            if (shown && ScreenTimeoutInSeconds > 0)
                new Handler().PostDelayed(() => { if (screen == screenTimeOuts) { idleTimeOuts++; OnTimeOut(); } }, ScreenTimeoutInSeconds * 1000L);
        }

        public override bool DispatchTouchEvent(MotionEvent e)
        {
            // Every touch restarts only the idle timer. With IdleTimeoutInSeconds 30 and
            // ScreenTimeoutInSeconds 300, touches keep pushing the idle deadline 30 s forward. The
            // 300 s screen deadline still counts from the resume.
            RestartTimeOut(false);
            // Every touch also closes the soft keyboard, before the event reaches the views.
            HideKeyboard();
            return base.DispatchTouchEvent(e);
        }

        protected void HideKeyboard()
        {
            // The keyboard is closed through the window token of LastFocusedEditText. When no edit
            // text has been recorded, nothing happens.
            if (LastFocusedEditText != null)
            {
                InputMethodManager imm = (InputMethodManager)ApplicationContext.GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(LastFocusedEditText.WindowToken, 0);
            }
        }

        /// <summary>
        /// OnResume calls this and OnPause calls OnUnregisterActivity. A derived screen has to
        /// override both, or the lifecycle methods throw.
        /// </summary>
        protected virtual void OnRegisterActivity()
        {
            throw new NotImplementedException();
        }

        protected virtual void OnUnregisterActivity()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Hook that runs when a time-out fires. It is empty here, so time-outs have no effect
        /// unless a derived screen overrides it.
        /// </summary>
        public virtual void OnTimeOut()
        {

        }

        public void Close()
        {
            Finish();
        }

        #endregion

        #region BXActivity Interface

        private int idleTimeoutInSeconds;
        /// <summary>
        /// RestartTimeOut reads this value each time it runs. A change therefore takes effect at
        /// the next touch or resume, not for callbacks already posted.
        /// </summary>
        public int IdleTimeoutInSeconds
        {
            get
            {
                return idleTimeoutInSeconds;
            }
            set
            {
                idleTimeoutInSeconds = value;
            }
        }

        private int screenTimeoutInSeconds;
        public int ScreenTimeoutInSeconds
        {
            get
            {
                return screenTimeoutInSeconds;
            }
            set
            {
                screenTimeoutInSeconds = value;
            }
        }

        private bool isDetailsEnabled;
        /// <summary>
        /// SetupCustomization resets this to false. It sets it to true when a field on the external
        /// form has a DataRepeater.
        /// </summary>
        public bool IsDetailsEnabled
        {
            get
            {
                return isDetailsEnabled;
            }
            set
            {
                isDetailsEnabled = value;
            }
        }

        private AppLogicBaseInterfaces.ScreenMode myScreenMode;
        public AppLogicBaseInterfaces.ScreenMode ScreenMode
        {
            get
            {
                return myScreenMode;
            }
            set
            {
                myScreenMode = value;
            }
        }

        private AppLogicBaseInterfaces.ScreenState myScreenState;
        public AppLogicBaseInterfaces.ScreenState ScreenState
        {
            get
            {
                return myScreenState;
            }
            set
            {
                myScreenState = value;
            }
        }

        private BXEditText myLastFocusedEditText;
        /// <summary>
        /// Gets and Sets the LastFocusedEditText control of this screen, if any
        /// </summary>
        public BXEditText LastFocusedEditText
        {
            get
            {
                return myLastFocusedEditText;
            }
            set
            {
                myLastFocusedEditText = value;
            }
        }


        /// <summary>
        /// Returns an IEnumerable collection of BXMenuItems to be used whn creating Option Menu
        /// </summary>
        public virtual IEnumerable<BXMenuItem> OptionMenuItems
        {
            get
            {
                return new List<BXMenuItem>();
            }
        }

        /// <summary>
        /// Unique Id of the screen
        /// </summary>
        public virtual string Id
        {
            get
            {
                return this.GetType().Name;

            }
        }

        /// <summary>
        /// Targets for results: Photo gets the photo result, EditText gets picked emails and phone
        /// numbers, and EditTextForLocation gets location updates. A null target makes that result
        /// be skipped.
        /// </summary>
        public BXPhoto Photo { get; set; }
        public BXEditText EditText { get; set; }
        public BXEditText EditTextForLocation { get; set; }

        #endregion

        #region Focus

        /// <summary>
        /// Null means no focus chaining. A derived screen returns view ids in the order focus
        /// should move.
        /// </summary>
        public virtual IList<int> TabOrder
        {
            get
            {
                return null;
            }
        }
        public virtual int FocusOnActivate
        {
            get
            {
                return -1;
            }
        }
        /// <summary>
        /// Set from FocusOnActivate in OnCreate. Since it is settable, a screen can choose another
        /// view to focus on later resumes.
        /// </summary>
        public virtual int FocusOnReActivate { get; set; }

        public virtual void OnDonePressedOnKeyboard()
        {
            //Perform an action when the done button in the input method is pressed
        }

        #endregion

        #region AppLogic Customization

        internal PageCustomizationInfo PageCustomizationInfo { get; set; }

        /// <summary>
        /// Stays null until SetupCustomization runs. While it is null, page events, custom control
        /// events and the Back hooks skip the customization layer.
        /// </summary>
        protected IMScreenCustomizationEvents CustomizationEvents { get; set; }

        /// <summary>
        /// Maps each generated control to the field definition it was made from. The map is
        /// recreated empty on every SetupCustomization call.
        /// </summary>
        public Dictionary<View, CustomScreenField> CustomFields { get; set; }

        public virtual View RootView
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public void CustomEventLoad()
        {
            CustomPageEvent("Load");
        }

        public void CustomEventActivate()
        {
            CustomPageEvent("Activate");
        }

        public void CustomEventReActivate()
        {
            CustomPageEvent("ReActivate");
        }

        private void CustomPageEvent(string eventName)
        {
            try
            {
                // PageCustomizationInfo is read only when CustomizationEvents is set, and
                // SetupCustomization assigns both together. Any exception from the customization
                // code is shown as a warning instead of breaking the lifecycle method that raised
                // the event.
                if (CustomizationEvents != null)
                    CustomizationEvents.Customization_Event(PageCustomizationInfo.PageID, eventName, this, null);
            }
            catch (Exception ex)
            {
                UIConnectorBase.Me.ShowWarningMessage("Customization error: " + ex.Message);
            }
        }

        #region Options Menu

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            #region Add menu items

            // Item ids start at 1 and grow by one per item, in the order OptionMenuItems yields
            // them. The same number is used as the menu order. Two items get ids 1 and 2,
            // customization assist 3, and external screen 4.
            OptionMenusDictionary = new Dictionary<int, BXMenuItem>();
            int key = 1;
            foreach (var item in OptionMenuItems)
            {
                var menuItem = menu.Add(0, key, key, item.CaptionResourceID).SetIcon(item.IconResourceID);
                // Menu types other than these three leave the show-as-action setting at its
                // default.
                switch (item.MenuType)
                {
                    case MenuType.ShowAlways:
                        menuItem.SetShowAsAction(ShowAsAction.Always);
                        break;
                    case MenuType.Hide:
                        menuItem.SetShowAsAction(ShowAsAction.Never);
                        break;
                    case MenuType.Search:
                        // A search item gets a SearchView built on the action bar's themed
                        // context. Its text changes are routed to OnSearchTextChanged through
                        // SearchView_QueryTextChange.
                        SearchView searchView = new SearchView(ActionBar.ThemedContext);
                        searchView.QueryTextChange += new EventHandler<SearchView.QueryTextChangeEventArgs>(SearchView_QueryTextChange);
                        menuItem.SetActionView(searchView);
                        menuItem.SetShowAsAction(ShowAsAction.Always | ShowAsAction.CollapseActionView);
                        break;
                }

                OptionMenusDictionary.Add(key, item);
                key++;
            }

                // The built-in entries are appended after the screen's own items and take the next
                // free ids. Their BXMenuItem has no caption resource (-1), since the text is given
                // directly to menu.Add.
                if (IsCustomizationAssistEnabled)
                {
                    var item = menu.Add(0, key, key, "Customization Assist");
                    item.SetIcon(Resource.Drawable.icon_picker);

                    var menuItem = new BXMenuItem(Resource.Drawable.icon_picker, -1, MenuType.Hide, OnCustomizationAssistPressed);
                    OptionMenusDictionary.Add(key, menuItem);
                    key++;
                }

                // IsOnExternalScreen is only set by SetupCustomization. The menu shows this entry
                // only if it is built after that call has found an external-form field.
                if (IsOnExternalScreen)
                {
                    var item = menu.Add(0, key, key, "External Screen");
                    item.SetIcon(Resource.Drawable.icon_picker);

                    var menuItem = new BXMenuItem(Resource.Drawable.icon_picker, -1, MenuType.Hide, OnExternalScreenPressed);
                    OptionMenusDictionary.Add(key, menuItem);
                }


            #endregion
            return base.OnCreateOptionsMenu(menu);
        }

        protected void OnExternalScreenPressed(object sender, EventArgs e)
        {
            Intent customizationAssist = new Intent(this, typeof(CustomizationExternalDataScreen));
            // SetCustomizationValues fills the static PostActivity data before StartActivity, so
            // the launched screen can read it when it starts.
            SetCustomizationValues();
            StartActivity(customizationAssist);
        }

        protected void OnCustomizationAssistPressed(object sender, EventArgs e)
        {
            Intent customizationAssist = new Intent(this, typeof(CustomizationAssistScreen));
            SetCustomizationValues();
            StartActivity(customizationAssist);
        }

        public void SetCustomizationValues()
        {
            //Setup PostActivity

            PostActivity.CallerBXActivity = (BXActivityBase)UIConnectorBase.Me.TopMostActivity;

            //Controls
            var controlValues = Customization_GetFieldValues();
            //Get the ALObject
            var ALObjects = CustomizationEvents.Customization_GetALObjectValues(PostActivity.CallerBXActivity.Id);
            // The AL object values are merged into the field values with Dictionary.Add. A key
            // that is already present among the field values makes Add throw.
            foreach (var value in ALObjects)
            {
                controlValues.Add(value.Key, value.Value);
            }
            PostActivity.Controls = controlValues;

            // The event list is rebuilt first, so PostActivity.Events lists the controls currently
            // in the view tree.
            SetupCustomEvents();
            PostActivity.Events = myCustomEvents;
            PostActivity.CustomizedEvents = PageCustomizationInfo.Events;

            PostActivity.CallerIsList = false;

        }

        protected string UserQueryPrefix
        {
            get
            {
                // With MobileProgramID "MP1" and PageID "P2" the prefix is "MP1_P2". The page's
                // load event is then named "MP1_P2_Load".
                return PageCustomizationInfo.MobileProgramID + "_" + PageCustomizationInfo.PageID;
            }
        }

        public virtual void SetupCustomEvents()
        {
            // The six page-level events are always listed first. Control events follow in
            // view-tree order, and duplicates among them are not removed.
            myCustomEvents = new List<string>();
            myCustomEvents.Add(UserQueryPrefix + '_' + "Load");
            myCustomEvents.Add(UserQueryPrefix + '_' + "ExternalScreenLoad");
            myCustomEvents.Add(UserQueryPrefix + '_' + "Back");
            myCustomEvents.Add(UserQueryPrefix + '_' + "Back_after");
            myCustomEvents.Add(UserQueryPrefix + '_' + "Activate");
            myCustomEvents.Add(UserQueryPrefix + '_' + "ReActivate");

            foreach (var view in GetViewsRecursive(FindViewById(Android.Resource.Id.Content)))
            {
                if (view is ICustomControlEvent)
                {
                    var customControl = (ICustomControlEvent)view;
                    // Hooking CustomEvent here routes every customizable control's events through
                    // this screen's CustomizationEvents. This is why SetupCustomization calls this
                    // method again after adding generated controls.
                    customControl.CustomEventHandler = CustomEvent;

                    foreach (var ev in customControl.ListCustomEvents())
                    {
                        myCustomEvents.Add(UserQueryPrefix + '_' + ev);
                    }

                    if (view is BXListView)
                    {
                        var list = (view as BXListView);
                        list.CustomInternalDataEventHandler = CustomListViewInternalEvent;

                        // With list ContentDescription "Orders", the name is
                        // "MP1_P2_Orders_internal_data_load". It is added only once, even if it is
                        // already present.
                        var internalListEvent = UserQueryPrefix + "_" + list.ContentDescription + "_internal_data_load";
                        if (!myCustomEvents.Contains(internalListEvent))
                            myCustomEvents.Add(internalListEvent);
                    }
                }
            }
        }





        private bool CustomEvent(object sender, string controlAndEventName, IMScreenCustomizationServices targetScreen, Action innerDelegate)
        {
            // The default is true. It is what gets returned when the sender is not a View, or when
            // the customization call throws and the error is shown as a warning.
            bool returnValue = true;
            if (sender is View)
            {
                try
                {
                    if (innerDelegate != null)
                    {
                        returnValue = CustomizationEvents.Customization_Event(PageCustomizationInfo.PageID, controlAndEventName, targetScreen, innerDelegate);
                    }
                    else
                    {
                        returnValue = CustomizationEvents.Customization_Event(PageCustomizationInfo.PageID, controlAndEventName, targetScreen, null);
                    }
                }
                catch (Exception ex)
                {
                    UIConnectorBase.Me.ShowWarningMessage("Customization error: " + ex.Message);
                }
            }
            return returnValue;
        }

        private List<string> CustomListViewInternalEvent(BXListView list, string controlAndEventName)
        {
            try
            {
                // Passes the list's internal data event to the customization. On an exception it
                // shows a warning and returns null.
                return CustomizationEvents.Customization_InternalDataRepeaterEvent(PageCustomizationInfo.PageID, controlAndEventName);
            }
            catch (Exception ex)
            {
                UIConnectorBase.Me.ShowWarningMessage("Customization error: " + ex.Message);
                return null;
            }
        }




        

        protected void SearchView_QueryTextChange(object sender, SearchView.QueryTextChangeEventArgs e)
        {
            OnSearchTextChanged(e.NewText);
            // Marking the event handled stops the SearchView from doing its own handling after
            // OnSearchTextChanged runs.
            e.Handled = true;
        }

        protected virtual void OnSearchTextChanged(string text)
        {
            //Override this, to filter the list as text changes in search
        }


        #endregion

        /// <summary>
        /// OnCreate reads this to show the action bar's up arrow. A screen that returns true has to
        /// override OnUpActionPressed, which OnOptionsItemSelected calls on Home.
        /// </summary>
        protected virtual bool AllowUpAction
        {
            get
            {
                return false;
            }
        }

        public Dictionary<string, object> ExternalScreenFields
        {
            get
            {
                // When nothing has been assigned, each read returns a new empty dictionary.
                // Entries added to that returned instance are not kept, so a dictionary has to be
                // assigned through the setter to persist.
                return myExternalScreenFields ?? new Dictionary<string, object>();
            }
            set
            {
                myExternalScreenFields = value;
            }
        }

        protected virtual void OnUpActionPressed()
        {
            throw new NotImplementedException("If you allow up action, you must override this method to do something with AppLogic");
        }

        public override void OnBackPressed()
        {
            if (CustomizationEvents != null)
            {
                // OnBackPressedInner is passed to the Back event as its delegate. If the
                // customization returns true, the back step runs here; if it returns false, this
                // method does not run it.
                if (CustomizationEvents.Customization_Event(PageCustomizationInfo.PageID, "Back", this, OnBackPressedInner))
                    OnBackPressedInner();
            }
            else
            {
                OnBackPressedInner();
            }
        }

        private void OnBackPressedInner()
        {
            // The platform back handling runs first, and the Back_after event only afterwards.
            // This call is not wrapped in a try, so an exception from it propagates.
            base.OnBackPressed();
            if (CustomizationEvents != null)
            {
                CustomizationEvents.Customization_Event(PageCustomizationInfo.PageID, "Back_after", this, null);
            }
                
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // Home is the action-bar up arrow. It is handled before the dictionary lookup because
            // its id is not one of the assigned menu keys.
            if (item.ItemId == Android.Resource.Id.Home)
            {
                OnUpActionPressed();
                return true;
            }
            else
            {
                // A menu item whose BXMenuItem has no handler falls through to the base
                // implementation.
                if (OptionMenusDictionary.ContainsKey(item.ItemId) && OptionMenusDictionary[item.ItemId].OnMenuSelected != null)
                {
                    OptionMenusDictionary[item.ItemId].OnMenuSelected(this, new EventArgs());
                    return true;
                }
                else
                {
                    return base.OnOptionsItemSelected(item);
                }
            }
        }



        #endregion

        #region Dynamic Fields


        private bool IsOnExternalScreen { get; set; }

        /// <summary>
        /// The default is true, so every screen gets the Customization Assist menu entry unless it
        /// overrides this.
        /// </summary>
        public virtual bool IsCustomizationAssistEnabled
        {
            get
            {
                return true;
            }
        }

        public virtual ViewGroup CustomizationView {
            get
            {
                // Generated custom fields are added to the LinearLayout with id
                // CustomizationLayout, found in this activity's layout.
                return FindViewById<LinearLayout>(Resource.Id.CustomizationLayout);
            }
        }

        public virtual void SetupCustomization(PageCustomizationInfo customInfo, IMScreenCustomizationEvents screenEvents)
        {
            // Both references and the CustomFields map are replaced. The external-screen and
            // details flags are reset before the field loop sets them again from this customInfo.
            PageCustomizationInfo = customInfo;
            CustomizationEvents = screenEvents;
            CustomFields = new Dictionary<View, CustomScreenField>();
            IsOnExternalScreen = false;
            IsDetailsEnabled = false;




            foreach (var view in GetViewsRecursive(FindViewById(Android.Resource.Id.Content)))
            {
                
                if (view is BXListView)
                {
                    // List views are matched to their custom sorting methods by
                    // ContentDescription. Lists with no entry keep their current sorting.
                    if (customInfo.CustomSortingMethods.ContainsKey(view.ContentDescription))
                        (view as BXListView).Customization_SetupSortingMethods(customInfo.CustomSortingMethods[view.ContentDescription]);
                }

            }



            foreach (var customField in customInfo.CustomFields)
            {

                //Dont add if control with that field name already exists
                bool fieldAlreadyExists = false;
                // The whole content tree is walked again for each field. A field whose name
                // already belongs to an ICustomControlField is skipped, including fields generated
                // earlier in this loop if they sit under the content view.
                foreach (var view in GetViewsRecursive(FindViewById(Android.Resource.Id.Content)))
                {
                    if (view is ICustomControlField)
                    {
                        if ((view as ICustomControlField).CustomFieldName == customField.FieldName)
                        {
                            fieldAlreadyExists = true;
                        }
                    }
                }

                if (!fieldAlreadyExists)
                {


                    // Fields on the external form are not drawn here; they only raise the flags.
                    // One with a DataRepeater also enables details. Every other field gets a
                    // generated control through AddCustomField.
                    if (customField.IsOnExternalForm && customField.DataRepeater != null)
                    {
                        IsDetailsEnabled = true;
                        IsOnExternalScreen = true;
                    }

                    else if (customField.IsOnExternalForm && customField.DataRepeater == null)
                    {
                        IsOnExternalScreen = true;
                    }

                    else
                    {
                        AddCustomField(CustomizationView, customField);
                    }
                }
            }
            
            // Event hookup runs last, so controls added by the loop above are wired to CustomEvent
            // and listed in myCustomEvents.
            SetupCustomEvents();
        }






        //Customization get and set value of fields on screen
        public object Customization_GetFieldValue(string screenFieldname)
        {
            // Returns the value of the first matching control in tree order. It returns null both
            // when no control matches and when the matching control's value is null.
            foreach (var view in GetViewsRecursive(FindViewById(Android.Resource.Id.Content)))
            {
                if (view is ICustomControlField)
                {
                    var customView = (view as ICustomControlField);
                    if (customView.CustomFieldName == screenFieldname)
                    {
                        return customView.CustomValue;
                    }
                }
            }
            return null;
        }

        public void Customization_SetFieldValue(string screenFieldname, object value)
        {
            // Unlike the getter, the walk does not stop at the first match. Every control with
            // that field name receives the value.
            foreach (var view in GetViewsRecursive(FindViewById(Android.Resource.Id.Content)))
            {
                if (view is ICustomControlField)
                {
                    var customView = (view as ICustomControlField);
                    if (customView.CustomFieldName == screenFieldname)
                    {
                        customView.CustomValue = value;
                    }
                }
            }
        }

        public void Customization_Click(string screenItemID)
        {
            foreach (var view in GetViewsRecursive(FindViewById(Android.Resource.Id.Content)))
            {
                // Controls are matched by ContentDescription, not by CustomFieldName. Every
                // matching control that handles custom events gets a click.
                if (view.ContentDescription == screenItemID)
                {
                    if (view is ICustomControlEvent)
                    {
                        var customView = (ICustomControlEvent)view;
                        customView.CustomClick();
                    }
                }
            }
        }

        public Dictionary<string, object> Customization_GetFieldValues()
        {
            var fieldValues = new Dictionary<string, object>();
            foreach (var view in GetViewsRecursive(FindViewById(Android.Resource.Id.Content)))
            {
                if (view is ICustomControlField)
                {
                    var customView = (view as ICustomControlField);
                    var value = customView.CustomValue;

                    // A control whose value is a dictionary contributes each entry under its own
                    // key, and its CustomFieldName is ignored. Those keys are added without a
                    // presence check, so a repeated key throws.
                    if (value is IDictionary)
                    {
                        foreach (var key in ((IDictionary)value).Keys)
                        {
                            fieldValues.Add((string)key, ((IDictionary)value)[key]);
                        }
                    }
                    else
                    {
                        var keyValuePair = new KeyValuePair<string, object>(customView.CustomFieldName, customView.CustomValue);
                        // Scalar values are keyed by field name, and the first control in tree
                        // order wins. Two controls named "Qty" give just the first one's value.
                        if (!fieldValues.ContainsKey(keyValuePair.Key))
                        {
                            fieldValues.Add(keyValuePair.Key, keyValuePair.Value);
                        }
                    }
                }
            }

            return fieldValues;
        }

        public List<View> GetViewsRecursive(View view)
        {
            // Returns a depth-first, pre-order list of descendants that leaves out the root when
            // it is a ViewGroup. For root R with children A (containing C) and B, the result is
            // [A, C, B]. A non-group root gives a list holding only that view.
            if (view is ViewGroup)
            {
                var viewsList = new List<View>();
                var viewGroup = (ViewGroup)view;

                for (int i = 0; i < viewGroup.ChildCount; i++)
                {
                    var childView = viewGroup.GetChildAt(i);

                    viewsList.Add(childView);
                    if (childView is ViewGroup)
                        viewsList.AddRange(GetViewsRecursive(childView));
                }
                return viewsList;
            }
            else
            {
                return new List<View>
                {
                    view
                };
            }
        }

        #region add custom fields

        private Types ParseType(string type)
        {
            Types myType = Types.String;

            // Enum.TryParse accepts a member name or a numeric string, case-sensitively. Its out
            // value is returned whether or not parsing succeeded.
            if (Enum.TryParse<Types>(type, out myType))
            {
            }

            return myType;
        }

        private DisplayTypes ParseDisplayType(string displayType)
        {
            DisplayTypes myDisplayType = DisplayTypes.None;

            if (Enum.TryParse<DisplayTypes>(displayType, out myDisplayType))
            {
            }

            return myDisplayType;
        }

        protected void AddCustomField(ViewGroup parentView, CustomScreenField customField)
        {
            Types type = ParseType(customField.FieldType);
            DisplayTypes displayType = ParseDisplayType(customField.FieldDisplayType);

            // String fields become a read-only static text or an editable text. Date and Time
            // become item selectors, numeric kinds become edit texts, and Boolean becomes a
            // switch. Image fields become a signature or photo, by display type. Any other
            // combination adds no control.
            switch (type)
            {
                case Types.String:
                    if (customField.ReadOnly)
                    {
                        AddCustomStaticEditText(parentView, customField, displayType);
                    }
                    else
                    {
                        AddCustomEditText(parentView, customField, type, displayType);
                    }
                    break;

                case Types.Date:
                case Types.Time:
                    AddCustomItemSelector(parentView, customField, type);
                    break;

                case Types.Value:
                case Types.Measurement:
                case Types.Quantity:
                case Types.Percent:
                case Types.Price:
                case Types.Integer:
                    AddCustomEditText(parentView, customField, type, displayType);
                    break;

                case Types.Boolean:
                    AddCustomSwitch(parentView, customField);
                    break;

                case Types.Image:
                    if (displayType == DisplayTypes.Signature)
                        AddCustomSignature(parentView, customField);
                    if (displayType == DisplayTypes.Photo)
                        AddCustomPhoto(parentView, customField);


                    break;
            }
        }

        private TextView SetupCustomLabel(ViewGroup parentView,int labelWidth,string labelText, int textSize)
        {
            // The label is sized in dip with a fixed width and a single line, so long labels are
            // cut off instead of wrapping into the value column.
            TextView label = new TextView(parentView.Context);
            label.SetBackgroundResource(Resource.Drawable.label_background);
            label.SetWidth(labelWidth);
            label.SetTextSize(Android.Util.ComplexUnitType.Dip, textSize);
            label.SetSingleLine(true);
            label.SetPadding(6, 6, 6, 14);
            label.Text = labelText;

            return label;
        }

        private LinearLayout SetupCustomLayout(ViewGroup parentView)
        {
            LinearLayout layout = new LinearLayout(parentView.Context);
            // Each field gets its own horizontal row that fills the parent's width. The label and
            // the control sit side by side in it.
            layout.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.WrapContent);
            layout.Orientation = Android.Widget.Orientation.Horizontal;
            layout.SetPadding(6, 6, 6, 6);

            return layout;
        }

        private void AddCustomEditText(ViewGroup parentView, CustomScreenField customField, Types valueType, DisplayTypes displayType)
        {
            LinearLayout layout = SetupCustomLayout(parentView);

            // The label takes four tenths of the screen width, using integer division first. A
            // 1080-pixel width gives 108 * 4 = 432 for the label and 648 for the edit text.
            int labelWidth = Resources.DisplayMetrics.WidthPixels / 10 * 4;
            layout.AddView(SetupCustomLabel(layout, labelWidth, customField.Label, 18));

            BXEditText edit = new BXEditText(layout.Context);
            edit.SetWidth(Resources.DisplayMetrics.WidthPixels - labelWidth);
            // Setting ContentDescription to the field name lets Customization_Click and list
            // sorting lookups find this control.
            edit.ContentDescription = customField.FieldName;

            // Choose-from-list is turned off only for None and LinkToWeb. Every other display type
            // enables it.
            if (displayType == DisplayTypes.None || displayType == DisplayTypes.LinkToWeb)
            {
                edit.IsCFLEnabled = false;
            }
            else
            {
                edit.IsCFLEnabled = true;
            }

            edit.DisplayType = displayType;
            edit.ValueType = valueType;
            layout.AddView(edit);
            // Each add method sets the parent's padding again, so whichever field is added last
            // decides it. Edit texts set 12 pixels top and bottom; selectors and switches set 0.
            parentView.SetPadding(0, 12, 0, 12);

            parentView.AddView(layout);
            edit.IsCustomControl = true;
            // Registering the control in CustomFields ties it back to its definition. Adding the
            // same view twice would throw.
            CustomFields.Add(edit, customField);
        }

        private void AddCustomItemSelector(ViewGroup parentView, CustomScreenField customField, Types valueType)
        {
            LinearLayout layout = SetupCustomLayout(parentView);

            int labelWidth = Resources.DisplayMetrics.WidthPixels / 10 * 4;
            layout.AddView(SetupCustomLabel(layout, labelWidth, customField.Label, 18));

            BXItemSelector itemSelector = new BXItemSelector(layout.Context);
            itemSelector.ContentDescription = customField.FieldName;
            // Read-only Date and Time fields are not given a separate control type. Their selector
            // just has text selection turned off.
            itemSelector.SetTextIsSelectable(!customField.ReadOnly);
            itemSelector.ValueType = valueType;
            itemSelector.SetWidth(Resources.DisplayMetrics.WidthPixels - labelWidth);
            layout.AddView(itemSelector);
            parentView.SetPadding(0, 0, 0, 0);

            parentView.AddView(layout);
            itemSelector.IsCustomControl = true;
            CustomFields.Add(itemSelector, customField);
        }

        private void AddCustomStaticEditText(ViewGroup parentView, CustomScreenField customField, DisplayTypes displayType)
        {
            LinearLayout layout = SetupCustomLayout(parentView);

            int labelWidth = Resources.DisplayMetrics.WidthPixels / 10 * 4;
            layout.AddView(SetupCustomLabel(layout, labelWidth, customField.Label, 18));

            BXStaticEditText edit = new BXStaticEditText(parentView.Context);
            edit.SetWidth(Resources.DisplayMetrics.WidthPixels - labelWidth);
            edit.ContentDescription = customField.FieldName;
            // The static text starts with the field's DefaultValue. Only the None display type
            // disables choose-from-list here, unlike the editable case, which also disables it for
            // LinkToWeb.
            edit.Text = customField.DefaultValue;
            edit.DisplayType = displayType;

            if (displayType == DisplayTypes.None)
            {
                edit.IsCFLEnabled = false;
            }
            else
            {
                edit.IsCFLEnabled = true;
            }
            layout.AddView(edit);
            parentView.SetPadding(0, 12, 0, 12);

            parentView.AddView(layout);
            edit.IsCustomControl = true;
            CustomFields.Add(edit, customField);
        }

        private void AddCustomSwitch(ViewGroup parentView, CustomScreenField customField)
        {
            LinearLayout layout = SetupCustomLayout(parentView);

            int labelWidth = Resources.DisplayMetrics.WidthPixels / 10 * 4;
            layout.AddView(SetupCustomLabel(layout, labelWidth, customField.Label, 18));

            BXSwitch aSwitch = new BXSwitch(layout.Context);
            aSwitch.ContentDescription = customField.FieldName;
            layout.AddView(aSwitch);
            parentView.SetPadding(0, 0, 0, 0);

            parentView.AddView(layout);
            CustomFields.Add(aSwitch, customField);
        }

        private void AddCustomSignature(ViewGroup parentView, CustomScreenField customField)
        {
            
            LinearLayout layout = SetupCustomLayout(parentView);

            BXSignature signature = new BXSignature(layout.Context);

            signature.ContentDescription = customField.FieldName;
            // A signature has no label row. It fills the width and takes a fifth of the screen
            // height, so 1920 pixels gives 384. Its label is shown as the signature prompt when
            // not empty.
            signature.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.FillParent, Resources.DisplayMetrics.HeightPixels / 5);

            // Read-only signatures get the list background and are made non-editable. Editable
            // ones get the item-selector background.
            if (customField.ReadOnly)
            {
                signature.SetBackgroundResource(Resource.Drawable.listview_background);
                signature.IsEditable = false;
            }
            else
            {
                signature.SetBackgroundResource(Resource.Drawable.itemselector_background);
            }

            if (customField.Label != null && customField.Label != "")
                signature.SignaturePrompt.Text = customField.Label; 


            layout.AddView(signature);
            parentView.SetPadding(0, 12, 0, 12);

            parentView.AddView(layout);
            CustomFields.Add(signature, customField);
        }

        private void AddCustomPhoto(ViewGroup parentView, CustomScreenField customField)
        {
            LinearLayout layout = SetupCustomLayout(parentView);

            int labelWidth = Resources.DisplayMetrics.WidthPixels / 10 * 4;
            layout.AddView(SetupCustomLabel(layout, labelWidth, customField.Label, 18));

            BXPhoto photo = new BXPhoto(layout.Context);
            photo.ContentDescription = customField.FieldName;
            layout.AddView(photo);
            parentView.SetPadding(0, 12, 0, 12);

            parentView.AddView(layout);

            CustomFields.Add(photo, customField);
        }

        #endregion

        #endregion

        public bool IsInternetConnectionAvailable()
        {
            ConnectivityManager connectivityManager = (ConnectivityManager)GetSystemService(Context.ConnectivityService);

            // Reports true only when an active network exists and the system says it is connected.
            // No request is sent to check real reachability.
            if (connectivityManager.ActiveNetworkInfo != null && connectivityManager.ActiveNetworkInfo.IsConnected)
                return true;

            return false;
        }

        #region LocationListener

        public void OnLocationChanged(Location location)
        {
            // The activity is itself the ILocationListener, and each location update is forwarded
            // to EditTextForLocation tagged with REQ_LOCATION. Updates are dropped while no target
            // is set.
            if (EditTextForLocation != null)
            {
                EditTextForLocation.ShowInformation(REQ_LOCATION, location);
            }
        }

        /// <summary>
        /// Provider and status callbacks are required by ILocationListener but left empty, so these
        /// changes are ignored.
        /// </summary>
        public void OnProviderDisabled(string provider)
        {
            
        }

        public void OnProviderEnabled(string provider)
        {
            
        }

        public void OnStatusChanged(string provider, Availability status, Bundle extras)
        {
            
        }

        #endregion

        public void UpdateProtectedFields()
        {
        }
    }


}
