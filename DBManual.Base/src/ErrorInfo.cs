/*
 * Holds a read-only error code and message, replaced whole after each connection test.
 */
namespace DBManual.Base
{
	/// <summary>
	/// Basic error class
	/// </summary>
	public class ErrorInfo
	{
		private int errorNumber;
		private string errorDescription;

		public int ErrorNumber
		{
			get{ return errorNumber ;}
		}

		public string ErrorDescription
		{
			get{ return errorDescription ;}
		}

		public ErrorInfo()
		{
			// A zero number with empty text means no error.
			errorDescription="";
		}

		public ErrorInfo(int number,string description)
		{
			errorNumber=number;
			errorDescription=description;
		}
	}
}
