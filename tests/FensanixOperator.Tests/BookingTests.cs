/*
 * Drives the operator app through scripted terminal commands against the server replacement, then
 * checks both the printed screen dumps and the server's store. Started puts a running job straight
 * into the store with a start time in the past, so elapsed minutes on the screens are known in
 * advance. SkipAllDetails turns off the three detail screens, so Next on the stop screen leads
 * straight to the confirmation. Each test builds its own Terminal, disposed when the test ends,
 * adjusts the store or configuration, runs commands and asserts on jobs, postings and booked
 * minutes.
 */
using BradeRex;
using BxServiceCommon.Data;
using StubServer;
using Xunit;

using static FensanixOperator.Tests.Terminal;

namespace FensanixOperator.Tests
{
	// Stop, partial and confirmation of running jobs (J9, J10, J18), log out (J20) and quit (J22).
	public class BookingTests
	{
		// A job the employee started on the server that many minutes ago.
		static void Started(Terminal t, string operation, string machine, bool setup, int minutesAgo, int employee = 1)
		{
			// Date and Time split the UTC start moment into a day and a time of day, so a start
			// that crosses midnight lands on the previous day: 90 minutes before 00:30 gives
			// yesterday's date and 23:00.
			var at = DateTime.UtcNow.AddMinutes(-minutesAgo);
			t.Server.Store.CreateOrUpdateJob(new Job() { ProductionOrderResourceID = operation, MachineCode = machine, EmployeeID = employee,
				JobType = setup ? JobTypes.StartSetup : JobTypes.StartJob, Date = at.Date, Time = at - at.Date, IsNew = true });
		}

		static void SkipAllDetails(Terminal t)
		{
			var c = t.Server.Store.Data.Configuration;
			// The chained assignment sets all three skip flags to true at once.
			c.SkipProductSerialBatchQuantitiesScreen = c.SkipByProductQuantitiesScreen = c.SkipMaterialQuantitiesScreen = true;
		}


		[Fact]
		public void StopCompletesTheJob()
		{
			using var t = new Terminal();
			SkipAllDetails(t);
			Started(t, "101-2", "MC-PRESS-1", false, 90);
			// Employee 1 already has 90 minutes booked today, so once the 90-minute job is
			// stopped, MinutesOn must report 90 + 90 = 180.
			t.Server.Store.Data.Bookings.Add(new Booking() { EmployeeID = 1, Day = DateTime.UtcNow.Date, Minutes = 90 });
			// Adds an Integer custom field to the stop screen; the value typed into it later must
			// come back as a user field on the posting.
			t.Server.Store.Data.Customization.Pages.Add(new CustomizationPage { PageID = "StopJobScreen", CustomFields = { new CustomScreenField { FieldName = "U_Scrap", Label = "Scrap", FieldType = "Integer" } } });
			string output = t.Run(t.Login("1001").Concat(new[] { "item ListResources 0", "click ButtonStop", "wait 1", "type TextProductQty 2",
				"type TextComment done", "type U_Scrap 3", "screen", "click ButtonNext", "wait 1", "screen", "click ButtonBook", "wait 1", "screen" }).ToArray());
			// Every expected value follows from Started with 90 minutes: 90 min on the screen, and
			// 90 / 60 = 1.5 h as the disabled resource quantity.
			string stop = Last(output, "StopJobScreen");
			Assert.Contains("StopJobScreen \"Complete job\"", stop);
			Assert.Contains("TextMinutes TextView \"90 min\"", stop);
			Assert.Contains("TextThisDay TextView \"1.5 h\"", stop);
			Assert.Contains("TextProductPlannedQty TextView \"10 pcs\"", stop);
			Assert.Contains("TextResourceQty BXEditText \"1.5 h\" disabled", stop);
			string confirmation = Last(output, "JobConfirmationScreen");
			Assert.Contains("\"Complete job confirmation\"", confirmation);
			Assert.Contains("TextProductQty TextView \"2 pcs\"", confirmation);
			Assert.Contains("toast: Booking has been modified.", confirmation);
			Assert.Contains("StartJobScreen", confirmation);
			Assert.Equal("Closed", t.Server.Store.Jobs.Last().Status);
			var posted = t.Server.Store.Postings.Last();
			Assert.Equal(JobTypes.CompletedJob, posted.JobType);
			Assert.Equal(2, posted.MainProduct.CompletedQuantity);
			Assert.Equal(1.5m, posted.CompletedResourceQty);
			Assert.Equal("done", posted.Comment);
			// Names and Values are read as parallel lists, so the scrap value is found at the
			// index of its field name.
			Assert.Equal("3", posted.UserFields.Values[posted.UserFields.Names.IndexOf("U_Scrap")].ToString());
			Assert.Equal(180, t.Server.Store.MinutesOn(1, DateTime.UtcNow));
		}

