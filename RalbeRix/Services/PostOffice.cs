/*
 * Static holders for what a screen sets before opening a simple chooser or resource picker: the
 * parent, the data, the tag and the selection. Values stay until overwritten, so each caller sets
 * them anew.
 */
using System.Collections.Generic;
using NorreRio.Screens;
using BradeRex;
using NorreRio;

namespace RalbeRix.Services
{
    public static class PostOffice
    {
        public static class SimpleChooser
        {
            public static IChooserParent ParentScreen { get; set; }
            public static System.Collections.IList DataSource { get; set; }
            public static string Id { get; set; }
            public static object SelectedItem { get; set; }
            public static SimpleChooserKind Kind { get; set; }
        }

        /// <summary>
        /// The same scheme for the resource picker: a parent, the selected resource and a filter
        /// text.
        /// </summary>
        public static class ResourcePicker
        {
            public static IChooserParent ParentScreen { get; set; }
            public static ProductionOrderResource SelectedResource { get; set; }
            public static string FilterString { get; set; }
        }
    }
}
