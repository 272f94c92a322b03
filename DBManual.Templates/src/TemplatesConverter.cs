using System;
using System.ComponentModel;

namespace DBManual.Templates
{
	/// <summary>
	/// Use this Converter to display the template settings in design mode.
	/// </summary>
	public class TemplatesConverter : ExpandableObjectConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			return "Template info";
		}
	}
}
