/*
 * Gives the Provider property a fixed drop-down list. BaseDatabase's constructor fills the shared
 * static list from the DatabaseTypes field names, and the converter reads that list on every
 * request.
 */
using System.ComponentModel;

namespace DBManual.Base
{	
	internal class HE_GlobalVars
	{
		internal static string[] _ListofRules;
	}

	public class DBDocRuleConverter:StringConverter
	{				
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context) 
		{
			return true;
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return true;
		}

		public override TypeConverter.StandardValuesCollection GetStandardValues(	ITypeDescriptorContext context) 
		{											
			// The list stays unset until a BaseDatabase has been constructed.
			return new StandardValuesCollection(HE_GlobalVars._ListofRules);
		}		
	}
}
