// Screen services every app screen offers to the app logic: timeouts, mode and state.
namespace AppLogicBaseInterfaces
{
	public enum ScreenMode
	{
	}

	public enum ScreenState
	{
	}

	public interface IMScreenServices
	{
		int IdleTimeoutInSeconds { get; set; }
		int ScreenTimeoutInSeconds { get; set; }
		ScreenMode ScreenMode { get; set; }
		ScreenState ScreenState { get; set; }
	}
}
