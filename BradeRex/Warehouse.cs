/*
 * Pairs a warehouse code with its name and exposes both through the chooser interface.
 */
namespace BradeRex
{
	public class Warehouse : ISimpleChooserItem
	{
		public string Code { get; set; }

		public string Name { get; set; }

		#region ISimpleChooserItem Members

		public string UIName
		{
			get { return Name; }
		}

		public string UICode
		{
			get { return Code; }
		}

		#endregion
	}
}
