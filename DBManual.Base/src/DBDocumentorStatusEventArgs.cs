namespace DBManual.Base
{
	public class DBDocumentorStatusEventArgs
	{				
		private string _message;		

		//Basic event class to return a message (eg. For when an delegate is used to display messages).
		public string Message
		{
		   get{ return   _message  ;  }
		   // A null message is stored as an empty string, so Message is never null.
		   set{  _message = value == null ? "" : value;  }		
		}

		public DBDocumentorStatusEventArgs()
		{
			Message="";
		}

		public DBDocumentorStatusEventArgs(string errorMessage)
		{
			Message=errorMessage;
		}
	}
}
