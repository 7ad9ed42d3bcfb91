namespace NorreRio.EventInterfaces
{
	/// <summary>
	/// Implemented by you.
	/// <para>This interface is required for <see cref="T:NorreRio.Screens.ILoginScreen"/>.</para>
	/// </summary>
	public interface ILoginEvents
	{
		void OnActivate();
		void OnBackToMainMenu();
		void OnButtonLoginPressed();
		void OnClearEmployee();
		void OnEmployeeIDScanned(string employeeID);
		/// <summary>
		/// Raised separately from OnButtonLoginPressed, so handlers treat the two login buttons as
		/// distinct paths.
		/// </summary>
		void OnForceButtonLoginPressed();
		void OnLoad();
		void OnUnload();
	}
}
