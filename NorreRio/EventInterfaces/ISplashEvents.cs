/*
 * Declares three event methods for a splash screen: load, unload and finished.
 */
namespace NorreRio.EventInterfaces
{
    public interface ISplashEvents
    {
        void OnFinished();
        void OnLoad();
        void OnUnload();
    }
}
