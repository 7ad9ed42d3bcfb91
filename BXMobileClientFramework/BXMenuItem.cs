/*
 * Holds one menu entry's icon and caption resource IDs, menu type and selection handler, all set
 * once by the constructor, beside a static holder for a caller activity, a control map and
 * event-name lists. Nothing here assigns or clears those static values.
 */
using System;
using System.Collections.Generic;

namespace BXMobileClientFramework
{
    public class BXMenuItem : BXMobileClientFramework.ICustomControlEvent
    {
        /// <summary>
        /// A public field rather than a property, so callers can replace it or set it to null after
        /// construction.
        /// </summary>
        public EventHandler OnMenuSelected;

        public int IconResourceID { get; private set; }

        public int CaptionResourceID { get; private set; }

        public MenuType MenuType { get; private set; }
        
        public BXMenuItem(int iconResourceID, int captionResourceID, MenuType menuType, EventHandler onMenuSelected)
        {
            IconResourceID = iconResourceID;
            CaptionResourceID = captionResourceID;
            MenuType = menuType;
            OnMenuSelected = onMenuSelected;
        }

        public CustomEventHandlerDelegate CustomEventHandler { get; set; }

        public List<string> ListCustomEvents()
        {
            throw new NotImplementedException();
        }

        public void CustomClick()
        {
            throw new NotImplementedException();
        }
    }

    public static class PostActivity
    {
        /// <summary>
        /// Static, so every reader in the process sees one shared value, and each assignment
        /// overwrites it for all.
        /// </summary>
        public static BXActivityBase CallerBXActivity { get;set;}
        public static Dictionary<string, object> Controls { get; set; }
        public static List<string> Events { get; set; }
        public static List<string> CustomizedEvents { get; set; }
        public static bool CallerIsList { get; set; }
    }
}
