/*
 * Yes/No switch whose state changes, by the user or through CustomValue, raise a value-changed
 * custom event named from ContentDescription. CustomClick raises the same event without changing
 * the state.
 */
using Android.Content;
using Android.Util;
using BxServiceCommon.Data;
using BXMobileClientFramework.Interfaces;
using System.Collections.Generic;
using System;

namespace BXMobileClientFramework.Widgets
{
	public class BXSwitch : global::Android.Widget.Switch, ICustomControlEvent, ICustomControlField
	{
		#region event

		protected const string EVENTSUFFIX_CHANGED = "_value_changed";

		#endregion

		#region Props

		private BXActivityBase ParentBXActivity
		{
			get
			{
				// Uses as, so a context that is not a BXActivityBase passes null to the handler
				// instead of throwing.
				return Context as BXActivityBase;
			}
		}

		#endregion

		public BXSwitch(Context context)
				: base(context)
		{
			Init();
		}

		public BXSwitch(Context context, IAttributeSet attrs, int defStyle)
			: base(context, attrs, defStyle)
		{
			Init();
		}

		public BXSwitch(Context context, IAttributeSet attrs)
			: base(context, attrs)
		{
			Init();
		}

		private void Init()
		{
			this.SetBackgroundResource(Resource.Drawable.label_background);
			TextOn = UIConnectorBase.Me.TranslateText("Yes");
			TextOff = UIConnectorBase.Me.TranslateText("No");
			// With this subscription, setting CustomValue also raises the event, but only when the
			// checked state actually changes.
			this.CheckedChange += BXSwitch_Click;
		}

		void BXSwitch_Click(object sender, EventArgs e)
		{
			if (CustomEventHandler != null)
				CustomEventHandler(this, this.ContentDescription + EVENTSUFFIX_CHANGED, ParentBXActivity, null);
		}

		#region ICustomControlEvent Members

		public CustomEventHandlerDelegate CustomEventHandler { get; set; }

		public List<string> ListCustomEvents()
		{
			List<string> myEvents = new List<string>();

			// For a description of "Active" this gives "Active_value_changed", the same name the
			// handler reports.
			myEvents.Add(this.ContentDescription + EVENTSUFFIX_CHANGED);

			return myEvents;
		}

		public void CustomClick()
		{
			this.BXSwitch_Click(this, new EventArgs());
		}

		#region ICustomControlField Members

		public string CustomFieldName
		{
			get { return ContentDescription; }
		}

		public object CustomValue
		{
			get
			{
				return Checked;
			}

			set
			{
				// value must be a bool; any other type, or null, makes the cast throw.
				Checked = (bool)value;
			}
		}

        public bool IsCustomControl { get ; set ; }
        #endregion

        #endregion
    }
}
