/*
 * Pairs a database name with a company name and exposes them as the code and display name that a
 * chooser shows.
 */
namespace BradeRex
{
    public class Company : ISimpleChooserItem
    {
       
		public string DatabaseName { get; set; }

        public string CompanyName { get; set; }

        #region ISimpleChooserItem Members

        public string UICode
        {
            get { return DatabaseName; }
        }

        public string UIName
        {
            get { return CompanyName; }
        }

        #endregion
    }
}
