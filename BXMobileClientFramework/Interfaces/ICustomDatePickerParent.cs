/*
 * Callback that receives a date picker's chosen date, with no field id.
 */
using System;

namespace BXMobileClientFramework.Interfaces
{
    public interface ICustomDatePickerParent
    {
        void SetDateFromDatePicker(DateTime date);
    }
}
