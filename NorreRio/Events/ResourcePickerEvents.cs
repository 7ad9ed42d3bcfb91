/*
 * Runs the resource picker. It loads production order resources from the service with the
 * "FilteredResources" user query and narrows them by free text. The chosen resource goes back to
 * the parent registered in OnSetup under CHOOSER_ID. The filter checkboxes are saved on AL
 * (FilterToday, FilterMyOpenJobs, FilterMyTasks). Refresh reloads from the service and then
 * reapplies the text filter, while typing only filters the list already held in
 * AvailableResources. OnSetup has to run before a selection, because selecting calls ParentScreen.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using AppLogicBaseCustomization;

using NorreRio.EventInterfaces;
using AppLogicEnums;
using NorreRio.Screens;
using BradeRex;

using BxServiceCommon.Data;

namespace NorreRio.Events
{
    public class ResourcePickerEvents : EventsBase, IResourcePickerEvents
    {
        public const string CHOOSER_ID = "Resource"; 

        public const string QUERY_FILTERED_RESOURCES = "FilteredResources";

        protected new IResourcePickerScreen Screen
        {
            get { return (IResourcePickerScreen) base.Screen; }
        }

        protected IChooserParent ParentScreen { get; set; }
        protected string FilterString { get; set; }

        protected List<ProductionOrderResource> AvailableResources { get; set; }

        [CustomExposedProperty("SelectedResource")]
        protected ProductionOrderResource SelectedResource { get; set; }

        public ResourcePickerEvents(IResourcePickerScreen screen) : base(screen) { }


        #region Behaviors

        public override void OnLoad()
        {
            try
            {
                base.OnLoad();
                // The checkboxes start from the values last saved on AL, so choices persist across
                // openings.
                Screen.SetFilters(AL.FilterToday, AL.FilterMyOpenJobs, AL.FilterMyTasks);
                // The first load shows the unfiltered list even if OnSetup supplied a filter
                // string.
                RefreshResources(false);
            }
            catch (Exception e)
            {
                UI.HandleException(e);
            }
        }

        public override void OnUnload()
        {
            try
            {
                base.OnUnload();
            }
            catch (Exception e)
            {
                UI.HandleException(e);
            }
        }

        private void RefreshResources(bool filterResult)
        {
            using (MWService s = new MWService())
            {
                UserQueryRequest request = GetRequestForExtraUserQuery(QUERY_FILTERED_RESOURCES);
                AvailableResources = s.Instance.QueryResourcesByManyParameters(BLRequestCtx, request);					
                Screen.SetListDataSource(AvailableResources);
            }
            if (filterResult) FilterResources();
        }

        /// <summary>
        /// An empty filter keeps every resource. Otherwise a resource matches by case-insensitive
        /// substring over its combined property text. With no loaded resources, an empty list is
        /// shown.
        /// </summary>
        private void FilterResources()
        {
            var filteredResources = new List<ProductionOrderResource>();
            if (AvailableResources != null && AvailableResources.Count > 0)
            {
                foreach (var resource in AvailableResources)
                {
                    if (string.IsNullOrEmpty(FilterString) ||
                        (GetProductionOrderResourceString(resource).ToLowerInvariant().Contains(FilterString.ToLowerInvariant())))
                        filteredResources.Add(resource);
                }
            }
            Screen.SetListDataSource(filteredResources);
        }

        private string GetProductionOrderResourceString(ProductionOrderResource resource)
        {
            PropertyInfo[] properties = resource.GetType().GetProperties();
            
            string delim = "@@@";
            var str = "";
            foreach (var p in properties)
            {
                if (p.GetValue(resource, null) != null)
                    str += delim + p.GetValue(resource, null).ToString();
            }
            return str;
        }

        private void SaveFilters(bool today, bool myJobs, bool myTasks)
        {
            AL.FilterToday = today;
            AL.FilterMyOpenJobs = myJobs;
            AL.FilterMyTasks = myTasks;
        }
        #endregion

        #region interface implementation

        public void OnCancelPressed()
        {
            try
            {
                Screen.Close();
            }
            catch (Exception e)
            {
                HandleException(e);
            }
        }

        public void OnSelectPressed()
        {
            try
            {
                // Passes SelectedResource as it stands, which is null if nothing was focused and
                // none was given in OnSetup.
                ParentScreen.OnItemReceivedFromChooser(CHOOSER_ID, SelectedResource); 
                Screen.Close();
            }
            catch (Exception e)
            {
                HandleException(e);
            }
        }

        public void OnSetup(IChooserParent parentScreen, ProductionOrderResource selectedResource, string filterString)
        {
            ParentScreen = parentScreen;
            SelectedResource = selectedResource;
            FilterString = filterString;
        }

        public void OnFindText(string filterString)
        {
            try
            {
                // A null filterString throws here and is routed to HandleException.
                FilterString = filterString.ToLowerInvariant();
                FilterResources();
            }
            catch (Exception e)
            {
                HandleException(e);
            }
        }

        public void OnResourceSelect(ProductionOrderResource resource)
        {
            try
            {
                ParentScreen.OnItemReceivedFromChooser(CHOOSER_ID,resource);
                Screen.Close();
            }
            catch (Exception e)
            {
                HandleException(e);
            }
        }

        public void OnRefreshPressed(bool today, bool myJobs, bool myTasks, string filterString)
        {
            try
            {
                FilterString = filterString;
                SaveFilters(today, myJobs, myTasks);
                RefreshResources(true);
            }
            catch (Exception e)
            {
                HandleException(e);
            }
        }
        #endregion

        public void OnSelectedResourceChanged(ProductionOrderResource resource)
        {
            try
            {
                SelectedResource = resource;
            }
            catch (Exception e)
            {
                UI.HandleException(e);
            }
        }
    }
}
