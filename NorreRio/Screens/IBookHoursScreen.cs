/*
 * Declares the calls that fill and adjust an hours booking screen: resource and job information,
 * quantities, a date and time range, the day's minutes, comment, finished flag and completion
 * percentage, and hiding or disabling fields.
 */
namespace NorreRio.Screens
{
    using System;
    using AppLogicBaseCustomization;
    using AppLogicBaseInterfaces;
    using BradeRex;

    public interface IBookHoursScreen : IBXMWScreenBase, IMScreenServices, IMScreenCustomizationServices
    {
        void CloseScreen();
        void SetInformationFields(ProductionOrderResource resource, Job job);
        void SetResourceQty(decimal quantity);
        void SetProductQty(decimal quantity);
        /// <summary>
        /// Each bound is passed as a separate date and TimeSpan, so the caller splits the values
        /// before the call.
        /// </summary>
        void SetDateTimes(DateTime dateFrom, DateTime dateTo, TimeSpan timeFrom, TimeSpan timeTo);
        void SetThisDayField(Int32 minutes);
        void SetCommentField(string comment);
        void HideProductQtyField();
        void SetFinishedField(bool finished);
        void SetCompletionPercentageField(decimal percentage);
        void DisableResourceQtyField();
    }
}
