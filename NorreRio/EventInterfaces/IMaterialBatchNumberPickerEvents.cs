/*
 * Callbacks a material batch number picker raises: lifecycle, timeout, cancel, batch scans or
 * picks, quantity adds and updates, and processing the selection.
 */
namespace NorreRio.EventInterfaces
{
	/// <summary>
	/// Implemented by you.
	/// </summary>
	public interface IMaterialBatchNumberPickerEvents
	{
		void OnAddQuantity(decimal quantity);
		void OnBatchNumberScanned(string batchNumber);
		void OnLoad();
		void OnProcessSelectedNumbers();
		void OnSelectBatchNumber(BradeRex.SerialBatchNumber serialBatchItem);
		void OnTimeOut();
		void OnUnload();
		void OnUpdateQuantity(decimal quantity);
		void OnCancelPressed();
	}
}
