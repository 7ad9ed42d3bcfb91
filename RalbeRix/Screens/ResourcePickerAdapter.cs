/*
 * Builds each row of a list that offers production order resources for picking, and finds a
 * resource's row by ID. GetListView fills a recycled or newly inflated row from the item at that
 * position, using translated templates and "-" placeholders where a value is absent. IndexOf lets
 * a caller map a resource back to its list position.
 */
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
	using RalbeRix.Services;
	using Resource = RalbeRix.Resource;
	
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
			
			// Android passes a previous row in convertView for reuse, and a new row is inflated
			// only when there is none. Every field below is overwritten on each call, so no text
			// from another item stays behind.
			if (view == null)
			{
				view = Context.LayoutInflater.Inflate (Resource.Layout.Row_ResourcePicker, null);
			}
			
			ImageView picture = view.FindViewById<ImageView> (Resource.Id.ImageResource);
			picture.SetImageResource(Resource.Drawable.picker_resource);
			
			TextView resourceText = view.FindViewById<TextView>(Resource.Id.TextResourceInfo);
			resourceText.Text = productionOrderResource.ID.AddDetailsToText(string.Format("{0} - {1}", productionOrderResource.Code, productionOrderResource.Name));
			
			TextView taskText = view.FindViewById<TextView>(Resource.Id.TextActivityInfo);
			string taskTextStr = UIConnector.Me.TranslateText(Resource.String.ActivityCode, "-");
			// An ActivityCode of zero or less counts as no activity, so the template is filled
			// with "-" instead of the code.
			if (productionOrderResource.ActivityCode > 0)
			{
				taskTextStr = UIConnector.Me.TranslateText(Resource.String.ActivityCode, productionOrderResource.ActivityCode);
			}
			taskText.Text = taskTextStr;
			
			TextView orderText = view.FindViewById<TextView>(Resource.Id.TextProductInfo);
			orderText.Text = "#" + productionOrderResource.ProductionOrderDocNum.ToUIString() + " " + productionOrderResource.MainProductCode.AddDetailsToText(productionOrderResource.MainProductName);
			
			TextView quantityText = view.FindViewById<TextView>(Resource.Id.TextQuantityInfo);
			// The third value is the quantity still to plan: for PlannedQuantity 100 and
			// JobPlannedQuantity 40 it shows 60 with the unit of measure appended.
			string planText = UIConnector.Me.TranslateText(Resource.String.QuantityOpenAndPlanned,
			                                               productionOrderResource.OpenQuantity.ToUIString(Types.Quantity, UoMAlignment.PostFixWithSpace, productionOrderResource.UoM),
			                                               productionOrderResource.JobPlannedQuantity.ToUIString(),
			                                               (productionOrderResource.PlannedQuantity-productionOrderResource.JobPlannedQuantity).ToUIString(Types.Quantity, UoMAlignment.PostFixWithSpace, productionOrderResource.UoM)
			                                              );
			quantityText.Text = planText;
			
			TextView startTimeText = view.FindViewById<TextView>(Resource.Id.TextStartTimeInfo);
			string startTimeStr = Context.Resources.GetString(Resource.String.Started) + ": -";
			// Start date, time and duration are shown only for a row with an activity. The
			// duration is converted to decimal so it can be formatted as a value with the minute
			// abbreviation after it.
			if (productionOrderResource.ActivityCode > 0)
			{
				startTimeStr = Context.Resources.GetString(Resource.String.Started) + ": " +
					productionOrderResource.StartDate.ToUIString() + " " +
						productionOrderResource.StartTime.ToUIString() + " " +
						Convert.ToDecimal(productionOrderResource.Duration).ToUIString(Types.Value, UoMAlignment.PostFixWithSpace, Context.Resources.GetString(Resource.String.MinuteAbbreviation));
			}
			startTimeText.Text = startTimeStr;
			
			TextView commentText = view.FindViewById<TextView>(Resource.Id.TextCommentInfo);
			string commentStr = UIConnector.Me.TranslateText(Resource.String.CommentInfo, "-");
			// Null or empty notes fall back to "-".
			if(!string.IsNullOrEmpty(productionOrderResource.Notes))
			{
				commentStr = UIConnector.Me.TranslateText(Resource.String.CommentInfo, productionOrderResource.Notes);
			}
			commentText.Text = commentStr;
			
			return view;
		}
		
		/// <summary>
		/// Returns the position of the first item whose ID equals the given resource's ID, or -1 if
		/// none matches. The search is linear, and resource must not be null because its ID is read
		/// for each item compared.
		/// </summary>
		public int IndexOf(ProductionOrderResource resource)
		{
			int index = 0;
			foreach (ProductionOrderResource productionOrderResource in Items)
			{
				if(resource.ID == productionOrderResource.ID)
				{
					return index;
				}
				index++;
			}
			return -1;
		}
	}
}
