// Jobs J19 (simple work-time mode: Start Book, Book Hours) and J21 (automatic logout on idle time-out) through the device.
using Xunit;

using static FensanixOperator.Tests.Terminal;

namespace FensanixOperator.Tests
{
	/// <summary>
	/// Each test builds its own Terminal, so it gets a fresh stub server and an empty device data
	/// directory; every Run starts a new device process on that directory.
	/// </summary>
	public class WorkTimeAndTimeoutTests
	{
		// Switches simple work-time mode on in the configuration, logs in (no restart), picks 101-1 from the list and opens Book Hours.
		private static string[] BookHoursFor(Terminal t, params string[] more) =>
			t.Configure("click CheckSimpleWorkTimeMode").Concat(new[] { "type TextEmployeeID 1001", "click ButtonLogin", "wait 1",
				"pick TextResource", "item ListResources 1", "screen", "click ButtonBookHours" }).Concat(more).ToArray();

		/// <summary>
		/// Builds the steps for one picker: Time("SelectorTimeFrom", "8:00") gives "click
		/// SelectorTimeFrom", "type TimePicker 8:00", "click ButtonOK", while selectors whose name
		/// contains "Date" get the DatePicker instead.
		/// </summary>
		internal static string[] Time(string selector, string value) =>
			new[] { "click " + selector, "type " + (selector.Contains("Date") ? "DatePicker " : "TimePicker ") + value, "click ButtonOK" };

		[Fact]
		public void BookHoursPostsClosedTimeBookingAndReturnsToStartBook()
		{
			using var t = new Terminal();
			// 8:00 to 10:30 spans 2.5 h, which is checked as the job time on the device and as 150
			// minutes (2.5 × 60) in the server's booking.
			string output = t.Run(BookHoursFor(t, Time("SelectorTimeFrom", "8:00").Concat(Time("SelectorTimeTo", "10:30")).Concat(new[] {
				"type TextComment rework", "screen", "click ButtonNext", "click ButtonNext", "click ButtonNext", "screen", "click ButtonBook", "wait 1", "screen",
				"type TextResource 101-2", "type TextResource 101-0", "screen", "pick TextAsset", "screen", "up", "type TextAsset MC-LASER-1", "screen",
				"type TextResource 101-1", "click ButtonBookHours", "screen" }).ToArray()));
			// Everything before the first BookHoursScreen print, which is the Start Book screen
			// shown after 101-1 was picked.
			string picked = output.Split("BookHoursScreen")[0];
			Assert.Contains("StartBookScreen \"Book hours\"", picked);
			Assert.Contains("TextResource BXEditText \"101-1\"", picked);
			Assert.Contains("LabelAsset TextView \"Employee\"", picked);
			Assert.Contains("TextJobTime BXEditText \"2.5 h\"", output);
			Assert.Contains("JobConfirmationScreen", output);
			Assert.Contains("toast: 1 booking has been created.", output);
			string after = output.Substring(output.IndexOf("toast: 1 booking"));
			// Before the booking's toast the day total reads 0 h; after it, 2.5 h, so booking
			// updates the total.
			Assert.Contains("TextThisDay TextView \"0 h\"", output.Substring(0, output.IndexOf("toast: 1 booking")));
			Assert.Contains("StartBookScreen", after);
			Assert.Contains("TextThisDay TextView \"2.5 h\"", after);
			// A new operation drops the previous one's machines: 101-0 lists and takes its own lasers, not 101-2's press.
			string laser = after.Substring(after.IndexOf("\"101-0\""));
			// Before the asset chooser opens, the asset field is empty rather than keeping 101-2's
			// machine.
			Assert.Contains("TextAsset BXEditText \"\"", laser.Split("SimpleChooserScreen")[0]);
			Assert.Contains("[0] MC-LASER-1 | Laser Cutter 1\n  [1] MC-LASER-2 | Laser Cutter 2\n", laser);
			Assert.Contains("TextAssetDetails TextView \"Laser Cutter 1\"", laser);
			// Exactly one job may be closed; the tuple comparison then checks order resource,
			// times and comment together.
			var job = Assert.Single(t.Server.Store.Jobs, j => j.Status == "Closed");
			Assert.Equal(("101-1", TimeSpan.FromHours(8), TimeSpan.FromHours(10.5), "rework"), (job.ProductionOrderResourceID, job.TimeFrom, job.TimeTo, job.Comment));
			Assert.Equal(150, t.Server.Store.Data.Bookings.Single().Minutes);
		}

