// A scalar service result travelling as a JSON object {"Value": ...}.
namespace BxServiceCommon.Data
{
	public class Variant<T>
	{
		public T Value { get; set; }

		public Variant(T value)
		{
			Value = value;
		}

		public static implicit operator T(Variant<T> variant)
		{
			return variant == null ? default(T) : variant.Value;
		}
	}
}
