/*
 * These tests cover the running-jobs list, starting a setup or a job, the resource picker and the
 * chooser for machines or employees. Each test logs employee 1001 in, optionally changes the stub
 * server's jobs, operations or configuration first, and scripts taps, scans and picks. Assertions
 * read the screen dumps, the ordered toasts from Toasts, and the running jobs stored on the
 * server. After cuts the output from the first occurrence of a marker. Again starts a further
 * session on the same terminal and server.
 */
using BradeRex;
using StubServer;
using Xunit;

using static FensanixOperator.Tests.Terminal;

namespace FensanixOperator.Tests
{
	// Running jobs (J4), starting a setup (J5) or a job (J6), the resource picker (J7) and the machine/employee chooser (J8).
	public class StartJobTests
	{


		/// <summary>
		/// IndexOf returns -1 for a missing marker, and Substring then throws, so an absent marker
		/// fails the test.
		/// </summary>
		static string After(string output, string marker) => output.Substring(output.IndexOf(marker));

		[Fact]
		public void RunningJobsListsMyJobsAndSelectsByTapOrScan()
		{
			using var t = new Terminal();
			// The sequence starts 101-1, presses Stop with nothing selected, and opens the start
			// page from running jobs. There it presses the button labelled Cancel, starts 101-2,
			// and stops row 1 of the list.
			string output = t.Run(t.Login("1001").Concat(new[] { "type TextResource 101-1", "click ButtonStartJob", "wait 1", "click ButtonStop",
				"click ButtonStart", "screen", "click ButtonLogout", "click ButtonStart", "type TextResource 101-2", "click ButtonStartJob", "wait 1", "screen",
				"item ListResources 1", "click ButtonStop", "screen" }).ToArray());
			Assert.Contains("toast: Please select a resource first.", output);
			Assert.Contains("ButtonLogout BXButton \"Cancel\"", After(output, "StartJobScreen"));
			// The first row [1] exists only once two jobs run, so the list is cut from there.
			string list = After(output, "  [1] ");
			// The regex accepts any clock time and any text in the field between the order and the
			// labour count.
			Assert.Matches(@"\[0\] 101-1 \(ASSEMBLY - Assembly\) \| \d\d:\d\d \| #5,001 P-100 \(Gear Housing\) \| .+ \| Labor: 1 \| Start job \| Open 10 h", output);
			Assert.StartsWith("  [1] 101-2 (PRESS - Pressing) | ", list);
			// 2.5 h open minus 10 h already in jobs gives the shown -7.5 h unplanned.
			Assert.Contains("| Machine: MC-PRESS-1 | Start job | Open 2.5 h, in jobs 10, unplanned -7.5 h", list);
			Assert.Contains("StopJobScreen \"Complete job\"", list);
			Assert.Contains("TextResource TextView \"101-2 (PRESS - Pressing)\"", list);
			// Typing 101-1 on running jobs selects that job as a scan, clears the field, and Stop
			// then opens it.
			output = t.Run(Again.Concat(new[] { "type TextResource 101-1", "screen", "click ButtonStop", "screen" }).ToArray());
			Assert.Contains("TextResource BXEditText \"\"", After(output, "RunningJobsScreen"));
			Assert.Contains("TextResource TextView \"101-1 (ASSEMBLY - Assembly)\"", After(output, "StopJobScreen"));
		}

		[Fact]
		public void StartSetupOnAMachineShowsInRunningJobs()
		{
			using var t = new Terminal();
			string output = t.Run(t.Login("1001").Concat(new[] { "type TextResource 101-0", "type TextAsset MC-LASER-1", "click ButtonStartSetup", "wait 1", "screen" }).ToArray());
			Assert.Contains("toast: Booking successfully created.", output);
			Assert.Contains("| Machine: MC-LASER-1 | Start setup |", After(output, "RunningJobsScreen"));
			var job = t.Server.Store.Jobs.Single(j => j.Status == "Running");
			Assert.True(job.IsSetup);
			// Employee ID 1 is the logged-in 1001, the same employee the chooser lists as row 1.
			Assert.Equal(("101-0", "MC-LASER-1", 1), (job.ProductionOrderResourceID, job.MachineCode, job.EmployeeID));
		}