		[Fact]
		public void BookHoursRecomputesTimesAndRefusesNegativeQuantity()
		{
			using var t = new Terminal();
			string[] pickers = Time("SelectorDateFrom", "2026-03-02").Concat(Time("SelectorDateTo", "2026-03-03"))
				.Concat(Time("SelectorTimeFrom", "22:00")).Concat(Time("SelectorTimeTo", "6:00")).ToArray();
			string output = t.Run(BookHoursFor(t, pickers.Concat(new[] {
				"screen", "type TextJobTime 2.25", "screen", "type TextProductQty -1", "click ButtonNext", "screen" }).ToArray()));
			// Skip(1) drops what came before the first print, so each piece runs from one
			// BookHoursScreen print to the next; the toast from Next therefore lands in shown[^2].
			string[] shown = output.Split("BookHoursScreen").Skip(1).ToArray();
			// 22:00 on 03-02 to 6:00 on 03-03 crosses midnight and gives 8 h.
			Assert.Contains("TextJobTime BXEditText \"8 h\"", shown[^3]);
			Assert.Contains("TextResourceQty BXEditText \"8 h\" disabled", shown[^3]);
			Assert.Contains("SelectorDateTo BXItemSelector \"03/03/2026\"", shown[^2]);
			// Typing 2.25 h moves the end: 22:00 plus 2:15 is 00:15 on 03/03.
			Assert.Contains("SelectorTimeTo BXItemSelector \"00:15\"", shown[^2]);
			Assert.Contains("TextResourceQty BXEditText \"2.25 h\" disabled", shown[^2]);
			Assert.Contains("toast: Quantity must be non negative.", shown[^2]);
			// The negative quantity stopped the booking, so nothing reached the server.
			Assert.Empty(t.Server.Store.Postings);
		}

		[Fact]
		public void IdleTimeOutLogsOutAfterTheIdleTimeWithoutInput()
		{
			using var t = new Terminal();
			t.Server.Store.Data.Configuration.GlobalIdleTimeout = 60;
			// Typing between the two waits of 50 restarts the idle count, so neither gap reaches
			// 60; only the last gap, 50 + 15 = 65, does.
			string output = t.Run(t.Login("1001").Concat(new[] { "wait 50", "type TextResource 101-1", "wait 50", "screen", "wait 15", "screen" }).ToArray());
			// screens[^2] follows the print after the first 100 waited; screens[^1] follows the
			// final print.
			string[] screens = output.Split("StartJobScreen");
			Assert.DoesNotContain("session time expired", screens[^2]);
			Assert.Contains("toast: Anna Berger, your session time expired; you have been logged out.", screens[^1]);
			Assert.Contains("LoginScreen", screens[^1]);
			Assert.Contains("TextEmployeeID BXEditText \"\"", screens[^1]);
			// With a screen time-out of the same length both fall due together: one logout.
			t.Server.Store.Data.Configuration.GlobalScreenTimeout = 60;
			// The same data directory keeps the configuration, so Again logs in without
			// configuring.
			output = t.Run(Again.Concat(new[] { "wait 65", "screen" }).ToArray());
			// Exactly two toasts, the welcome and one expiry, show the two time-outs caused a
			// single logout.
			Assert.Equal(new[] { "Welcome, Anna Berger!", "Anna Berger, your session time expired; you have been logged out." }, Toasts(output));
			Assert.Contains("LoginScreen", Last(output, "session time expired"));
		}
	}
}
