/*
 * Callbacks a book-hours screen raises: load, unload, cancel, submitting a booking, and validation
 * of entered dates, times, job time and product quantity.
 */
using System;

namespace NorreRio.EventInterfaces
{
	/// <summary>
	/// Implemented by you.
	/// </summary>
	public interface IBookHoursEvents
	{
		void OnLoad();
		void OnUnload();

		void OnCancelPressed();
		/// <summary>
		/// Here timeTo comes before timeFrom, the reverse of the order in OnDateTimeValidating.
		/// </summary>
		void OnNextPressed(decimal productQuantity, decimal resourceQuantity, DateTime date, TimeSpan timeTo, TimeSpan timeFrom, int jobTime, decimal completionRatio, bool isFinished, string comment);
		void OnDateTimeValidating(DateTime dateFrom, DateTime dateTo, TimeSpan timeFrom, TimeSpan timeTo);
		void OnJobTimeValidating(DateTime dateFrom, TimeSpan timeFrom, int jobTime);
		void OnTextDateFromValidating(DateTime date);
		void OnProductQtyValidating(decimal productQty);
	}
}