		[Fact]
		public void StartJobTakesOverThePrecreatedActivityOrCreatesANewOne()
		{
			using var t = new Terminal();
			// The operation's notes are shown as the comment on the start page.
			t.Server.Store.Data.Operations.Single(o => o.ID == "101-2").Notes = "Check the press tool";
			// 101-1-500 names operation 101-1 with the existing activity 500. Starting it modifies
			// that activity, while 101-2 has none and gets a new booking.
			string output = t.Run(t.Login("1001").Concat(new[] { "type TextResource 101-1-500", "screen", "click ButtonStartJob", "wait 1",
				"click ButtonStart", "type TextResource 101-2", "screen", "click ButtonStartJob", "wait 1", "screen" }).ToArray());
			Assert.Contains("TextResource BXEditText \"101-1-500\"\nTextResourceDetails TextView \"ASSEMBLY - Assembly\"\nTextProductionOrder TextView \"#5001: P-100 - Gear Housing\"\n"
				+ "LabelComment TextView \"Comment\"\nTextComment TextView \"Assemble the first two gear housings\"\nLabelAsset TextView \"Employee\"", output);
			// Toasts returns every toast in order, so no other toast may appear.
			Assert.Equal(new[] { "Welcome, Anna Berger!", "Booking has been modified.", "Booking successfully created." }, Toasts(output));
			Assert.Contains("LabelComment TextView \"Comment\"\nTextComment TextView \"Check the press tool\"", After(output, "\"101-2\""));
			Assert.Contains("  [1] 101-2 (PRESS - Pressing)", After(output, "  [0] 101-1 (ASSEMBLY - Assembly)"));
			var running = t.Server.Store.Jobs.Where(j => j.Status == "Running").OrderBy(j => j.ID).ToList();
			Assert.Equal(new[] { (500, "101-1", false), (running[1].ID, "101-2", false) }, running.Select(j => (j.ID, j.ProductionOrderResourceID, j.IsSetup)));
			// The new activity takes an ID above the existing 500.
			Assert.True(running[1].ID > 500);
		}

		[Fact]
		public void ResourcePickerFiltersFindsAndFillsTheResource()
		{
			using var t = new Terminal();
			// Activity 500 is dated today and 501 tomorrow, so the Today filter keeps only 500.
			t.Server.Store.Data.Jobs.Single(j => j.ID == 500).DateFrom = DateTime.Today;
			// Activity 501 belongs to employee 1 on 102-1, so it appears in the employee's task
			// list.
			t.Server.Store.Data.Jobs.Add(new StoredJob { ID = 501, ProductionOrderResourceID = "102-1", EmployeeID = 1, DateFrom = DateTime.Today.AddDays(1) });
			string output = t.Run(t.Login("1001").Concat(new[] { "type TextResource 101-2", "click ButtonStartJob", "wait 1", "click ButtonStart",
				"pick TextResource", "screen", "type TextFind laser", "screen", "type TextFind", "click CheckMyOpenJobs", "click ButtonRefresh", "screen",
				"click CheckMyOpenJobs", "click CheckMyTasks", "click ButtonRefresh", "screen", "click CheckMyTasks", "click CheckToday", "click ButtonRefresh", "screen",
				"item ListResources 0", "screen" }).ToArray());
			// Each picker dump becomes one string of rows. Substring(6, 5) takes the
			// five-character resource ID after "  [n] ", which holds only for single-digit row
			// indexes. The second pipe-separated field supplies the activity.
			string[] lists = output.Split("ResourcePickerScreen \"Resource picker\"").Skip(1).Select(s => string.Join(" ", s.Split('\n').Where(l => l.StartsWith("  [")).Select(l => l.Substring(6, 5) + l.Split('|')[1].Trim()))).ToArray();
			// The lists come in order. First is the full list of five operations plus activities
			// 500 and 501. Then come the "laser" search, my open jobs (only the running 101-2), my
			// tasks, and Today. Last is the list before row 0 is taken.
			Assert.Equal(new[] { "101-0Activity: - 101-1Activity: - 101-2Activity: - 102-0Activity: - 102-1Activity: - 101-1Activity: 500 102-1Activity: 501",
				"101-0Activity: -", "101-2Activity: -", "101-1Activity: 500 102-1Activity: 501", "101-1Activity: 500" }, lists);
			string start = output.Substring(output.LastIndexOf("StartJobScreen"));
			Assert.Contains("TextResource BXEditText \"101-1-500\"", start);
			Assert.Contains("TextComment TextView \"Assemble the first two gear housings\"", start);
		}

