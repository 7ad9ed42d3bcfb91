/*
 * Serves as the base for screen event handlers, and it binds one handler to one screen. The
 * constructor sets the screen's idle and screen timeouts from configuration. OnLoad registers the
 * page with the customization manager in AppLogic's shared dictionaries, keyed by screen id. Later
 * customization calls look the page up there, and Customization_Event turns each result type into
 * a UI message plus a bool saying whether the caller should go on. All shared state is reached
 * through AppLogic.Me.
 */
using System;
using System.Collections.Generic;
using AppLogicBaseCustomization;
using AppLogicBaseInterfaces;
using NorreRio.Screens;

namespace NorreRio
{
    public class EventsBase : IMScreenCustomizationEvents
    {
        private Dictionary<string, object> myProtectedFields;

        public IBXMWScreenBase Screen
        {
            get;
            private set;
        }

        public EventsBase(IBXMWScreenBase screen)
        {
            try
            {
                Screen = screen;
                // TimeOutEnabled is virtual and called from the constructor, so a derived override
                // runs before the derived constructor body. Reading Configuration here may also
                // refresh it.
                if (TimeOutEnabled)
                {
                    Screen.IdleTimeoutInSeconds = AL.Configuration.GlobalIdleTimeout;
                    Screen.ScreenTimeoutInSeconds = AL.Configuration.GlobalScreenTimeout;
                }
                else
                {
                    // When timeouts are disabled, both values are set to zero.
                    Screen.IdleTimeoutInSeconds = 0;
                    Screen.ScreenTimeoutInSeconds = 0;
                }
            }
            catch (Exception e)
            {
                // Errors during setup go to the UI handler instead of failing construction, so the
                // screen can be left with its timeouts unset.
                this.HandleException(e);
            }
        }

        public virtual void OnLoad()
        {

            if (this.CustomizationEnabled)
            {
                // Registration uses the screen's own Id, so screens that share an id replace each
                // other's entries.
                this.SetupCustomizationForPage(this.Screen.Id, this.Screen);
            }
        }

        public virtual void OnUnload()
        {
            // After unload, members that use Screen, such as GetRequestForExtraUserQuery, can no
            // longer be used.
            Screen = null;
        }
        
        public virtual void OnTimeOut()
        {
            // A screen timeout logs the user out through AppLogic, which shows the timeout message
            // and returns to the login screen.
            AL.TimeOut();
        }
        
        /// <summary>
        /// These shortcuts resolve through the static AppLogic.Me on every access, so they need
        /// StartUp to have run.
        /// </summary>
        protected AppLogic AL { get { return AppLogic.Me; } }
        protected IUIConnector UI { get { return this.AL.UIConnector; } }
        protected BLServicesBaseInterfaces.BLRequestContext BLRequestCtx { get { return this.AL.BLRequestCtx; } }

        protected void HandleException(Exception ex)
        {
            this.UI.HandleException(ex);
        }

        #region Protected Message Functions

        protected void ShowInformationMessage(string messageID, params object[] args)
        {
            // These three helpers translate a message id with its arguments first. The three
            // ...Translated helpers below show their text unchanged.
            UI.ShowInformationMessage(UI.TranslateText(messageID, args));
        }

        protected void ShowErrorMessage(string messageID, params object[] args)
        {
            UI.ShowErrorMessage(UI.TranslateText(messageID, args));
        }

        protected void ShowWarningMessage(string messageID, params object[] args)
        {
            UI.ShowWarningMessage(UI.TranslateText(messageID, args));
        }

        protected void ShowInformationMessageTranslated(string message)
        {
            UI.ShowInformationMessage(message);
        }

        protected void ShowErrorMessageTranslated(string message)
        {
            UI.ShowErrorMessage(message);
        }

        protected void ShowWarningMessageTranslated(string message)
        {
            UI.ShowWarningMessage(message);
        }

        protected virtual bool TimeOutEnabled {
            get {
                // Derived handlers can override this to return false, which sets both timeouts to
                // zero.
                return true;
            }
        }

        #endregion

        #region Debugging Functions

        public void Assert(bool condition, string message)
        {
            // Throws a plain Exception whose message starts with "Assert error: ".
            if (!condition)
                throw new Exception("Assert error: " + message);
        }
        #endregion


        #region CustomizationStuff

        protected virtual bool CustomizationEnabled
        {
            get { return true; }
        }

        /// <summary>
        /// Until a dictionary is assigned, each read returns a new empty dictionary that is not
        /// stored, so items added to it are not kept.
        /// </summary>
        public Dictionary<string, object> ProtectedFields { get { return myProtectedFields ?? new Dictionary<string, object>(); } set { myProtectedFields = value; } }

