/*
 * Scripted terminal sessions run against a stub server whose seed customizes the start-job page,
 * and the tests check the text output and the server's stored state. Each test creates a Terminal,
 * runs login or configure commands followed by its own commands, and gets the whole session back
 * as one string of screen dumps, toasts, messages and intents. Assertions narrow that string with
 * Last, Substring/IndexOf or Split before matching. The last test edits the server data before
 * running, adding a login-page customization and user queries. This shows that custom fields,
 * events, Set rules and message placeholders all come from data.
 */
using BxServiceCommon.Data;
using StubServer;
using Xunit;

using static FensanixOperator.Tests.Terminal;

namespace FensanixOperator.Tests
{
	// The seed customizes StartJobScreen: custom fields, Load / TextResource_validate / ButtonStartJob_click / ButtonStartSetup_click user queries.
	public class CustomizationTests
	{

		[Fact]
		public void CustomFieldsAreShownAndTheirValuesGoWithThePageEvents()
		{
			// The using declaration disposes the terminal when the method ends, so every test gets
			// its own session and server store.
			using var t = new Terminal();
			// Typing 4 pieces and picking a check date through the date picker (confirmed with
			// ButtonOK) comes before the resource is typed. The validate event therefore receives
			// those values, which is why the toast reads "4 of 10 open, checked" with that date.
			// The two last picks tap static fields that raise intents.
			string output = t.Run(t.Login("1001").Concat(new[] { "screen", "type U_Pieces 4", "pick U_CheckDate", "type DatePicker 2026-03-02", "click ButtonOK",
				"type TextResource 101-1", "pick U_QAMail", "pick U_Hotline" }).ToArray());
			// The field list is checked only against the dump that Last returns for
			// StartJobScreen.
			string screen = Last(output, "StartJobScreen");
			// Each entry is field name, control type and, where given, the shown value; U_Remark
			// carries a value filled when the page loads, and U_Urgent starts switched off.
			foreach (string field in new[] { "U_Remark BXEditText \"Anna: 0 running\"", "U_Pieces BXEditText", "U_Weight BXEditText", "U_CheckDate BXItemSelector",
				"U_CheckTime BXItemSelector", "U_Urgent BXSwitch off", "U_QAMail BXStaticEditText \"qa@fensanix.example\"", "U_Plant BXStaticEditText" })
				Assert.Contains(field, screen);
			// U_ShiftNote is not a page field here; the last test types it on the External Screen
			// instead.
			Assert.DoesNotContain("U_ShiftNote", screen);
			// The assist menu entry stays out of the page without the CheckCustomization setting,
			// which only the last test turns on.
			Assert.DoesNotContain("Customization Assist", screen);
			// The picked date reaches the message with its midnight time part.
			Assert.Contains("toast: Assembly: 4 of 10 open, checked 2026-03-02T00:00:00.", output);
			// One tap (down and up) opens the mail and the dialer once each.
			Assert.Equal(1, output.Split("intent: android.intent.action.SEND qa@fensanix.example").Length - 1);
			// Splitting on the intent text yields one more part than it has occurrences, so 1
			// means the dialer intent was raised exactly once.
			Assert.Equal(1, output.Split("intent: android.intent.action.VIEW tel:+43 732 555 0100").Length - 1);
		}

		[Fact]
		public void CustomizedEventResultsStopOrContinueTheAction()
		{
			// A stopping result keeps the action from running, while a continuing or confirmed one
			// lets it go ahead.
			using var t = new Terminal();
			// The sequence runs in four rounds. First, 50 pieces are refused on 101-1, which has
			// 10 open. Second, 2 pieces with 120 kg meet the weight message, which Button1
			// dismisses. Third, 60 kg with the urgent switch on brings the urgent question, which
			// Button2 declines. Fourth, a second start is confirmed with Button1 and the job is
			// booked.
			string output = t.Run(t.Login("1001").Concat(new[] { "type U_Pieces 50", "type TextResource 101-1", "screen",
				"type U_Pieces 2", "type TextResource 101-1", "type U_Weight 120", "click ButtonStartJob", "click Button1", "screen",
				"type U_Weight 60", "click U_Urgent", "click ButtonStartJob", "click Button2", "click ButtonStartJob", "screen", "click Button1", "wait 1", "screen" }).ToArray());
			Assert.Contains("toast: Only 10 open on 101-1 Assembly, not 50.", output);
			// Only the output before the weight message is searched; an empty resource details
			// field there shows the refused validation left the resource unresolved.
			Assert.Contains("TextResourceDetails TextView \"\"", output.Substring(0, output.IndexOf("message: 120 kg")));
			Assert.Contains("message: 120 kg is over the 100 kg limit of Assembly.", output);
			// After the weight message the terminal still shows the start page, so that result
			// stopped the start.
			Assert.Contains("StartJobScreen", Last(output, "message: 120 kg"));
			Assert.Contains("message: Start 101-1 Assembly as an urgent job for Anna Berger?", output);
			Assert.Contains("RunningJobsScreen", Last(output, "Booking successfully created."));
			// Exactly one running job on 101-1 proves the declined urgent question booked nothing
			// and the confirmed one booked once.
			Assert.Single(t.Server.Store.Jobs, j => j.Status == "Running" && j.ProductionOrderResourceID == "101-1");
		}

