/*
 * Callbacks a job confirmation screen raises: lifecycle, timeout, cancel, done and a numbered
 * job-part button.
 */
namespace NorreRio.EventInterfaces
{
	/// <summary>
	/// Implemented by you.
	/// </summary>
	public interface IJobConfirmationEvents
	{
		void OnCancelPressed();
		void OnDonePressed();
		void OnLoad();
		void OnStartJobPart(int button);
		void OnTimeOut();
		void OnUnload();
	}
}
