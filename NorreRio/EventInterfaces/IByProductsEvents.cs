/*
 * Callbacks a by-products screen raises: lifecycle, timeout, cancel and done, product scans, focus
 * changes, and adding or updating the selected item's quantity.
 */
namespace NorreRio.EventInterfaces
{
	/// <summary>
	/// Implemented by you.
	/// </summary>
	public interface IByProductsEvents
	{
		void OnAddSelectedItem(decimal quantity);

		void OnCancelPressed();
		void OnDonePressed();
		void OnFocusedProductChanged(BradeRex.JobProduct product);
		void OnLoad();
		void OnSerialBatchPressed();
		void OnTextProductScanned(string productCode);
		void OnTimeOut();
		void OnUnload();
		void OnUpdateSelectedItem(decimal quantity);
	}
}
