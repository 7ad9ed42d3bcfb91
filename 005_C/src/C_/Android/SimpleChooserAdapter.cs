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
		private SimpleChooserKind Kind { get; set; }
		
		public SimpleChooserAdapter(Activity context, List<ISimpleChooserItem> items, BXListView listView, SimpleChooserKind kind)
			: base(context, items, listView)
		{
			Kind = kind;
		}

		public override Android.Views.View GetListView (int position, View convertView, ViewGroup parent)
		{
			View view = convertView;
			ISimpleChooserItem admin = Items[position];
			
			if (view == null)
			{
				view = Context.LayoutInflater.Inflate (Resource.Layout.SimpleChooserItem, null);
			}
			
			int resourceId;
			switch(Kind)
			{
			case    SimpleChooserKind.Branch:
				resourceId = Resource.Drawable.building;
				break;                          
			case	SimpleChooserKind.Employee:
				resourceId = Resource.Drawable.person;
				break; 
			case	SimpleChooserKind.Machine:
				resourceId = Resource.Drawable.machine;
				break;                      
			case	SimpleChooserKind.Activity:
				resourceId = Resource.Drawable.tac;
				break;
			case 	SimpleChooserKind.Warehouse:
				resourceId = Resource.Drawable.warehouse;
				break;
			case    SimpleChooserKind.Division:
				resourceId = Resource.Drawable.division;
				break;
			default:
				resourceId = Resource.Drawable.personCheckin;
				break;
			}

			ImageView picture = view.FindViewById<ImageView> (Resource.Id.SimpleChooserIcon);
			picture.SetImageResource(resourceId);
			
			TextView code = view.FindViewById<TextView>(Resource.Id.Code);
			code.Text = admin.UICode;
			
			TextView name = view.FindViewById<TextView>(Resource.Id.Name);
			name.Text = admin.UIName;
			
			return view;
		}
	}
}
