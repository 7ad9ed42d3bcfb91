/*
 * Base that every I...Screen interface extends; it adds timeout and close to IMScreenServices and
 * IMScreenCustomizationServices, and any class already meets GetType through object.GetType.
 */
namespace NorreRio.Screens
{
    using System;
    using AppLogicBaseCustomization;
    using AppLogicBaseInterfaces;

    public interface IBXMWScreenBase : IMScreenServices, IMScreenCustomizationServices
    {
        void OnTimeOut();
        void Close();
        Type GetType();
    }
}