		[Fact]
		public void PartialKeepsTheJobRunning()
		{
			using var t = new Terminal();
			SkipAllDetails(t);
			// A 30-minute job with no earlier booking, so the 30 minutes checked at the end can
			// only come from the partial posting.
			Started(t, "101-1", null, false, 30);
			string output = t.Run(t.Login("1001").Concat(new[] { "item ListResources 0", "click ButtonPartial", "wait 1", "type TextProductQty 1",
				"type TextCompletion 40", "click ButtonNext", "wait 1", "screen", "click ButtonBook", "wait 1", "screen", "item ListResources 0", "click ButtonPartial", "wait 1", "screen" }).ToArray());
			Assert.Contains("StopJobScreen \"Partial job\"", output);
			Assert.Contains("\"Partial job confirmation\"", output);
			Assert.Contains("Partial job", Last(output, "RunningJobsScreen"));
			// The partial flow is opened a second time, and the stop screen must then show the 40%
			// completion typed in the first pass.
			Assert.Contains("TextCompletion BXEditText \"40%\"", Last(output, "StopJobScreen"));
			var job = t.Server.Store.Jobs.Last();
			// The job stays Running after a partial booking, unlike the stop test, where it ends
			// Closed.
			Assert.Equal("Running", job.Status);
			Assert.Equal(JobTypes.PartialJob, job.LastJobType);
			Assert.Equal(1, t.Server.Store.Postings.Last().MainProduct.CompletedQuantity);
			Assert.Equal(30, t.Server.Store.MinutesOn(1, DateTime.UtcNow));
		}

		// "You have just finished the setup." answered Yes starts the job part; No goes back to Start job.
		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void CompletingSetupStartsTheJobPart(bool yes)
		{
			using var t = new Terminal();
			t.Server.Store.Data.Configuration.PreFillPlannedByProductQuantities = true;
			Started(t, "101-0", "MC-LASER-1", true, 20);
			string output = t.Run(t.Login("1001").Concat(new[] { "item ListResources 0", "click ButtonStop", "wait 1", "click ButtonNext", "wait 1",
				"screen", "click ButtonBook", "wait 1", yes ? "click Button1" : "click Button2", "wait 1", "screen" }).ToArray());
			Assert.Contains("\"Complete setup confirmation\"", output);
			// Everything after the setup message must show where the Yes or No answer led, with no
			// second confirmation screen.
			string answered = Last(output, "message: You have just finished the setup.");
			Assert.Contains(yes ? "RunningJobsScreen" : "StartJobScreen \"Start job\"", answered);
			Assert.DoesNotContain("JobConfirmationScreen", answered);
			var jobs = t.Server.Store.Jobs;
			Assert.Equal("Closed", jobs.Single(j => j.IsSetup).Status);
			// With Yes, exactly one non-setup job on the laser machine must be running; with No,
			// none.
			Assert.Equal(yes ? new[] { "MC-LASER-1" } : new string[0], jobs.Where(j => !j.IsSetup && j.Status == "Running").Select(j => j.MachineCode));
			// Completing only the setup must add nothing to the completed quantity of order 101.
			Assert.Equal(0, t.Server.Store.Data.ProductionOrders.Single(p => p.DocEntry == 101).CompletedQuantity);
			if (yes)
			{
				string running = Last(output, "RunningJobsScreen");
				Assert.Contains("101-0 (LASER - Laser cutting)", running);
				Assert.Contains("Start job", running);
			}
		}

