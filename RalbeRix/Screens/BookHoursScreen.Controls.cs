/*
 * Declares the widget references and the event object for the hours-booking screen, which OnCreate
 * fills from the layout and connects to handlers. The four selector constants travel with each
 * picker dialog as its identifier and are compared again when the chosen time or date comes back,
 * so they must stay distinct.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AppLogicBaseInterfaces;
using BXMobileClientFramework.Interfaces;
using NorreRio;
using NorreRio.EventInterfaces;

namespace RalbeRix.Screens
{
    public partial class BookHoursScreen
    {
        /// <summary>
        /// Identifiers handed to the date and time pickers; SetTimeFromTimePicker and
        /// SetDateFromDatePicker route a result to a selector by string equality with these values.
        /// </summary>
        public const string SELECTOR_TIME_FROM = "SelectorTimeFrom";
        public const string SELECTOR_TIME_TO = "SelectorTimeTo";
        public const string SELECTOR_DATE_FROM = "SelectorDateFrom";
        public const string SELECTOR_DATE_TO = "SelectorDateTo";

        /// <summary>
        /// Receives every user action of the screen; it is assigned in OnCreate before any handler
        /// is attached.
        /// </summary>
        protected NorreRio.EventInterfaces.IBookHoursEvents ScreenEvents { get; set; }

        TextView TextProductionOrder { get; set; }
        TextView TextResource { get; set; }
        BXMobileClientFramework.Widgets.BXItemSelector SelectorDateFrom { get; set; }
        BXMobileClientFramework.Widgets.BXItemSelector SelectorDateTo { get; set; }
        BXMobileClientFramework.Widgets.BXItemSelector SelectorTimeFrom { get; set; }
        BXMobileClientFramework.Widgets.BXItemSelector SelectorTimeTo { get; set; }
        BXMobileClientFramework.Widgets.BXEditText TextJobTime { get; set; }
        TextView TextThisDay {get;set;}
        TextView TextTimePerResource { get; set; }
        TextView TextResourcePerTime { get; set; }
        TextView LabelProductQty { get; set; }
        BXMobileClientFramework.Widgets.BXEditText TextProductQty { get; set; }
        TextView LabelProductPlannedQty { get; set; }
        TextView TextProductPlannedQty { get; set; }
        BXMobileClientFramework.Widgets.BXEditText TextResourceQty { get; set; }
        TextView TextBasePerPlannedQty { get; set; }
        BXMobileClientFramework.Widgets.BXEditText TextCompletion { get; set; }
        BXMobileClientFramework.Widgets.BXSwitch CheckFinished { get; set; }
        BXMobileClientFramework.Widgets.BXEditText TextComment { get; set; }

        BXMobileClientFramework.Widgets.BXButton ButtonCancel { get; set; }
        BXMobileClientFramework.Widgets.BXButton ButtonNext { get; set; }
    }
}
