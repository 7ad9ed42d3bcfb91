/*
 * Returns an operation's success flag with optional error and warning text.
 */
namespace BradeRex
{
    public class Response
    {
        public bool Result { get; set; }

        public string Error { get; set; }

		public string Warning { get; set; }

		public int BrokenOperations { get; set; }
    }
}
