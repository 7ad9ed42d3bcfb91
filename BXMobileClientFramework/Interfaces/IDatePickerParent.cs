/*
 * Callback that receives a date picker's chosen date together with its field id.
 */
using System;

namespace BXMobileClientFramework.Interfaces
{
   public interface IDatePickerParent
   {
       void SetDateFromDatePicker(string id, DateTime date);
   }
}
