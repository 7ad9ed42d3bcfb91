/*
 * Declares the custom-field contract, enums for menus, value and display types, message boxes,
 * unit alignment and ellipsizing, and the two delegate types used for custom events.
 */
using System;
using System.Collections.Generic;

namespace BXMobileClientFramework
{
    public interface ICustomControlField
    {
        string CustomFieldName { get; }

        object CustomValue { get; set; }

        bool IsCustomControl { get; set; }
    }

    public enum ImageType
    {
        Image,
        Ellipse,
        Rectangle,
        CheckMark,
        Cross,
        Details
    }

    public enum MenuType
    {
        /// <summary>
        /// ShowAlways is the kind the customization screen uses for its send-log menu item.
        /// </summary>
        ShowAlways,
        Hide,
        Search
    }

    public enum Types {
        String,
        Date,
        Time,
        Value,
        Measurement,
        Quantity,
        Percent,
        Price,
        Integer,
        Boolean,
        FileName,
        Folder,
        Image,
        Button,
    };

    // Display types
    public enum DisplayTypes
    {
        None,
        Address,
        GPSCoordinate,
        LinkToWeb,
        Telephone,
        Email,
        Photo,
        Signature
    }

    // the messageboxenum
    public enum MessageType
    {
        /// <summary>
        /// MessageBoxDialog maps each of these values to its header text and icon.
        /// </summary>
        Error,
        Warning,
        Information
    }

    // UoM alignment
    public enum UoMAlignment
    {
        None,
        Prefix,
        PrefixWithSpace,
        PostFix,
        PostFixWithSpace
    }

    // the direction the text is cut
    public enum Ellipsize
    {
        None,
        Begin,
        End
    }

    /// <summary>
    /// Handler for a named custom event: it receives the sender, the event name, the screen
    /// customization services and an action, and returns a bool.
    /// </summary>
    public delegate bool CustomEventHandlerDelegate(Object sender, string eventName, AppLogicBaseCustomization.IMScreenCustomizationServices targetScreen, Action innerDelegate);

    public delegate List<string> CustomInternalDataEventHandlerDelegate(Widgets.BXListView sender, string controlAndEventName);
}
