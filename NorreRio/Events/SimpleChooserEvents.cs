/*
 * Generic list chooser. OnSetup stores the parent, data source, focused item, kind and an ID, and
 * load and activation push those to the screen. A non-null selection is sent to the parent under
 * that ID, and the chooser closes. OnSetup must run before OnLoad, because SetDefaults reads the
 * stored values.
 */
using System;
using System.Collections;
using AppLogicEnums;
using AppLogicBaseCustomization;
using NorreRio.EventInterfaces;
using NorreRio.Screens;
using System.Collections.Generic;

namespace NorreRio.Events
{
    public class SimpleChooserEvents : EventsBase, ISimpleChooserEvents
    {
        protected new ISimpleChooserScreen Screen
        {
            get { return (ISimpleChooserScreen)base.Screen; }
        }

        #region Setup Parameter Properties
        private string ChooserID { get; set; }

        private object FocusedItem { get; set; }

        private IList DataSource { get; set; }

        private SimpleChooserKind ChooserKind { get; set; }

        private IChooserParent ParentScreen { get; set; }

        #endregion

        public SimpleChooserEvents(ISimpleChooserScreen simpleChooserScreen)
            : base(simpleChooserScreen)
        {
        }


        #region Behavior's implementation
        public override void OnLoad()
        {
            try
            {
                // The defaults reach the screen before base.OnLoad runs.
                Screen.SetDefaults(DataSource, FocusedItem, ChooserKind);
                base.OnLoad();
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
        /// <summary>
        /// Reapplies the same defaults on activation, so the list and focus return to their setup
        /// values rather than any later state.
        /// </summary>
        public void OnActivate()
        {
            try
            {
                Screen.SetDefaults(DataSource, FocusedItem, ChooserKind);
            }
            catch (Exception e)
            {
                UI.HandleException(e);
            }
        }
        public override void OnTimeOut()
        {
            try
            {
                base.OnTimeOut();
            }
            catch (Exception e)
            {
                UI.HandleException(e);
            }
        }
         public void OnCancelPressed()
        {
            Screen.Close();            
        }

        public void OnDataSelect(object item)
        {
            try
            {
                // A null pick shows an error and keeps the chooser open.
                if (item == null)
                {
                    ShowErrorMessage("YouShouldPickAnItemFirst");
                    return;
                }

                // The stored ID lets a parent with several choosers tell which one answered.
                ParentScreen.OnItemReceivedFromChooser(ChooserID, item);
                Screen.Close();
            }
            catch (Exception e)
            {
                UI.HandleException(e);
            }
        }

        public void OnSearchTextChanged(string text)
        {
        }

        public void OnSetup(IChooserParent parentScreen, IList dataSource, object focusedItem, SimpleChooserKind kind, string id)
        {
            ParentScreen = parentScreen;
            DataSource = dataSource;
            FocusedItem = focusedItem;
            ChooserKind = kind;
            ChooserID = id;
        }
        #endregion

    }
}
