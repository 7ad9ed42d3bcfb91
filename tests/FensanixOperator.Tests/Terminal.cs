// Test harness: the server replacement in-process and the app on the device program, in a process of its own per run.
using System.Diagnostics;

namespace FensanixOperator.Tests
{
	/// <summary>
	/// Each instance owns a running stub server and a temp data directory. Runs on one instance
	/// share both, so configuration and login survive a restart of the device.
	/// </summary>
	public sealed class Terminal : IDisposable
	{
		public readonly StubServer.Server Server = StubServer.Server.Start();
		public readonly string Data = Directory.CreateTempSubdirectory("fensanix-device-").FullName;

		// Starts the app on the device, runs the commands and returns all that the device printed.
		public string Run(params string[] commands)
		{
			var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
			foreach (string arg in new[] { Path.Combine(AppContext.BaseDirectory, "Device.dll"), "--data", Data })
				start.ArgumentList.Add(arg);
			using var device = Process.Start(start);
			// Stderr is drained in the background while stdin is written and stdout read, so
			// neither pipe can fill and stall the device. Its text is appended after stdout.
			var error = device.StandardError.ReadToEndAsync();
			// The appended quit ends the device. Without it ReadToEnd would not return.
			foreach (string command in commands.Append("quit"))
				device.StandardInput.WriteLine(command);
			string output = device.StandardOutput.ReadToEnd();
			device.WaitForExit();
			return output + error.Result;
		}

		// The first start: the splash, then the configuration screen pointed at the server and its first company (with those switches clicked).
		public string[] Configure(params string[] switches) =>
			new[] { "wait 3", "type TextServerURL " + Server.Url, "click SelectorCompany", "item ListItems 0" }.Concat(switches).Concat(new[] { "click ButtonApply", "wait 1" }).ToArray();

		// Configure, then log in as the employee with that worker id.
		public string[] Login(string workerID) =>
			Configure().Concat(new[] { "type TextEmployeeID " + workerID, "click ButtonLogin", "wait 1" }).ToArray();

		// Logs in again on a device that is configured already; Next to the confirmation and Book.
		public static readonly string[] Again = { "wait 3", "type TextEmployeeID 1001", "click ButtonLogin", "wait 1" };
		public static readonly string[] Book = { "click ButtonNext", "wait 1", "click ButtonBook", "wait 1" };

		// Log in (configuring first, or again), start the operation (on the asset if given), stop it with that product quantity and press Next.
		public string[] Stop(string operation, string asset, int productQty, bool first = true) =>
			(first ? Login("1001") : Again).Concat(new[] { "type TextResource " + operation }).Concat(asset == null ? new string[0] : new[] { "type TextAsset " + asset })
				.Concat(new[] { "click ButtonStartJob", "wait 1", "item ListResources 0", "click ButtonStop", "wait 1", "type TextProductQty " + productQty, "click ButtonNext", "wait 1" }).ToArray();

		// What the device printed from the last time the marker (e.g. a screen's class) showed; the toasts' texts.
		public static string Last(string output, string marker) => output.Substring(output.LastIndexOf(marker));
		/// <summary>
		/// Keeps the text after the 7-character "toast: " prefix. TrimEnd drops a trailing carriage
		/// return.
		/// </summary>
		public static string[] Toasts(string output) =>
			output.Split('\n').Where(l => l.StartsWith("toast: ")).Select(l => l.Substring(7).TrimEnd()).ToArray();

		/// <summary>
		/// Run has waited for every device to exit, so the data directory can be deleted
		/// recursively.
		/// </summary>
		public void Dispose()
		{
			Server.Dispose();
			Directory.Delete(Data, true);
		}
	}
}
