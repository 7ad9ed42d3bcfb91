/*
 * Defines the splash screen contract by joining three screen interfaces and adding no members of
 * its own.
 */
namespace NorreRio.Screens
{
    using AppLogicBaseCustomization;
    using AppLogicBaseInterfaces;

    public interface ISplashScreen : IBXMWScreenBase, IMScreenServices, IMScreenCustomizationServices
    {
    }
}
