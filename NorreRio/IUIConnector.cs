/*
 * Defines the services the event handlers call on the UI layer: user messages and logging, text
 * translation, a factory method for each screen, returning to an open screen, exception handling,
 * UI suspend and resume, and access to server configuration and services. The two enums below give
 * the kinds of list a simple chooser shows and the modes a job booking runs in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BxServiceCommon;
using BxServiceCommon.Data;
using BXMWServices;
using NorreRio.Screens;
using NorreRio.EventInterfaces;
using BLRef.MWTE.Utils;

namespace NorreRio
{
	#region Public Interface IUIConnector
	public interface IUIConnector
	{
		void ShowErrorMessage(string message);
		void ShowWarningMessage(string message);
		void ShowInformationMessage(string message);

		void ShowErrorMessage(string message, string details);
		void ShowWarningMessage(string message, string details);
		void ShowInformationMessage(string message, string details);

		void LogError(string text);
		void LogWarning(string text);
		void LogInformation(string text);

		System.Version ClientVersion { get; }

		string TranslateText(string messageID, params object[] args);

		IByProductsScreen NewByProductsScreen();

		IJobConfirmationScreen NewJobConfirmationScreen();

		ILoginScreen NewLoginScreen();

		IMaterialBatchNumberPickerScreen NewMaterialBatchNumberPickerScreen();

		IMaterialSerialNumberPickerScreen NewMaterialSerialNumberPickerScreen();

		/// <summary>
		/// The button arguments are text IDs rather than captions; msgBoxID lets the parent
		/// identify the box.
		/// </summary>
		IMessageBoxScreen NewMessageBoxScreen(
				IMessageBoxParent parentScreen,
				MessageType messageType,
				string message,
				string button1TextID,
				string button2TextID,
				string button3TextID,
				string msgBoxID);

		IMaterialsScreen NewMaterialsScreen();

		IProductBatchNumbersScreen NewProductBatchNumbersScreen();

		IProductSerialNumbersScreen NewProductSerialNumbersScreen();

		IRunningJobsScreen NewRunningJobsScreen();

		ISplashScreen NewSplashScreen();

		IStartJobScreen NewStartJobScreen();
		/// <summary>
		/// Overload taking a resource ID, alongside the parameterless form used after login.
		/// </summary>
		IStartJobScreen NewStartJobScreen(string resourceID);
		
		IStopJobScreen NewStopJobScreen();

		IMaterialPickerScreen NewMaterialPickerScreen();

		/// <summary>
		/// StartJobEvents passes its current resource, possibly null, and an empty filter.
		/// </summary>
		IResourcePickerScreen NewResourcePickerScreen(IChooserParent parentScreen, BradeRex.ProductionOrderResource selectedResource, string filterString);

		IBookHoursScreen NewBookHoursScreen();

		IStartBookScreen NewStartBookScreen();


		/// <summary>
		/// focusedItem may be null; StartJobEvents passes null and uses the kind's name as id.
		/// </summary>
		ISimpleChooserScreen NewSimpleChooserScreen(IChooserParent parentScreen, IList dataSource, object focusedItem, SimpleChooserKind kind, string id);

		BLServicesBaseInterfaces.BLServerConfiguration GetBLServerConfiguration();

		void HandleException(Exception ex);
		/// <summary>
		/// Returns to an already open screen, such as AL.LoginScreen or AL.RunningJobsScreen after
		/// a booking.
		/// </summary>
		void GoBackToScreen(AppLogicBaseInterfaces.IMScreenServices screen);

		void ResumeUI();
		void SuspendUI();
		
		void Reset();
		
		string GetTerminalID();
		void PassAdminInfoAndVersionsToUI(AdminInfo adminInfo, Version serverVersion, Version clientVersion);
		
		bool DemoMode { get; set; }
		bool SimpleWorkTimeMode { get; set; }
		IMWServices GetOnlineServerServices(Uri serverURL, string accessToken, string serviceContext, string contextUser, string contextPassword, string language);
		
		void ShowInformationMessageBox(string message);
		void ShowInformationMessageBox(string message, Action innerDelegate);
		void ShowErrorMessageBox(string message);
		void ShowErrorMessageBox(string message, Action innerDelegate);
		void ShowWarningMessageBox(string message);
		void ShowWarningMessageBox(string message, Action innerDelegate);
		bool ShowYesNoMessageBox(string message);
		void ShowYesNoMessageBox(string message, Action innerDelegate);

		bool IsCustomizationDebugMode { get; }

		void SetServerNotification(BLServicesBaseInterfaces.IBLServerNotification serverNotification);
		
	}
	#endregion

	//basic types
	public enum SimpleChooserKind
	{
		/// <summary>
		/// Each kind names what the chooser list holds; Asset and Labor are opened from the
		/// start-job screen.
		/// </summary>
		Asset, 
		Labor,
		Resource,
		Warehouse,
		ServerInfo, 
		Company
	}

	//booking modes
	public enum BookingMode
	{
		/// <summary>
		/// Values are explicit: Partial 0, Start 1, Stop 2, View 3. RunningJobsEvents sets Partial
		/// for a break and Stop for a stop, and StartJobEvents sets Start.
		/// </summary>
		Partial = 0,
		Start = 1,
		Stop = 2,
		View = 3
	}
}
