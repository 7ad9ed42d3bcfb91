/*
 * Declares how a control lists its custom events, raises a custom click and holds its handler.
 */
using System.Collections.Generic;

namespace BXMobileClientFramework
{
    public interface ICustomControlEvent
    {
        List<string> ListCustomEvents();

        void CustomClick();
        
        CustomEventHandlerDelegate CustomEventHandler { get; set; }
    }
}
