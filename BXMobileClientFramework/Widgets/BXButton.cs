using System;
using System.Collections.Generic;

using Android.Content;
using Android.Util;
using Android.Widget;

using BXMobileClientFramework.Interfaces;

namespace BXMobileClientFramework.Widgets
{
    public class BXButton : Button, ICustomControlEvent
    {
        /// <summary> Raised after the custom event handlers allowed the click. </summary>
        public new EventHandler Click;

        protected const string EVENTSUFFIX_CLICK = "_click";
        protected const string EVENTSUFFIX_AFTER_CLICK = "_click_after";

        /// <summary> The activity hosting this button, if it is a BXActivityBase. </summary>
        private BXActivityBase ParentBXActivity
        {
            get { return Context as BXActivityBase; }
        }

        public BXButton(Context context)
            : base(context)
        {
            Init();
        }

        public BXButton(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            Init();
        }

        public BXButton(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Init();
        }

        private void Init()
        {
            // The public Click field hides Button.Click, so its subscribers run only through this
            // hook, after the custom handler agrees.
            base.Click += BXButton_Click;
        }

        private void BXButton_Click(object sender, EventArgs e)
        {
            // Validate the last focused field first so handlers see its validated value.
            if (ParentBXActivity != null && ParentBXActivity.LastFocusedEditText != null)
                ParentBXActivity.LastFocusedEditText.PerformValidateIfNeeded();
            if (CustomEventHandler != null)
            {
                // A true result runs the click now; otherwise the handler holds the callback and
                // may run it later, or never.
                if (CustomEventHandler(this, ContentDescription + EVENTSUFFIX_CLICK, ParentBXActivity, () => BXButton_ClickInner(sender, e)))
                    BXButton_ClickInner(sender, e);
            }
            else
                BXButton_ClickInner(sender, e);
        }

        private void BXButton_ClickInner(object sender, EventArgs e)
        {
            if (Click != null)
                Click(sender, e);
            // No callback is passed here, so the result is ignored.
            if (CustomEventHandler != null)
                CustomEventHandler(this, ContentDescription + EVENTSUFFIX_AFTER_CLICK, ParentBXActivity, null);
        }

        /// <summary> Handler of the customizable events of this control. </summary>
        public CustomEventHandlerDelegate CustomEventHandler { get; set; }

        /// <summary>
        /// Returns the names of the custom events raised by this control.
        /// </summary>
        public List<string> ListCustomEvents()
        {
            List<string> events = new List<string>();
            // These names must match those built in the click handlers; without a
            // ContentDescription they are just the suffixes.
            events.Add(ContentDescription + EVENTSUFFIX_CLICK);
            events.Add(ContentDescription + EVENTSUFFIX_AFTER_CLICK);
            return events;
        }

        /// <summary>
        /// Simulates a click on the button.
        /// </summary>
        public void CustomClick()
        {
            BXButton_Click(this, new EventArgs());
        }
    }
}
