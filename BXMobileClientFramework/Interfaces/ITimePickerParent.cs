/*
 * Callbacks TimePickerDialog uses to return the chosen time, with or without a field id.
 */
using System;

namespace BXMobileClientFramework.Interfaces
{
    public interface ITimePickerParent
    {
        void SetTimeFromTimePicker(string id, TimeSpan time);
    }

    public interface ICustomTimePickerParent
    {
        void SetTimeFromTimePicker(TimeSpan time);
    }
}
