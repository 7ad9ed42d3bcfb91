/*
 * Declares the event methods for stopping a job: validating the product quantity, submitting the
 * done values, cancelling with an answered button, and lifecycle hooks.
 */
namespace NorreRio.EventInterfaces
{
    public interface IStopJobEvents
    {
        void OnCancelAnswered(int button);
        void OnCancelPressed();
        /// <summary>
        /// All five values of the stop form arrive in one call, so the implementer sees them
        /// together.
        /// </summary>
        void OnDoneClick(decimal resourceQuantity, decimal productQuantity, decimal completion, bool isFinished, string comment);
        void OnLoad();
        void OnTimeOut();
        void OnUnload();
        void OnProductQtyValidating(decimal productQty);
    }
}
