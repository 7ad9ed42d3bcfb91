/*
 * Lets the user fill in the calling screen's custom fields that are marked for an external form,
 * with one action-bar tab per folder. GetCustomFields keeps fields bound to a data repeater when
 * the caller is a list, and keeps the other fields when it is not. GetTabPages then collects their
 * folder names in first-seen order, putting fields without a folder under General. Every tab
 * switch and pause copies the typed values into the caller's ExternalScreenFields, and a newly
 * shown tab is refilled from that dictionary, so values survive switching tabs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.OS;
using BxServiceCommon.Data;

namespace BXMobileClientFramework.Activities
{
    [Activity(Label = "", Icon = "@drawable/icon", Theme = "@style/theme_default", WindowSoftInputMode = Android.Views.SoftInput.StateVisible | Android.Views.SoftInput.AdjustPan, UiOptions = UiOptions.SplitActionBarWhenNarrow)]
    public class CustomizationExternalDataScreen : BXActivityBase
    {
        private List<String> myTabPages;
        private List<CustomScreenField> myCustomFields;

        protected override string Caption
        {
            get { return "External Screen"; }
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

        protected override void OnRegisterActivity()
        {
            UIConnectorBase.Me.TopMostActivity = this;
        }

        protected override void OnUnregisterActivity()
        {
            UIConnectorBase.Me.TopMostActivity = null;
        }

        public override bool IsCustomizationAssistEnabled { get { return false; } }

        protected override void OnUpActionPressed()
        {
            Close();
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.Screen_CustomizationExternalDataScreen);
            // Created before the tabs are added, because adding the first tab selects it and runs
            // OnTabSelected, which adds fields.
            CustomFields = new Dictionary<Android.Views.View, CustomScreenField>();
            ActionBar.NavigationMode = ActionBarNavigationMode.Tabs;
            // Must run before InitializeTabPages, which derives the tab names from myCustomFields.
            GetCustomFields();
            InitializeTabPages();
        }

        private void GetCustomFields()
        {
            myCustomFields = new List<CustomScreenField>();
            foreach (CustomScreenField customScreenField in PostActivity.CallerBXActivity.PageCustomizationInfo.CustomFields)
            {
                if (customScreenField.IsOnExternalForm)
                {
                    if (PostActivity.CallerIsList)
                    {
                        if (customScreenField.DataRepeater != null)
                            myCustomFields.Add(customScreenField);
                    }
                    else
                    {
                        if (customScreenField.DataRepeater == null)
                            myCustomFields.Add(customScreenField);
                    }
                }
            }
        }

        private void GetTabPages()
        {
            myTabPages = new List<String>();
            foreach (CustomScreenField customScreenField in myCustomFields)
            {
                // A null FolderName falls back to General, so such fields share a tab with any
                // folder actually named General.
                String folder = customScreenField.FolderName ?? "General";

                if (!myTabPages.Contains(folder))
                {
                    myTabPages.Add(folder);
                }
            }
        }

        private void InitializeTabPages()
        {
            GetTabPages();

            foreach (String folder in myTabPages)
            {
                ActionBar.Tab tab = this.ActionBar.NewTab();
                tab.SetText(folder);
                tab.TabSelected += OnTabSelected;
                this.ActionBar.AddTab(tab);
            }
        }

        protected override void OnPause()
        {
            // Saves the current tab's values before the screen leaves the foreground.
            HandOnFieldValues();
            base.OnPause();
        }

        // The values typed here go to the calling screen, which sends them with its page's events.
        private void HandOnFieldValues()
        {
            var fields = PostActivity.CallerBXActivity.ExternalScreenFields;
            // Merges into the existing dictionary: keys from this tab overwrite older values, and
            // keys from other tabs stay.
            foreach (var value in Customization_GetFieldValues())
                fields[value.Key] = value.Value;
            PostActivity.CallerBXActivity.ExternalScreenFields = fields;
        }

        void OnTabSelected(object sender, EventArgs e)
        {
            // Saves the outgoing tab's values first, because SetContentView next discards its
            // views.
            HandOnFieldValues();
            SetContentView(Resource.Layout.Screen_CustomizationExternalDataScreen);

            foreach (CustomScreenField customScreenField in myCustomFields)
            {
                // Uses the same General fallback as GetTabPages, so each field lands on the tab
                // its folder produced.
                if ((customScreenField.FolderName ?? "General") == ActionBar.SelectedTab.Text)
                {
                    AddCustomField(CustomizationView, customScreenField);
                }
            }
            // Restores every stored value, including those for fields on other tabs, once the
            // visible fields exist.
            foreach (var value in PostActivity.CallerBXActivity.ExternalScreenFields)
                Customization_SetFieldValue(value.Key, value.Value);
        }
    }
}
