/*
 * Describes a stock item with serial, batch and stock details, and shows its code and name through
 * the chooser interface.
 */
namespace BradeRex
{
	public class Item : ISimpleChooserItem
	{
		public string Code { get; set; }

		public string Name { get; set; }

		public bool IsSerial { get; set; }

		public bool IsBatch { get; set; }

		public string UoM { get; set; }

		public string DefaultWarehouseCode { get; set; }

		public int InStock { get; set; }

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
