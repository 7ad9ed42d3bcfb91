// Jobs J1-J3 on the device against the server replacement: start and connect, configure the terminal, log in; their checked mistakes.
using System.Text.RegularExpressions;
using Xunit;

using static FensanixOperator.Tests.Terminal;

namespace FensanixOperator.Tests
{
	public class ConnectAndLoginTests
	{

		[Fact]
		public void StartConnectsAndLoginShowsVersionsAndCompany()
		{
			using var t = new Terminal();
			// Applying an address where no broker answers must leave the configuration screen open
			// with only the connection-failure toast.
			string output = t.Run("wait 3", "screen", "type TextServerURL http://127.0.0.1:9/", "click ButtonApply");
			Assert.StartsWith("ConfigurationSubScreen \"Configuration\"", output);
			Assert.Equal(new[] { "Connection could not be established to the Service Broker. Either it is not running or the application is not configured. "
				+ "Please run the configuration tool and/or check if the Service Broker has been started." }, Toasts(output));
			// Once configured, the next run must show the splash screen first and reach the login
			// screen after the wait.
			t.Run(t.Configure());
			output = t.Run("screen", "wait 3", "screen");
			Assert.StartsWith("SplashScreen", output);
			Assert.Contains("LoginScreen \"Login\" \"Fensanix Manufacturing Ltd.\"", output);
			Assert.Contains("TextVersions TextView \"Client: 01.00.00000\\nServer: 01.00.00003.0\"", output);
			Assert.Empty(Toasts(output));
		}

		[Fact]
		public void ConfigureByDiscoveryAndCompanyChooserSurvivesRestart()
		{
			using var t = new Terminal();
			string output = t.Run("wait 3", "menu Discover", "screen", "item ListItems 0", "screen",
				"type TextServerURL " + t.Server.Url, "click SelectorCompany", "screen", "item ListItems 1", "menu Send log to support", "click ButtonApply", "wait 3", "screen");
			Assert.Contains("] " + t.Server.Url + " | Fensanix Service Broker", output);
			// The address listed as entry [0] of the discovery list must be the one placed into
			// TextServerURL when that entry was picked.
			string first = Regex.Match(output, @"\[0\] (\S+) \| Fensanix Service Broker").Groups[1].Value;
			Assert.Contains("TextServerURL BXEditText \"" + first + "\"", output);
			Assert.Contains("[1] SBO_FENSANIX_TEST | Fensanix Test Company", output);
			Assert.Contains("LoginScreen \"Login\" \"Fensanix Test Company\"", output);
			Assert.Contains("intent: android.intent.action.SEND", output);
			// The log file is read from the terminal's data folder to check its header.
			Assert.StartsWith("Fensanix Operator Error Log", File.ReadAllText(Path.Combine(t.Data, "files", "FensanixOperator.log")));

			// A new run on the same terminal must keep the company chosen earlier.
			string restart = t.Run("wait 3", "type TextEmployeeID 1002", "screen");
			Assert.Contains("LoginScreen \"Login\" \"Fensanix Test Company\"", restart);
			Assert.Contains("TextEmployeeName TextView \"Jonas Keller\"", restart);
		}

		[Fact]
		public void LoginOpensStartJobOrRunningJobs()
		{
			using var t = new Terminal();
			string output = t.Run(t.Configure().Concat(new[] { "type TextEmployeeID 1001", "screen", "click ButtonLogin", "wait 1", "screen" }).ToArray());
			Assert.Contains("TextEmployeeName TextView \"Anna Berger\"", output);
			Assert.Equal(new[] { "Welcome, Anna Berger!" }, Toasts(output));
			Assert.Contains("StartJobScreen", output);

			// Marking job 500 as Running is enough to send the same employee to Running jobs at
			// the next login.
			t.Server.Store.Data.Jobs.Single(j => j.ID == 500).Status = "Running";
			output = t.Run(Again.Append("screen").ToArray());
			Assert.Contains("RunningJobsScreen", output);
			Assert.DoesNotContain("StartJobScreen", output);
		}

		[Fact]
		public void LoginRefusesUnknownNonTerminalAndMissingEmployee()
		{
			using var t = new Terminal();
			// An empty ID, an unknown ID, an employee who is not in manufacturing, a valid ID and
			// an empty ID again, each in turn; the valid ID adds no toast.
			string output = t.Run(t.Configure().Concat(new[] { "click ButtonLogin", "type TextEmployeeID 9999", "screen",
				"type TextEmployeeID 1003", "type TextEmployeeID 1002", "type TextEmployeeID ", "screen", "click ButtonLogin", "screen" }).ToArray());
			Assert.Equal(new[] { "Please type a valid employee ID first.", "No employee found for ID 9999.",
				"Lena Vogt is not a manufacturing employee.", "Please type a valid employee ID first." }, Toasts(output));
			Assert.Contains("TextEmployeeID BXEditText \"\"\nTextEmployeeName TextView \"\"", output.Substring(output.LastIndexOf("LoginScreen")));
		}

		[Fact]
		public void ServerOfAnotherVersionIsRefused()
		{
			using var t = new Terminal();
			t.Server.Store.Data.AdminInfo.ServerVersionMinor = 1;
			string message = "Server version (1.1.3.0) is not compatible with client version (1.0.0)";
			Assert.Equal(new[] { message }, Toasts(t.Run(t.Configure())));
			string restart = t.Run("wait 3", "screen");
			Assert.Equal(new[] { message }, Toasts(restart));
			Assert.Contains("ConfigurationSubScreen", restart);
		}
	}
}