		[Fact]
		public void AssetChooserOffersTheMachinesOrEmployeesOfTheResource()
		{
			using var t = new Terminal();
			// Row 2 (101-2) fills its machine at once. Row 0 (101-0) offers two laser machines,
			// and row 1 is taken. Typing MC-PRESS-1 is refused for 101-0. Row 1 (101-1) offers
			// employees, and employee 2 is taken before starting.
			string output = t.Run(t.Login("1001").Concat(new[] { "pick TextResource", "item ListResources 2", "screen", "type TextResource", "pick TextResource", "item ListResources 0",
				"pick TextAsset", "screen", "item ListItems 1", "screen", "type TextAsset MC-PRESS-1", "screen",
				"type TextResource", "pick TextResource", "item ListResources 1", "pick TextAsset", "screen", "item ListItems 1", "screen", "click ButtonStartJob", "wait 1" }).ToArray());
			// Only output before the first chooser list is searched, showing that picking 101-2
			// filled its machine by itself.
			Assert.Contains("LabelAsset TextView \"Machine\"\nTextAsset BXEditText \"MC-PRESS-1\"", output.Substring(0, output.IndexOf("ListItems BXListView")));
			Assert.Contains("ListItems BXListView\n  [0] MC-LASER-1 | Laser Cutter 1\n  [1] MC-LASER-2 | Laser Cutter 2\n", output);
			Assert.Contains("LabelAsset TextView \"Machine\"\nTextAsset BXEditText \"MC-LASER-2\"\nTextAssetDetails TextView \"Laser Cutter 2\"", output);
			Assert.Contains("toast: Please select a valid asset code first.", output);
			// A refused asset code empties both the code and the details field.
			Assert.Contains("TextAsset BXEditText \"\"\nTextAssetDetails TextView \"\"", After(output, "toast: Please select a valid asset code first."));
			Assert.Contains("ListItems BXListView\n  [0] 1 | Anna Berger\n  [1] 2 | Jonas Keller\n", output);
			Assert.Contains("LabelAsset TextView \"Employee\"\nTextAsset BXEditText \"2\"\nTextAssetDetails TextView \"Jonas Keller\"", output);
			var job = t.Server.Store.Jobs.Single(j => j.Status == "Running");
			// The chosen employee is stored as the job's labour employee.
			Assert.Equal(("101-1", 2), (job.ProductionOrderResourceID, job.LaborEmpNum));
		}

		[Fact]
		public void StartChecksRefuseWithTheirMessages()
		{
			using var t = new Terminal();
			// With setup bookings off, Start Setup is refused before any other setup check.
			t.Server.Store.Data.Configuration.SetupBookingsEnabled = false;
			// A running setup on 101-2 by employee 2 blocks job starts on that resource for other
			// employees too.
			t.Server.Store.Data.Jobs.Add(new StoredJob { ID = 600, Status = "Running", IsSetup = true, ProductionOrderResourceID = "101-2", MachineCode = "MC-PRESS-1", EmployeeID = 2 });
			// The inputs, in order, are no resource, unknown operation 999-9, blocked 101-3 and
			// unknown activity 999. Then come a job on 101-0 that needs a setup, a setup while
			// setups are off, and 101-2 with an open setup. Last, 101-1 is started once and then
			// again.
			string output = t.Run(t.Login("1001").Concat(new[] { "click ButtonStartJob", "type TextResource 999-9", "type TextResource 101-3",
				"type TextResource 101-1-999", "type TextResource 101-0", "click ButtonStartJob", "click ButtonStartSetup", "type TextResource 101-2",
				"click ButtonStartJob", "type TextResource 101-1", "click ButtonStartJob", "wait 1", "click ButtonStart", "type TextResource 101-1", "click ButtonStartJob" }).ToArray());
			Assert.Equal(new[] { "Welcome, Anna Berger!", "Please type a valid resource ID first.", "No operation found for 999-9.", "Booking on resource 101-3 is not allowed.",
				"No activity found for key 999.", "Start setup is required before starting job.", "Setup bookings are not allowed.",
				"Please first close the setup job for this resource.", "Booking successfully created.", "You have already started this job on this asset." }, Toasts(output));
			// The refused attempts and the repeated 101-1 start leave exactly one running job for
			// employee 1.
			Assert.Single(t.Server.Store.Jobs, j => j.Status == "Running" && j.EmployeeID == 1);
		}
	}
}
