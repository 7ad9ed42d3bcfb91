namespace RalbeRix.Screens
{
	using System.Collections.Generic;

	using Android.App;
	using Android.Views;
	using Android.Widget;

	using BXMobileClientFramework;
	using BXMobileClientFramework.Widgets;

	using NorreRio;

	using EldeLin;

	using BradeRex;

	using System;
	
	public class ResourcePickerAdapter : BXListViewAdapter<ProductionOrderResource>
	{
		public ResourcePickerAdapter(Activity context, List<ProductionOrderResource> items, BXListView listView)
			: base(context, items, listView)
		{
		}

		public override Android.Views.View GetListView (int position, View convertView, ViewGroup parent)
		{
			View view = convertView;
			ProductionOrderResource productionOrderResource = Items[position];
			
			if (view == null)
			{
				view = Context.LayoutInflater.Inflate (Resource.Layout.ResourceSelectorItem, null);
			}
			
			ImageView picture = view.FindViewById<ImageView> (Resource.Id.ResourceSelectorIcon);
			picture.SetImageResource(Resource.Drawable.machine);
			
			TextView resourceText = view.FindViewById<TextView>(Resource.Id.ResourceText);
			resourceText.Text = productionOrderResource.ID.AddDetailsToText(string.Format("{0} - {1}", productionOrderResource.Code, productionOrderResource.Name));
			
			TextView taskText = view.FindViewById<TextView>(Resource.Id.TaskText);
			string taskTextStr = UIConnector.Me.TranslateText(Resource.String.TextTask, "-");
			if (productionOrderResource.ActivityCode > 0)
			{
				taskTextStr = UIConnector.Me.TranslateText(Resource.String.TextTask, productionOrderResource.ActivityCode);
			}
			taskText.Text = taskTextStr;
			
			TextView orderText = view.FindViewById<TextView>(Resource.Id.OrderText);
			orderText.Text = "#" + productionOrderResource.ProductionOrderDocNum.ToUIString() + " " + productionOrderResource.MainProductCode.AddDetailsToText(productionOrderResource.MainProductName);
			
			TextView withTaskText = view.FindViewById<TextView>(Resource.Id.WithTaskText);
			string planText = UIConnector.Me.TranslateText(Resource.String.TextPlan,
			                                               productionOrderResource.OpenQuantity.ToUIString(Types._decimal, UoMAlignment.Right, productionOrderResource.UoM),
			                                               productionOrderResource.JobPlannedQuantity.ToUIString(),
			                                               (productionOrderResource.PlannedQuantity-productionOrderResource.JobPlannedQuantity).ToUIString(Types._decimal, UoMAlignment.Right, productionOrderResource.UoM)
			                                              );
			withTaskText.Text = planText;
			
			TextView notEmptyText = view.FindViewById<TextView>(Resource.Id.NotEmptyText);
			string strNotEmpty = Context.Resources.GetString(Resource.String.LabelPlannedStart) + ": -";
			if (productionOrderResource.ActivityCode > 0)
			{
				strNotEmpty = Context.Resources.GetString(Resource.String.LabelPlannedStart) + ": -" +
					productionOrderResource.StartDate.ToUIString() + " " +
						productionOrderResource.StartTime.ToUIString() + " " +
						Convert.ToDecimal(productionOrderResource.Duration).ToUIString(Types._decimal, UoMAlignment.Right, Context.Resources.GetString(Resource.String.LabelMinutes));
			}
			notEmptyText.Text = strNotEmpty;
			
			TextView missingText = view.FindViewById<TextView>(Resource.Id.MissingText);
			string missingStr = UIConnector.Me.TranslateText(Resource.String.TextMissingMaterial, "-");
			if(!string.IsNullOrEmpty(productionOrderResource.Notes))
			{
				missingStr = UIConnector.Me.TranslateText(Resource.String.TextMissingMaterial, productionOrderResource.Notes);
			}
			missingText.Text = missingStr;
			
			return view;
		}
		
		public int IndexOf(ProductionOrderResource job)
		{
			int index = 0;
			foreach (ProductionOrderResource productionOrderJob in Items)
			{
				if(job.ID == productionOrderJob.ID)
				{
					return index;
				}
				index++;
			}
			return -1;
		}
	}
}
