using Xunit;

namespace FensanixOperator.Tests
{
	public class StartTests
	{
		[Fact]
		public void FirstStartOpensConfigurationAndShowsConnectionError()
		{
			using var terminal = new Terminal();
			string output = terminal.Run("screen", "wait 3", "screen", "type TextServerURL http://127.0.0.1:9/", "click ButtonApply", "screen");
			Assert.Contains("SplashScreen", output);
			Assert.Contains("ConfigurationSubScreen", output);
			Assert.Contains("toast: ", output.Substring(output.IndexOf("ConfigurationSubScreen")));
			Assert.Contains("LoginScreen", output);
			Assert.Contains("Client: 01.00.00000", output);
		}
	}
}
