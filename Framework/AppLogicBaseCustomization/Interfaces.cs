// Contracts between screens, their events, the app logic and the customization engine.
using System;
using System.Collections.Generic;
using BxServiceCommon.Data;

namespace AppLogicBaseCustomization
{
	/// <summary>
	/// The manager reads field values and ExternalScreenFields to fill query parameters, and writes
	/// answers back by field name and clicks items by ID.
	/// </summary>
	public interface IMScreenCustomizationServices
	{
		string Id { get; }
		void SetupCustomization(PageCustomizationInfo customInfo, IMScreenCustomizationEvents screenEvents);
		void Customization_SetFieldValue(string screenFieldname, object value);
		Dictionary<string, object> Customization_GetFieldValues();
		void Customization_Click(string screenItemID);
		Dictionary<string, object> ExternalScreenFields { get; set; }
	}

	/// <summary>
	/// Customization_GetALObjectValues supplies app-logic values by name; in CreateRequest these
	/// override screen values with the same key.
	/// </summary>
	public interface IMScreenCustomizationEvents
	{
		bool Customization_Event(string screenID, string eventName, IMScreenCustomizationServices targetScreen, Action innerDelegate);
		Dictionary<string, object> Customization_GetALObjectValues(string screenID);
		List<string> Customization_InternalDataRepeaterEvent(string screenID, string eventName);
	}

	public interface ICustomServiceFunctions
	{
		CustomizationData GetCustomizationDataFromServer();
		UserQueryResults ExecuteUserQuery(UserQueryRequest uqparams);
	}

	/// <summary>
	/// Optional: the manager casts its ICustomServiceFunctions object to this interface only when a
	/// result asks for printing.
	/// </summary>
	public interface ICustomServicePrinting
	{
		UserPrintingResults UserPrinting(UserPrintingRequest printData);
	}
}
