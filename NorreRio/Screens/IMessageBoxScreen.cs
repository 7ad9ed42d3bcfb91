/*
 * Declares the calls on a message box screen, setting captions and closing, plus the MessageType
 * enum with error, warning and info.
 */
namespace NorreRio.Screens
{
    using AppLogicBaseCustomization;
    using AppLogicBaseInterfaces;
    using BradeRex;

    public interface IMessageBoxScreen : IBXMWScreenBase, IMScreenServices, IMScreenCustomizationServices
    {
        void SetCaptions(MessageType messageType, string messageTranslated, string button1TextID, string button2TextID, string button3TextID);
        void CloseScreen();
    }

    /// <summary>
    /// The members have no explicit values, so they are 0, 1 and 2 in declared order, and
    /// reordering them changes those values.
    /// </summary>
    public enum MessageType
    {
        Error,
        Warning,
        Info
    }
}
