/*
 * Declares the event methods for a message box; OnSetup carries an IMessageBoxParent, the message
 * type and text, up to three button captions and an id string.
 */
namespace NorreRio.EventInterfaces
{
    using NorreRio.Screens;

    public interface IMessageBoxEvents
    {
        void OnButtonPressed(int buttonID);
        void OnLoad();
        void OnSetup(IMessageBoxParent parentScreen, MessageType messageType, string message, string button1Caption, string button2Caption, string button3Caption, string id);
        void OnTimeOut();
        void OnUnload();
    }
}
