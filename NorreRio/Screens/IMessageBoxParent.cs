/*
 * Receives a message box answer as the pressed button number and the id string of that box.
 */
namespace NorreRio.Screens
{
    using BradeRex;

    public interface IMessageBoxParent
    {
        void SetMessageBoxAnswer(int button, string messageBoxId);
    }
}
