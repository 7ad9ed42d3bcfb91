/*
 * Receives a chooser's result as an id string and an untyped chosen object.
 */
namespace NorreRio.Screens
{
    public interface IChooserParent
    {
        void OnItemReceivedFromChooser(string id, object item);
    }
}
