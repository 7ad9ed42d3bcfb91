/*
 * List adapter for a generic chooser: each row shows an icon chosen by the chooser kind, plus the
 * item's UI code and name.
 */
namespace RalbeRix.Screens
{
	using System.Collections.Generic;
	
	using Android.App;
	using Android.Views;
	using Android.Widget;
	
	using BXMobileClientFramework.Widgets;
	
	using NorreRio;
	
	using BradeRex;
	
	public class SimpleChooserAdapter : BXListViewAdapter<ISimpleChooserItem>
	{
		/// <summary>
		/// Set once in the constructor; every row of one adapter gets the icon it selects.
		/// </summary>
		private SimpleChooserKind Kind { get; set; }
		
		public SimpleChooserAdapter(Activity context, List<ISimpleChooserItem> items, BXListView listView, SimpleChooserKind kind)
			: base(context, items, listView)
		{
			Kind = kind;
		}

		public override Android.Views.View GetListView (int position, View convertView, ViewGroup parent)
		{
			View view = convertView;
			ISimpleChooserItem item = Items[position];
			
			// Inflate a row only when Android has none to recycle.
			if (view == null)
			{
				view = Context.LayoutInflater.Inflate (Resource.Layout.Row_SimpleChooser, null);
			}
			
			int resourceId;
			switch(Kind)
			{
			case    SimpleChooserKind.Company:
				resourceId = Resource.Drawable.picker_company;
				break;                          
			case	SimpleChooserKind.Labor:
				resourceId = Resource.Drawable.picker_employee;
				break; 
			case	SimpleChooserKind.Resource:
				resourceId = Resource.Drawable.picker_resource;
				break;                      
			case	SimpleChooserKind.Asset:
				resourceId = Resource.Drawable.picker_asset;
				break;
			case 	SimpleChooserKind.Warehouse:
				resourceId = Resource.Drawable.picker_warehouse;
				break;
			case    SimpleChooserKind.ServerInfo:
				resourceId = Resource.Drawable.picker_server;
				break;
			// Kinds not listed fall back to the employee icon, the same one Labor uses.
			default:
				resourceId = Resource.Drawable.picker_employee;
				break;
			}

			ImageView picture = view.FindViewById<ImageView> (Resource.Id.ImageRowIcon);
			picture.SetImageResource(resourceId);
			
			TextView code = view.FindViewById<TextView>(Resource.Id.LabelCode);
			// Code and name come from ISimpleChooserItem, so any item type that implements it can
			// be listed.
			code.Text = item.UICode;
			
			TextView name = view.FindViewById<TextView>(Resource.Id.LabelName);
			name.Text = item.UIName;
			
			return view;
		}
	}
}
