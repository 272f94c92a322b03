namespace DBManual.Constants
{
	/// <summary>
	/// Object type codes used by the templates; each is the code in the page names written for that
	/// kind of object (DBManual.U.&lt;table&gt;.html, DBManual.TR.&lt;trigger&gt;.html, ...).
	/// </summary>
	public sealed class DBObjectsType
	{
		private DBObjectsType()
		{
		}

		public const string U = "U";
		public const string V = "V";
		public const string P = "P";
		public const string TF = "TF";
		public const string PA = "PA";
		public const string TR = "TR";
	}
}