		[Fact]
		public void EventResultAsksToPrintAndShowsThePrintingResult()
		{
			using var t = new Terminal();
			// Starting a setup on 101-0 with the urgent switch on makes the event ask to print;
			// Button1 confirms, and the booking then goes ahead.
			string output = t.Run(t.Login("1001").Concat(new[] { "type TextResource 101-0", "click U_Urgent", "click ButtonStartSetup", "click Button1", "wait 1", "screen" }).ToArray());
			Assert.Contains("message: Setup sheet for 101-0 requested. Printed on PRN-SHOP-1: Setup sheet 101-0 Laser cutting (0.5 h) for Anna Berger", output);
			// Assert.Single fails unless exactly one printout was stored, and returns it for the
			// printer check.
			var printout = Assert.Single(t.Server.Store.Data.Printouts);
			Assert.Equal("PRN-SHOP-1", printout.Printer);
			Assert.Contains("RunningJobsScreen", Last(output, "Booking successfully created."));
		}

		[Fact]
		public void CustomizationAssistShowsControlsAndEventsAndTheExternalScreenItsFields()
		{
			using var t = new Terminal();
			var data = t.Server.Store.Data;
			// The new LoginScreen page gets one custom field and two events, so the login screen
			// starts running user queries too.
			data.Customization.Pages.Add(new CustomizationPage { PageID = "LoginScreen", CustomFields = { new CustomScreenField { FieldName = "U_Shift", Label = "Shift", FieldType = "String" } },
				Events = { new CustomizedEvent { EventName = "Load" }, new CustomizedEvent { EventName = "ButtonLogin_click" } } });
			// Activate gets no matching user query, which must surface as the "is not defined"
			// toast rather than a null-reference failure.
			data.Customization.Pages.Single(p => p.PageID == "StartJobScreen").Events.Add(new CustomizedEvent { EventName = "Activate" });
			// A rule with only Set fills U_Shift when the login page loads.
			data.UserQueries.Add(new UserQuery { ID = "FensanixOperator_LoginScreen_Load", Rules = { new UserQueryRule { Set = { ["U_Shift"] = "Early shift" } } } });
			// The message placeholders take the field value and the employee's first name, giving
			// "Early shift: Anna checked in."
			data.UserQueries.Add(new UserQuery { ID = "FensanixOperator_LoginScreen_ButtonLogin_click", Rules = { new UserQueryRule { Result = "INFORMATION", Message = "{U_Shift}: {Employee.FirstName} checked in." } } });
			// Appending {U_Photo} to the last validate rule makes the later validate toast carry
			// the photo taken on the External Screen.
			data.UserQueries.Single(q => q.ID == "FensanixOperator_StartJobScreen_TextResource_validate").Rules.Last().Message += " {U_Photo}";
			// The session turns the assist on and logs in through the customized login screen. It
			// then opens the assist's Events view and sends the log, then types a note on the
			// External Screen and takes a photo on its Evidence tab. Finally it validates 101-1
			// and logs out.
			string output = t.Run(t.Configure("click CheckCustomization").Concat(new[] { "screen", "type TextEmployeeID 1001", "click ButtonLogin", "wait 1", "type U_Pieces 3", "screen",
				"menu Customization Assist", "screen", "menu Events", "screen", "menu Send log to support", "up", "menu External Screen", "type U_ShiftNote Night shift", "screen", "menu Evidence", "pick U_Photo", "screen",
				"menu General", "menu Evidence", "up",
				"type TextResource 101-1", "click ButtonLogout", "wait 1", "screen" }).ToArray());
			// Only output before the welcome toast is searched, proving Load filled U_Shift before
			// the login finished.
			Assert.Contains("U_Shift BXEditText \"Early shift\"", output.Substring(0, output.IndexOf("toast: Welcome")));
			// The INFORMATION result shows as a toast directly before the welcome toast.
			Assert.Contains("toast: Early shift: Anna checked in.\ntoast: Welcome, Anna Berger!", output);
			Assert.Contains("toast: Customization error: User query FensanixOperator_StartJobScreen_Activate is not defined.", output);
			// ButtonLogout_click is listed as off, so the logout goes through to the login screen.
			Assert.Contains("LoginScreen", Last(output, "toast: Goodbye, Anna Berger!"));
			Assert.DoesNotContain("Object reference", output);
			Assert.Contains("menu: Customization Assist | External Screen", output);
			string controls = Last(output, "CustomizationAssistScreen \"Customization for StartJobScreen\"");
			// The assist lists U_Pieces with its type and the value typed on the page.
			Assert.Contains("U_Pieces | Int32 | 3", output);
			Assert.Contains("[1.5] Employee.FirstName | String | Anna", output);
			Assert.Contains("FensanixOperator_StartJobScreen_ButtonStartJob_click | on", controls);
			Assert.Contains("FensanixOperator_StartJobScreen_ButtonLogout_click | off", controls);
			// The regex must match exactly once, so the validate event appears as a single row in
			// the controls list.
			Assert.Single(System.Text.RegularExpressions.Regex.Matches(controls, "_TextResource_validate \\|"));
			// Sending the log raises a mail intent and writes customizationassist.log under the
			// terminal's files folder, starting with the controls list.
			Assert.Contains("intent: android.intent.action.SEND support@mailhost.example", output);
			Assert.StartsWith("Customizable controls:", File.ReadAllText(Path.Combine(t.Data, "files", "customizationassist.log")));
			string external = Last(output, "CustomizationExternalDataScreen \"External Screen\"\ntabs: General | Evidence");
			Assert.Contains("U_ShiftNote BXEditText", output);
			Assert.Contains("U_Signature BXSignature", external);
			Assert.Contains("U_Photo BXPhoto", external);
			Assert.Contains("camera: photo_", output);
			// No date was picked in this session, so the validate toast reads "checked ." with
			// nothing between. The shift note typed on the External Screen follows, then the photo
			// as JSON from the {U_Photo} placeholder.
			Assert.Contains("toast: Assembly: 3 of 10 open, checked . Night shift {\"FileName\":", output);
			Assert.Contains("\"File\":\"/9j/2Q==\"", output);
		}
	}
}