		// Which screen Next opens by quantity and skip flags; Back on the confirmation posts nothing; with LogoutAfterBooking, Book ends on Login.
		[Fact]
		public void ChainOpensTheNextScreenBySkipFlags()
		{
			using var t = new Terminal();
			Started(t, "101-2", "MC-PRESS-1", false, 10);
			// The commands in login and next are reused across several runs on the same terminal
			// while the configuration changes between them.
			string[] login = Again.Concat(new[] { "item ListResources 0", "click ButtonStop", "wait 1" }).ToArray();
			string[] next = { "click ButtonNext", "wait 1", "screen" };
			Assert.Contains("ByProductsScreen", t.Run(t.Configure().Concat(login).Concat(next).ToArray()));
			// With no skip flag set, typing a product quantity of 2 makes Next open the serial
			// numbers screen instead of the by-products screen.
			Assert.Contains("ProductSerialNumbersScreen", t.Run(login.Append("type TextProductQty 2").Concat(next).ToArray()));
			var c = t.Server.Store.Data.Configuration;
			c.SkipProductSerialBatchQuantitiesScreen = true;
			Assert.Contains("ByProductsScreen", t.Run(login.Append("type TextProductQty 2").Concat(next).ToArray()));
			c.SkipByProductQuantitiesScreen = true;
			Assert.Contains("MaterialsScreen", t.Run(login.Concat(next).ToArray()));
			c.SkipMaterialQuantitiesScreen = c.LogoutAfterBooking = true;
			string output = t.Run(login.Concat(next).Concat(new[] { "click ButtonBack", "screen" }).Concat(next).Concat(new[] { "click ButtonBook", "wait 1", "screen" }).ToArray());
			Assert.Contains("JobConfirmationScreen", output);
			// Two lines below the first ButtonBook line, the dump taken after Back must begin with
			// the stop screen.
			Assert.StartsWith("StopJobScreen", output.Substring(output.IndexOf("ButtonBook BXButton")).Split('\n')[2]);
			Assert.Contains("LoginScreen", Last(output, "toast: Booking has been modified."));
			// The count of two is one posting more than the one found after the cancelled stop in
			// the next test, so Back added none and Book added one.
			Assert.Equal(2, t.Server.Store.Postings.Count);
		}

		// No row selected, a negative quantity, and Cancel answered No then Yes: nothing is posted.
		[Fact]
		public void StopRefusesAndCancelPostsNothing()
		{
			using var t = new Terminal();
			Started(t, "101-2", "MC-PRESS-1", false, 10);
			// ButtonStop is clicked once before a row is selected, to trigger the selection toast.
			string output = t.Run(t.Login("1001").Concat(new[] { "click ButtonStop", "item ListResources 0", "click ButtonStop", "wait 1",
				"type TextProductQty -1", "click ButtonNext", "wait 1", "click ButtonCancel", "click Button2", "screen", "click ButtonCancel", "click Button1", "wait 1", "screen" }).ToArray());
			Assert.Contains("toast: Please select a resource first.", output);
			Assert.Contains("toast: Quantity must be non negative.", output);
			Assert.Contains("message: This will cancel all of your work. Continue?", output);
			// The dump right after the first message line shows that answering No to the cancel
			// question keeps the stop screen open.
			Assert.StartsWith("StopJobScreen", output.Substring(output.IndexOf("message: ")).Split('\n')[1]);
			Assert.Contains("RunningJobsScreen", Last(output, "ButtonCancel BXButton"));
			// Exactly one posting must remain, so the cancelled stop added nothing.
			Assert.Single(t.Server.Store.Postings);
			Assert.Equal("Running", t.Server.Store.Jobs.Last().Status);
		}

		[Fact]
		public void LogoutFromRunningJobsAndStartJob()
		{
			using var t = new Terminal();
			Started(t, "101-2", "MC-PRESS-1", false, 10);
			// Employee 1001 has a running job and logs out from Running jobs; 1002 has none and
			// logs out from Start job.
			string output = t.Run(t.Login("1001").Concat(new[] { "screen", "click ButtonLogout", "wait 1", "screen",
				"type TextEmployeeID 1002", "click ButtonLogin", "wait 1", "screen", "click ButtonLogout", "wait 1", "screen" }).ToArray());
			Assert.Contains("RunningJobsScreen \"Running jobs\" \"Anna Berger - Fensanix Manufacturing Ltd.\"", output);
			Assert.Contains("toast: Goodbye, Anna Berger!", Last(output, "RunningJobsScreen"));
			Assert.Contains("LoginScreen \"Login\" \"Fensanix Manufacturing Ltd.\"\n", Last(output, "toast: Goodbye, Anna Berger!"));
			Assert.Contains("toast: Goodbye, Jonas Keller!", Last(output, "StartJobScreen"));
			Assert.Contains("LoginScreen", Last(output, "toast: Goodbye, Jonas Keller!"));
		}

		[Fact]
		public void QuitFromLoginCallsTheServer()
		{
			using var t = new Terminal();
			string output = t.Run(t.Configure().Concat(new[] { "screen", "back", "screen" }).ToArray());
			Assert.Contains("no window", Last(output, "LoginScreen"));
			// Back on the login screen closes the app and must reach the server's quit count
			// exactly once.
			Assert.Equal(1, t.Server.Store.Quits);
		}
	}
}
