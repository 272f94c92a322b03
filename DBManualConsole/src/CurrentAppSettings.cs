using DBManual.Projects;


namespace DBManualConsole
{
	/// <summary>
	/// Static holder for the project in use; the private constructor prevents instances.
	/// </summary>
	public sealed class CurrentAppSettings
	{

		#region Constructors

		private CurrentAppSettings()
		{
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Current project
		/// </summary>
		public static Project CurrentProject
		{
			get { return currentProject; }
			set{currentProject = value;}
		}

		/// <summary>
		/// Path of the help compiler for Compiled Html Files (set by the Options dialog)
		/// </summary>
		public static string ChmPath
		{
			get { return chmPath; }
			set { chmPath = value; }
		}


		#endregion

		#region Private variables

		/// <summary>
		/// Starts as an empty project until a configuration file is opened.
		/// </summary>
		private static Project currentProject = new Project();

		/// <summary>
		/// Starts at chmcmd, the HTML Help compiler of Debian's fp-utils.
		/// </summary>
		private static string chmPath = "/usr/bin/chmcmd";

		#endregion
	}
}
