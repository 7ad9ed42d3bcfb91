/*
 * Builds each row of the running-jobs list from a production order resource and maps a resource
 * back to its position by ID. GetListView reuses or inflates a row, then picks an icon and a short
 * booking code from the last job type. It then chooses between machine and labor text and fills in
 * the quantities.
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
	using RalbeRix.Services;
	using Resource = RalbeRix.Resource;

	public class RunningJobsAdapter : BXListViewAdapter<ProductionOrderResource>
	{
		public RunningJobsAdapter(Activity context, List<ProductionOrderResource> items, BXListView listView)
			: base(context, items, listView)
		{
		}

		public override Android.Views.View GetListView (int position, View convertView, ViewGroup parent)
		{
			View view = convertView;
			ProductionOrderResource productionOrderResource = Items[position];
			
			// A recycled row arrives in convertView, and inflation happens only when it is null.
			if (view == null)
			{
				view = Context.LayoutInflater.Inflate (Resource.Layout.Row_RunningJobs, null);
			}
			
			ImageView picture = view.FindViewById<ImageView> (Resource.Id.ImageBookingType);
			// Start, partial and completed jobs share the job icon, and the three setup kinds
			// share the setup icon. Other job types set no image in this switch.
			switch (productionOrderResource.LastJobType)
			{
				case JobTypes.StartJob:
				case JobTypes.PartialJob:
				case JobTypes.CompletedJob:
					picture.SetImageResource(Resource.Drawable.bookingtype_job);
					break;
				case JobTypes.StartSetup:
				case JobTypes.PartialSetup:
				case JobTypes.CompletedSetup:
					picture.SetImageResource(Resource.Drawable.bookingtype_setup);
					break;
			}
			 
			TextView resourceText = view.FindViewById<TextView>(Resource.Id.TextResourceInfo);
			resourceText.Text = productionOrderResource.ID.AddDetailsToText(string.Format("{0} - {1}", productionOrderResource.Code, productionOrderResource.Name));
			
			TextView startedFinishedText = view.FindViewById<TextView>(Resource.Id.TextLastJobTime);
			startedFinishedText.Text = productionOrderResource.LastJobTime.ToUIString();
			
			TextView orderText = view.FindViewById<TextView>(Resource.Id.TextProductInfo);
			orderText.Text = "#" + productionOrderResource.ProductionOrderDocNum.ToUIString() + " " + productionOrderResource.MainProductCode.AddDetailsToText(productionOrderResource.MainProductName);
			
			TextView date = view.FindViewById<TextView>(Resource.Id.TextLastJobDate);
			date.Text = productionOrderResource.LastJobDate.ToUIString();
			
			TextView laborMachine = view.FindViewById<TextView>(Resource.Id.TextAssetInfo);
			// Later checks override earlier ones: the text starts as "-", becomes the machine text
			// when a machine code is set, and becomes the labor text when the employee number is
			// nonzero. For MachineCode "M1" and LaborEmpNum 5, the labor text with "5" is shown.
			string laborMachineText = UIConnector.Me.TranslateText(Resource.String.AssetInfo, "-");
			if (!string.IsNullOrEmpty(productionOrderResource.MachineCode))
			{
				laborMachineText = UIConnector.Me.TranslateText(Resource.String.MachineInfo, productionOrderResource.MachineCode);
			}
			if (productionOrderResource.LaborEmpNum != 0)
			{
				laborMachineText = UIConnector.Me.TranslateText(Resource.String.LaborInfo, productionOrderResource.LaborEmpNum.ToString());
			}
			laborMachine.Text = laborMachineText;

			TextView jobIconText = view.FindViewById<TextView>(Resource.Id.TextLastJobType);
			// Each of the six job types maps to its own booking code string; any other value
			// leaves the text as it was.
			switch (productionOrderResource.LastJobType)
			{
				case JobTypes.StartJob:
					jobIconText.Text = Context.GetText(Resource.String.BookingCodeStartJob);
					break;
				case JobTypes.PartialJob:
					jobIconText.Text = Context.GetText(Resource.String.BookingCodePartialJob);
					break;
				case JobTypes.CompletedJob:
					jobIconText.Text = Context.GetText(Resource.String.BookingCodeCompletedJob);
					break;
				case JobTypes.StartSetup:
					jobIconText.Text = Context.GetText(Resource.String.BookingCodeStartSetup);
					break;
				case JobTypes.PartialSetup:
					jobIconText.Text = Context.GetText(Resource.String.BookingCodePartialSetup);
					break;
				case JobTypes.CompletedSetup:
					jobIconText.Text = Context.GetText(Resource.String.BookingCodeCompletedSetup);
					break;
			}
				
			TextView quantityText = view.FindViewById<TextView>(Resource.Id.TextQuantityInfo);
			// The third argument is PlannedQuantity minus JobPlannedQuantity, e.g. 100 - 40 = 60,
			// formatted with the unit of measure. JobPlannedQuantity itself is shown without a
			// unit.
			string planText = UIConnector.Me.TranslateText(Resource.String.QuantityOpenAndPlanned,
			                                               productionOrderResource.OpenQuantity.ToUIString(Types.Quantity, UoMAlignment.PostFixWithSpace, productionOrderResource.UoM),
			                                               productionOrderResource.JobPlannedQuantity.ToUIString(),
			                                               (productionOrderResource.PlannedQuantity-productionOrderResource.JobPlannedQuantity).ToUIString(Types.Quantity, UoMAlignment.PostFixWithSpace, productionOrderResource.UoM)
			                                              );
			quantityText.Text = planText;
			
			return view;
		}
		
		/// <summary>
		/// A linear search that returns the index of the first item with the same ID as resource,
		/// or -1. resource must not be null when the list has items.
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
