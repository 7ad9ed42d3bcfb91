/*
 * Declares the calls on a login screen: filling and focusing the employee, reporting a logged-in
 * Employee, closing, and switching the login text to a password-protected form.
 */
namespace NorreRio.Screens
{
    using AppLogicBaseCustomization;
    using AppLogicBaseInterfaces;
    using BradeRex;

    public interface ILoginScreen : IBXMWScreenBase, IMScreenServices, IMScreenCustomizationServices
    {
        void FillEmployee(Employee employee);
        void FocusOnEmployeeID();
        void EmployeeLoggedIn(Employee employee);
        void CloseScreen();
        void SetLoginTextToPasswordProtected();
    }
}
