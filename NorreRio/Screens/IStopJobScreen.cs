/*
 * Declares the calls on a stop job screen, which is also an IMessageBoxParent: the caption,
 * resource and job information with total minutes, quantities, the day's minutes, the comment, and
 * hiding or disabling fields.
 */
namespace NorreRio.Screens
{
    using System;
    using AppLogicBaseCustomization;
    using AppLogicBaseInterfaces;
    using BradeRex;

    public interface IStopJobScreen : IBXMWScreenBase, IMScreenServices, IMScreenCustomizationServices, IMessageBoxParent
    {
        void CloseScreen();
        void SetCaption(string caption);
        /// <summary>
        /// Unlike IBookHoursScreen.SetInformationFields, this one also takes totalMinutes, though
        /// both share the quantity, day and comment setters.
        /// </summary>
        void SetInformationFields(ProductionOrderResource resource, Job job, Int32 totalMinutes);
        void DisableResourceQtyField();
        void DisableControlsInViewMode();
        void SetResourceQty(decimal quantity);
        void SetProductQty(decimal quantity);
        void HideProductQtyField();
        void SetThisDayField(Int32 minutes);
        void SetCommentField(string comment);
    }
}
