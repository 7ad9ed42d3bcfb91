// The library's Android resource ids, set by the app's Resource.UpdateIdValues.
namespace BxServiceClientLib
{
	public partial class Resource
	{
		public partial class String
		{
			public static int ApplicationName;
			public static int Hello;
		}
	}
}
