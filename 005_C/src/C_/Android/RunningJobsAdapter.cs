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
			
			if (view == null)
			{
				view = Context.LayoutInflater.Inflate (Resource.Layout.RunningJobsItem, null);
			}
			
			ImageView picture = view.FindViewById<ImageView> (Resource.Id.RunningJobsIcon);
			switch (productionOrderResource.LastJobType)
			{
				case JobTypes.ProductionLabor:
				case JobTypes.ProductionLaborFix:
				case JobTypes.ProductionLaborSetup:
					picture.SetImageResource(Resource.Drawable.personRunning);
					break;
				case JobTypes.ProductionMachine:
				case JobTypes.ProductionMachineFix:
				case JobTypes.ProductionMachineSetup:
					picture.SetImageResource(Resource.Drawable.machineRunning);
					break;
			}
			 
			TextView resourceText = view.FindViewById<TextView>(Resource.Id.ResourceText);
			resourceText.Text = productionOrderResource.ID.AddDetailsToText(string.Format("{0} - {1}", productionOrderResource.Code, productionOrderResource.Name));
			
			TextView startedFinishedText = view.FindViewById<TextView>(Resource.Id.StartedFinishedText);
			startedFinishedText.Text = productionOrderResource.LastJobTime.ToUIString();
			
			TextView orderText = view.FindViewById<TextView>(Resource.Id.OrderText);
			orderText.Text = "#" + productionOrderResource.ProductionOrderDocNum.ToUIString() + " " + productionOrderResource.MainProductCode.AddDetailsToText(productionOrderResource.MainProductName);
			
			TextView date = view.FindViewById<TextView>(Resource.Id.Date);
			date.Text = productionOrderResource.LastJobDate.ToUIString();
			
			TextView laborMachine = view.FindViewById<TextView>(Resource.Id.LaborMachine);
			string laborMachineText = UIConnector.Me.TranslateText(Resource.String.TextLaborMachine, "-");
			if (!string.IsNullOrEmpty(productionOrderResource.MachineCode))
			{
				laborMachineText = UIConnector.Me.TranslateText(Resource.String.TextMachine, productionOrderResource.MachineCode);
			}
			if (productionOrderResource.LaborEmpNum != 0)
			{
				laborMachineText = UIConnector.Me.TranslateText(Resource.String.TextLabor, productionOrderResource.LaborEmpNum.ToString());
			}
			laborMachine.Text = laborMachineText;

			TextView jobIconText = view.FindViewById<TextView>(Resource.Id.JobIconText);
			switch (productionOrderResource.LastJobType)
			{
				case JobTypes.ProductionLabor:
					jobIconText.Text = Context.GetText(Resource.String.LabelLabor);
					break;
				case JobTypes.ProductionLaborFix:
					jobIconText.Text = Context.GetText(Resource.String.LabelLaborFix);
					break;
				case JobTypes.ProductionMachine:
					jobIconText.Text = Context.GetText(Resource.String.LabelMachine);
					break;
				case JobTypes.ProductionMachineFix:
					jobIconText.Text = Context.GetText(Resource.String.LabelMachineFix);
					break;
				case JobTypes.ProductionLaborSetup:
					jobIconText.Text = Context.GetText(Resource.String.LabelLaborSetup);
					break;
				case JobTypes.ProductionMachineSetup:
					jobIconText.Text = Context.GetText(Resource.String.LabelMachineSetup);
					break;
			}
				
			TextView withTaskText = view.FindViewById<TextView>(Resource.Id.WithTaskText);
			string planText = UIConnector.Me.TranslateText(Resource.String.TextPlan,
			                                               productionOrderResource.OpenQuantity.ToUIString(Types._decimal, UoMAlignment.Right, productionOrderResource.UoM),
			                                               productionOrderResource.JobPlannedQuantity.ToUIString(),
			                                               (productionOrderResource.PlannedQuantity-productionOrderResource.JobPlannedQuantity).ToUIString(Types._decimal, UoMAlignment.Right, productionOrderResource.UoM)
			                                              );
			withTaskText.Text = planText;
			
			return view;
		}
		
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
