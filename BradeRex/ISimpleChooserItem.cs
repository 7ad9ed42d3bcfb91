/*
 * Declares the code and display name that any pickable item must expose.
 */
namespace BradeRex
{
	public interface ISimpleChooserItem
	{
		string UICode { get; }
		string UIName { get; }
	}
}
