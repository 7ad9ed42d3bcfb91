/*
 * Declares the widgets, the event object and the product list of the by-products screen; OnCreate
 * binds the widgets, and SetListDataSource stores the list that the row adapter shows.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AppLogicBaseInterfaces;
using BXMobileClientFramework.Widgets;
using NorreRio;
using BradeRex;
using System.Collections.Generic;

namespace RalbeRix.Screens
{
    public partial class ByProductsScreen
    {
        /// <summary>
        /// Target of every button, list and scan action on this screen.
        /// </summary>
        protected NorreRio.EventInterfaces.IByProductsEvents ScreenEvents { get; set; }

        /// <summary>
        /// Handed to the adapter in SetListDataSource.
        /// </summary>
        protected List<JobProduct> DataByProducts { get; set; }

        TextView TextProductionOrder { get; set; }
        TextView TextResource { get; set; }
        BXEditText TextProduct { get; set; }
        BXEditText TextQuantity { get; set; }
        BXButton ButtonAdd { get; set; }
        BXButton ButtonUpdate { get; set; }
        BXListViewHeader ListHeader { get; set; }
        BXListView ListByProducts { get; set; }
        BXButton ButtonBack { get; set; }
        BXButton ButtonNext { get; set; }
        BXButton ButtonSerialBatch { get; set; }
    }
}
