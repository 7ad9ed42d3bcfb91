/*
 * Shows which controls and events of the calling activity can be customized, in two action-bar
 * tabs, and can send the same list to support as a log file. OnCreate first turns
 * PostActivity.Controls into CustomizationControl rows, grouping keys that share the part before
 * the first dot. It also pairs each name from PostActivity.Events with whether that name appears
 * in PostActivity.CustomizedEvents. Each tab handler rebuilds its layout and hands the prepared
 * list to its adapter: CustomizationControlAdapter for the expandable control list,
 * CustomizationEventAdapter for the flat event list. Both lists are filled before the tabs are
 * added, because the tab handlers only read them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Views;
using Android.Widget;
using Android.OS;
using BXMobileClientFramework.Widgets;
using System.IO;
using BxServiceCommon.Data;

namespace BXMobileClientFramework.Activities
{
    /// <summary>
    /// One row of the control list: either a single parameter, or, when IsParent is true, a group
    /// whose entries sit in ChildrenElements. For non-parent rows ChildrenElements is null.
    /// </summary>
    public class CustomizationControl
    {
        public string ParameterName { get; set; }
        public string ParameterType { get; set; }
        public string ParameterValue { get; set; }
        public bool IsParent { get; set; }
        public List<UserQueryNamedParameter> ChildrenElements { get; set; }
    }

    [Activity(Label = "", Icon = "@drawable/icon", Theme = "@style/theme_default", WindowSoftInputMode = SoftInput.StateHidden | SoftInput.AdjustResize, UiOptions = UiOptions.SplitActionBarWhenNarrow)]
    public class CustomizationAssistScreen : BXActivityBase
    {
        #region Protected Properties

            /// <summary>
            /// Filled by SetControlParameters and read by the first tab, the log writer and the
            /// control adapter; it stays empty when the caller has no controls.
            /// </summary>
            protected List<CustomizationControl> myCustomizationControls = new List<CustomizationControl>();
            /// <summary>
            /// Each event name paired with whether the caller already customizes it; built by
            /// SetEventParameters.
            /// </summary>
            protected List<KeyValuePair<string, bool>> myCustomizationEvents = new List<KeyValuePair<string, bool>>();
            protected ExpandableListView ListCustomizationControls { get; set; }
            protected ListView ListCustomizationEvents { get; set; }
            protected override string Caption
            {
                // Titles the screen with the id of the calling activity taken from PostActivity.
                get { return "Customization for " + PostActivity.CallerBXActivity.Id; }
            }

            protected override string EmployeeName
            {
                get { return ""; }
            }

            protected override string CompanyName
            {
                get { return ""; }
            }

            protected override bool AllowUpAction
            {
                get { return true; }
            }

        #region Translation

            protected override void OnRegisterActivity()
            {
                // Registers this screen as the top-most activity on the shared UIConnectorBase
                // instance; OnUnregisterActivity clears the slot again.
                UIConnectorBase.Me.TopMostActivity = this;
            }

            protected override void OnUnregisterActivity()
            {
                UIConnectorBase.Me.TopMostActivity = null;
            }

        #endregion
        
            /// <summary>
            /// Reports the customization assist as disabled for this screen itself.
            /// </summary>
            public override bool IsCustomizationAssistEnabled { get { return false; } }

        #endregion

        #region Internal events

            protected override void OnCreate(Bundle bundle)
            {
                base.OnCreate(bundle);

                SetContentView(Resource.Layout.Screen_ControlCustomizationAssist);

                // The lists are built before any tab exists, because adding the first tab selects
                // it and its handler reads myCustomizationControls straight away.
                SetControlParameters(PostActivity.Controls);
                SetEventParameters(PostActivity.Events, PostActivity.CustomizedEvents);

                ActionBar.NavigationMode = ActionBarNavigationMode.Tabs;
                ActionBar.Tab tab = this.ActionBar.NewTab();
                tab.SetText(Resources.GetString(Resource.String.CustomizationScreenTabFirst));
                tab.TabSelected += OnTabFirstSelected;
                this.ActionBar.AddTab(tab);
                tab = this.ActionBar.NewTab();
                tab.SetText(Resources.GetString(Resource.String.CustomizationScreenTabSecond));
                tab.TabSelected += OnTabSecondSelected;
                this.ActionBar.AddTab(tab);
            }

            protected override void OnUpActionPressed()
            {
                // Up closes the screen rather than navigating to a parent.
                Close();
            }

            public override IEnumerable<BXMenuItem> OptionMenuItems
            {
                get
                {
                    var list = new List<BXMenuItem>();
                    // The only menu entry, always shown; it writes the log file and then opens the
                    // email screen.
                    list.Add(new BXMenuItem(Resource.Drawable.icon_email_white, Resource.String.SendLogToSupport, MenuType.ShowAlways, new EventHandler(SendLogToSupport_Click)));

                    return list;
                }
            }

            private void SendLogToSupport_Click(object sender, EventArgs e)
            {
                // A bare name, so OpenFileOutput places the file in the app's private files
                // directory, and FileCreationMode.Private replaces any earlier log.
                string fileName = "customizationassist.log";
                try
                {
                    using (StreamWriter sw = new StreamWriter(OpenFileOutput(fileName, FileCreationMode.Private)))
                    {
                        if (myCustomizationControls.Count > 0)
                        {
                            // WriteLine adds its own line end after the embedded \r\n, so every
                            // entry is followed by a blank line.
                            sw.WriteLine("Customizable controls:\r\n");
                            foreach (CustomizationControl cc in myCustomizationControls)
                            {
                                sw.WriteLine(cc.ParameterName + "\t" + cc.ParameterType + "\t" + cc.ParameterValue + "\r\n");
                                // Child entries are written indented with a leading tab, directly
                                // under their group row.
                                if (cc.IsParent && cc.ChildrenElements.Count > 0)
                                {
                                    foreach (UserQueryNamedParameter child in cc.ChildrenElements)
                                    {
                                        sw.WriteLine("\t" + child.Name + "\t" + child.Type + "\t" + child.Value + "\r\n");
                                    }
                                }
                            }
                        }
                        else
                        {
                            sw.WriteLine("\r\nNo customizable control available.\r\n");
                        }
                        
                        if (myCustomizationEvents.Count > 0)
                        {
                            sw.WriteLine("Customizable events:\r\n");
                            foreach (KeyValuePair<string, bool> k in myCustomizationEvents)
                            {
                                // Only the event names are logged; the customized flag shown in
                                // the second tab is left out.
                                sw.WriteLine(k.Key + "\r\n");
                            }
                        }
                        else
                        {
                            sw.WriteLine("No customizable event available.");
                        }
                    }
                }
                catch (Exception ex)
                {
                    // On any write failure the error goes to the shared handler and the email
                    // screen is not opened.
                    UIConnectorBase.Me.HandleException(ex);
                    return;
                }

                // Builds the full path under FilesDir, the directory where OpenFileOutput wrote
                // the file, and passes that path to the email screen.
                fileName = System.IO.Path.Combine(this.ApplicationContext.FilesDir.AbsolutePath, fileName);
                UIConnectorBase.Me.NewEmailScreen("support@mailhost.example", "Customization log for " +  PostActivity.CallerBXActivity.Id, "", fileName);
            }

            public void OnTabFirstSelected(object sender, EventArgs e)
            {
                // Setting the layout again on every selection creates a fresh list, so switching
                // tabs back and forth does not stack a second header row.
                SetContentView(Resource.Layout.Screen_ControlCustomizationAssist);
                ListCustomizationControls = FindViewById<ExpandableListView>(Resource.Id.ExpandableListControls);
                // The header reuses the group row layout, so its column titles line up with the
                // values below.
                View view = LayoutInflater.Inflate(Resource.Layout.Row_CustomizationControl, null);
                view.FindViewById<TextView>(Resource.Id.TextParameterName).Text = "Parameter Name";
                view.FindViewById<TextView>(Resource.Id.TextParameterType).Text = "Type";
                view.FindViewById<TextView>(Resource.Id.TextParameterValue).Text = "Value";
                ListCustomizationControls.AddHeaderView(view);
                // With no controls, no adapter is attached.
                if (myCustomizationControls.Count > 0)
                {
                    ListCustomizationControls.SetAdapter(new CustomizationControlAdapter(this, myCustomizationControls));
                }
            }

            public void OnTabSecondSelected(object sender, EventArgs e)
            {
                SetContentView(Resource.Layout.Screen_EventCustomizationAssist);
                ListCustomizationEvents = FindViewById<ListView>(Resource.Id.ListEvents);
                View view = LayoutInflater.Inflate(Resource.Layout.Row_CustomizationEvent, null);
                view.FindViewById<TextView>(Resource.Id.TextEventName).Text = "Event Name";
                // The header's checkbox is disabled, so the title row cannot be ticked.
                view.FindViewById<CheckBox>(Resource.Id.CheckBoxCustomized).Enabled = false;
                ListCustomizationEvents.AddHeaderView(view);
                if (myCustomizationEvents.Count > 0)
                {
                    ListCustomizationEvents.Adapter = new CustomizationEventAdapter(this, myCustomizationEvents);
                }
            }

            /// <summary>
            /// Groups controls by the part of each key before the first dot. For example, keys
            /// Grid.Width, Grid.Height and Title give group Grid with two entries and group Title
            /// with one. A group with one entry becomes a plain row under its full key, so a lone
            /// Grid.Width stays a row named Grid.Width. Larger groups become an Object parent row
            /// whose children keep their full keys. Both levels are ordered by SortedList's default
            /// string comparison.
            /// </summary>
            public void SetControlParameters(Dictionary<string, object> values)
            {
                // An empty dictionary returns early and leaves the current list untouched.
                if (values.Count <= 0)
                {
                    return;
                }

                SortedList<string, SortedList<string, UserQueryNamedParameter>> parent = new SortedList<string, SortedList<string, UserQueryNamedParameter>>();

                foreach (KeyValuePair<string, object> value in values)
                {
                    int dotIndex = value.Key.IndexOf('.');
                    string key = dotIndex == -1 ? value.Key : value.Key.Substring(0, dotIndex);
                    if (!parent.ContainsKey(key))
                    {
                        parent.Add(key, new SortedList<string, UserQueryNamedParameter>());
                    }
                    // Serialize receives the group prefix, not the full key; the full key is what
                    // names the entry in the sorted list.
                    UserQueryNamedParameter u = UserQueryNamedParameterUtil.Serialize(key, value.Value);
                    // Dictionary keys are unique, so this Add cannot meet a duplicate within a
                    // group.
                    parent[key].Add(value.Key, u);
                }

                // Replaces the list as a whole, so a second call does not append to the first
                // result.
                myCustomizationControls = new List<CustomizationControl>();
                CustomizationControl newCC = null;
                foreach (KeyValuePair<string, SortedList<string, UserQueryNamedParameter>> k in parent)
                {
                    if (k.Value.Count == 1)
                    {
                        newCC = new CustomizationControl()
                        {
                            ParameterName = k.Value.Keys[0],
                            ParameterType = k.Value.Values[0].Type,
                            ParameterValue = k.Value.Values[0].Value,
                            IsParent = false,
                            ChildrenElements = null
                        };
                        myCustomizationControls.Add(newCC);
                    }
                    else
                    {
                        newCC = new CustomizationControl()
                        {
                            ParameterName = k.Key,
                            ParameterType = "Object",
                            ParameterValue = "",
                            IsParent = true,
                        };
                        newCC.ChildrenElements = new List<UserQueryNamedParameter>();
                        foreach (KeyValuePair<string, UserQueryNamedParameter> u in k.Value)
                        {
                            // Copies each entry into a new parameter named by its full key, for
                            // example Grid.Width, whatever name Serialize gave the original.
                            UserQueryNamedParameter child = new UserQueryNamedParameter() { Name = u.Key, Type = u.Value.Type, Value = u.Value.Value };
                            newCC.ChildrenElements.Add(child);
                        }
                        myCustomizationControls.Add(newCC);
                    }
                }
            }

            /// <summary>
            /// Pairs each customizable event with whether it also appears in customizedEvents,
            /// matching names without regard to case. For example, OnSave against a customized
            /// onsave gives true. Row order follows customizationEvents, and duplicates in it stay
            /// as separate rows. An empty customizationEvents returns early without touching the
            /// current list.
            /// </summary>
            public void SetEventParameters(List<string> customizationEvents, List<string> customizedEvents)
            {
                if (customizationEvents.Count <= 0)
                {
                    return;
                }

                myCustomizationEvents = new List<KeyValuePair<string, bool>>();
                bool customized;
                for (int i = 0; i < customizationEvents.Count; i++)
                {
                    string eventName = customizationEvents[i];
                    customized = false;
                    if (customizedEvents.Where(x => string.Compare(x, eventName, ignoreCase: true) == 0).FirstOrDefault() != null)
                    {
                        customized = true;
                    }
                    myCustomizationEvents.Add(new KeyValuePair<string, bool>(eventName, customized));
                }
            }

        #endregion
    }

    #region Control Customization Adapter

        /// <summary>
        /// Feeds the expandable control list: one group per CustomizationControl, with children
        /// only for parent rows.
        /// </summary>
        public class CustomizationControlAdapter : BaseExpandableListAdapter
        {
            private Android.App.Activity Context { get; set; }
            private List<CustomizationControl> ListCustomizationControls { get; set; }

            public CustomizationControlAdapter(Activity context, List<CustomizationControl> items)
            {
                this.Context = context;
                this.ListCustomizationControls = items;
            }

            public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
            {
                // No item objects are exposed; the views read the list directly by index.
                return null;
            }

            public override long GetChildId(int groupPosition, int childPosition)
            {
                // Ids are the positions themselves, which HasStableIds reports as stable.
                return childPosition;
            }

            public override Android.Views.View GetChildView(int groupPosition, int childPosition, bool isLastChild, Android.Views.View convertView, Android.Views.ViewGroup parent)
            {
                // Reuses a recycled row when one is passed in, and inflates the sub-row layout
                // only otherwise.
                View view = convertView;
                UserQueryNamedParameter child = ListCustomizationControls[groupPosition].ChildrenElements[childPosition];

                if (view == null)
                {
                    view = Context.LayoutInflater.Inflate(Resource.Layout.SubRow_CustomizationControl, null);
                }

                view.FindViewById<TextView>(Resource.Id.TextParameterName).Text = child.Name;
                view.FindViewById<TextView>(Resource.Id.TextParameterType).Text = child.Type;
                view.FindViewById<TextView>(Resource.Id.TextParameterValue).Text = child.Value;
                
                return view;
            }

            public override int GetChildrenCount(int groupPosition)
            {
                // Non-parent rows report zero children, so the list does not request child views
                // that would read their null ChildrenElements.
                if (ListCustomizationControls[groupPosition].IsParent)
                {
                    return ListCustomizationControls[groupPosition].ChildrenElements.Count;
                }
                else
                {
                    return 0;
                }
            }

            public override Java.Lang.Object GetGroup(int groupPosition)
            {
                return null;
            }

            public override long GetGroupId(int groupPosition)
            {
                return groupPosition;
            }

            public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
            {
                View view = convertView;
                CustomizationControl cl = ListCustomizationControls[groupPosition];

                if (view == null)
                {
                    view = Context.LayoutInflater.Inflate(Resource.Layout.Row_CustomizationControl, null);
                }

                view.FindViewById<TextView>(Resource.Id.TextParameterName).Text = cl.ParameterName;
                view.FindViewById<TextView>(Resource.Id.TextParameterType).Text = cl.ParameterType;
                view.FindViewById<TextView>(Resource.Id.TextParameterValue).Text = cl.ParameterValue;
                
                return view;
            }

            public override int GroupCount
            {
                get
                {
                    return ListCustomizationControls.Count;
                }
            }

            public override bool HasStableIds
            {
                get
                {
                    return true;
                }
            }

            public override bool IsChildSelectable(int groupPosition, int childPosition)
            {
                // Rows are for display only; children cannot be selected.
                return false;
            }
        }

    #endregion

    #region Event Customization Adapter

        /// <summary>
        /// Feeds the flat event list: each row shows an event name and a checkbox ticked when the
        /// caller already customizes that event.
        /// </summary>
        public class CustomizationEventAdapter : BaseAdapter<KeyValuePair<string, bool>>
        {
            private Android.App.Activity Context { get; set; }
            private List<KeyValuePair<string, bool>> ListCustomizationEvent { get; set; }

            public CustomizationEventAdapter(Activity context, List<KeyValuePair<string, bool>> items)
            {
                this.Context = context;
                this.ListCustomizationEvent = items;
            }
            
            public override KeyValuePair<string, bool> this[int position]
            {
                get { return ListCustomizationEvent[position]; }
            }

            public override int Count
            {
                get { return ListCustomizationEvent.Count; }
            }

            public override long GetItemId(int position)
            {
                return position;
            }

            /// <summary>
            /// The checkbox state is set on every call, so a recycled row does not keep the
            /// previous event's tick.
            /// </summary>
            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                View view = convertView;
                string eventName = ListCustomizationEvent[position].Key;
                bool customized = ListCustomizationEvent[position].Value;
                if (view == null)
                {
                    view = Context.LayoutInflater.Inflate(Resource.Layout.Row_CustomizationEvent, null);
                }
                view.FindViewById<TextView>(Resource.Id.TextEventName).Text = eventName;
                view.FindViewById<CheckBox>(Resource.Id.CheckBoxCustomized).Checked = customized;
                return view;
            }
        }

    #endregion
}
