/*
 * Spinner that exposes its selected item as the custom field value, named by ContentDescription.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using BxServiceCommon.Data;

namespace BXMobileClientFramework.Widgets
{
	public class BXSpinner : Spinner, ICustomControlField
	{
		#region Init

		public BXSpinner(Context context)
				: base(context)
		{
			Init();
		}

		public BXSpinner(Context context, IAttributeSet attrs)
			: base(context, attrs)
		{
			Init();
		}

		public BXSpinner(Context context, IAttributeSet attrs, int defStyle)
			: base(context, attrs, defStyle)
		{
			Init();
		}

		private void Init()
		{
		}
		#endregion

		#region ICustomControlField Members

		public string CustomFieldName
		{
			get { return ContentDescription; }
		}

		public object CustomValue
		{
			get
			{
				// Returns the selected item object itself, or null when nothing is selected.
				return SelectedItem;
			}

			// Setting has no effect; the selection only changes through the spinner itself.
			set
			{
			}
		}

        public bool IsCustomControl { get ; set ; }
        #endregion
    }
}
