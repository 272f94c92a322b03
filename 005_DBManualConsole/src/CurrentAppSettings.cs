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
		

		#endregion

		#region Private variables

		/// <summary>
		/// Starts as an empty project until a configuration file is opened.
		/// </summary>
		private static Project currentProject = new Project();

		#endregion
	}
}
