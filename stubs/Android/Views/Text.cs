// Stands in for the Android platform's Android.Text and Android.Text.Method.
using System;

namespace Android.Text
{
	[Flags]
	public enum InputTypes
	{
		ClassText = 0x1,
		ClassNumber = 0x2,
		ClassPhone = 0x3,
		TextVariationUri = 0x10,
		TextVariationWebEmailAddress = 0xd0,
		TextVariationPostalAddress = 0x70,
		TextVariationPassword = 0x80,
		NumberFlagSigned = 0x1000,
		NumberFlagDecimal = 0x2000
	}

	public class TextChangedEventArgs : EventArgs
	{
	}
}

namespace Android.Text.Method
{
	public interface IKeyListener { }

	public class DigitsKeyListener : Java.Lang.Object, IKeyListener
	{
		/// <summary>
		/// Ignores the accepted characters; Android limits input to them.
		/// </summary>
		public static DigitsKeyListener GetInstance(string accepted) { return new DigitsKeyListener(); }
	}
}
