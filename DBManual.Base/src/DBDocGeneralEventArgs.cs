using System;

namespace DBManual.Base
{
    public class DBDocGeneralEventArgs : EventArgs
	{				
		private string _message;		

		//Basic event class to return a message (eg. For when an delegate is used to display messages).
		public string Message
		{
		   get{ return   _message  ;  }
		   // A null message is stored as an empty string, so Message is never null.
		   set{  _message = value == null ? "" : value;  }		
		}

		public DBDocGeneralEventArgs()
		{
			Message="";
		}
	}
}
