/*
 * Binds a list of job products to a list view, one row per product showing its code, its name and
 * a preformatted completed-quantity text, and finds a product's row by its code.
 */
using Android.App;
using Android.Views;
using Android.Widget;
using BXMobileClientFramework.Widgets;
using BXMobileClientFramework;
using BradeRex;
using System.Collections.Generic;

namespace RalbeRix.Screens
{
     public class ByProductsAdapter : BXListViewAdapter<JobProduct>
     {
         public ByProductsAdapter(Activity context, List<JobProduct> items, BXListView listView)
             : base(context, items, listView)
         {

         }

         public override View GetListView(int position, View convertView, ViewGroup parent)
         {
            View view = convertView; 
            JobProduct item = Items[position]; 

            // A recycled row is reused as it is, and the row layout is inflated only when none is
            // offered; every field is rewritten either way.
            if (view == null) 
                view = Context.LayoutInflater.Inflate(Resource.Layout.Row_ByProducts, null);
            
            view.FindViewById<TextView>(Resource.Id.TextProductCode).Text = item.ProductCode;
            view.FindViewById<TextView>(Resource.Id.TextProductName).Text = item.ProductName;
            view.FindViewById<TextView>(Resource.Id.TextCompletedQuantity).Text = item.UICompletedQuantity;

            return view;
         }

         /// <summary>
         /// A linear scan returns the position of the first item with the same ProductCode, or -1
         /// if none matches; no other fields are compared.
         /// </summary>
         public int IndexOf(JobProduct product)
         {
            int count = 0;
            foreach (JobProduct p in Items)
            { 
                if(p.ProductCode == product.ProductCode)
                    return count;
               count++;
            }
            return -1;
         }
     }
}