        protected void SetupCustomizationForPage(string screenID, IMScreenCustomizationServices screen)
        {
            // With no customization manager, nothing is applied or registered.
            if (AL.CustomizationManager != null)
            {
                PageCustomizationInfo customizationInfo = AL.CustomizationManager.GetCustomizationForPage(screenID);
                screen.SetupCustomization(customizationInfo, this);

                if (screenID != null)
                {
                    // An earlier entry for the same id is removed first, because Dictionary.Add
                    // throws on a duplicate key. A reload therefore replaces the registration.
                    if (AL.CustomScreens.ContainsKey(screenID))
                        AL.CustomScreens.Remove(screenID);
                    if (AL.CustomPageInfo.ContainsKey(screenID))
                        AL.CustomPageInfo.Remove(screenID);
                    
                    AL.CustomScreens.Add(screenID, screen);
                    AL.CustomPageInfo.Add(screenID, customizationInfo);
                }
            }
        }

        protected BxServiceCommon.Data.UserQueryRequest GetRequestForExtraUserQuery(string queryName)
        {
            // The indexer requires the page to have been registered by SetupCustomizationForPage.
            // Otherwise it throws KeyNotFoundException.
            return AL.CustomizationManager.GetCustomizationRequest(AL.CustomPageInfo[this.Screen.Id], this.Screen, this, queryName);
        }

        public Dictionary<string, object> Customization_GetALObjectValues(string screenID)
        {
            // Both AppLogic and this handler are offered as sources of attributed values.
            return AL.CustomizationManager.GetALObjectValuesByAttributes(new object[] { AL, this }, screenID);
        }

        public bool Customization_Event(string screenID, string eventName, IMScreenCustomizationServices targetScreen, Action innerDelegate = null)
        {
            // When the screen is unregistered or the result is null, the method returns true,
            // meaning the caller carries on.
            if (AL.CustomScreens.ContainsKey(screenID))
            {
                CustomizationEventResult result = AL.CustomizationManager.HandleCustomizationEvent(AL.CustomPageInfo[screenID], eventName, AL.CustomScreens[screenID], this, targetScreen);
                if (result != null)
                {
                    // Without a delegate, box results are shown and most return true. ERROR and
                    // ERRORBOX return false, and YESNOBOX returns the user's answer.
                    if (innerDelegate == null)
                    {
                        switch (result.ResultType)
                        {
                            case CustomizationEventResultType.ERROR:
                                UI.ShowErrorMessage(result.Message);
                                return false;
                            case CustomizationEventResultType.NORMAL:
                                return true;
                            case CustomizationEventResultType.INFORMATION:
                                UI.ShowInformationMessage(result.Message);
                                return true;
                            case CustomizationEventResultType.INFORMATIONBOX:
                                UI.ShowInformationMessageBox(result.Message);
                                return true;
                            case CustomizationEventResultType.WARNINGBOX:
                                UI.ShowWarningMessageBox(result.Message);
                                return true;
                            case CustomizationEventResultType.WARNING:
                                UI.ShowWarningMessage(result.Message);
                                return true;
                            case CustomizationEventResultType.YESNOBOX:
                                return UI.ShowYesNoMessageBox(result.Message);
                            case CustomizationEventResultType.ERRORBOX:
                                UI.ShowErrorMessageBox(result.Message);
                                return false;
                            default:
                                return true;
                        }
                    }
                    else
                    {
                        // With a delegate, the information, warning and yes/no boxes receive
                        // innerDelegate and return false, so the caller does not continue by
                        // itself. For example, WARNINGBOX gives false here but true without a
                        // delegate.
                        switch (result.ResultType)
                        {
                            case CustomizationEventResultType.ERROR:
                                UI.ShowErrorMessage(result.Message);
                                return false;
                            case CustomizationEventResultType.NORMAL:
                                return true;
                            case CustomizationEventResultType.INFORMATION:
                                UI.ShowInformationMessage(result.Message);
                                return true;
                            case CustomizationEventResultType.INFORMATIONBOX:
                                UI.ShowInformationMessageBox(result.Message, innerDelegate);
                                return false;
                            case CustomizationEventResultType.WARNINGBOX:
                                UI.ShowWarningMessageBox(result.Message, innerDelegate);
                                return false;
                            case CustomizationEventResultType.WARNING:
                                UI.ShowWarningMessage(result.Message);
                                return true;
                            case CustomizationEventResultType.YESNOBOX:
                                UI.ShowYesNoMessageBox(result.Message, innerDelegate);
                                return false;
                            case CustomizationEventResultType.ERRORBOX:
                                // ERRORBOX never receives innerDelegate in either branch.
                                UI.ShowErrorMessageBox(result.Message);
                                return false;
                            default:
                                return true;
                        }
                    }
                }
            }
            return true;
        }

        public List<string> Customization_InternalDataRepeaterEvent(string screenID, string eventName)
        {
            if (AL.CustomScreens.ContainsKey(screenID))
            {
                return AL.CustomizationManager.HandleDataRepeaterInternalCustomizationEvent(AL.CustomPageInfo[screenID], eventName, AL.CustomScreens[screenID], this);
            }

            // Returns null when the screen was never registered.
            return null;
        }
        #endregion
    }
}
