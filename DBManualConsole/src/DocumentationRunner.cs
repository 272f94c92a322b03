using System;
using DBManual.Base;
using DBManual.Projects;

namespace DBManualConsole
{
	class DocumentationRunner
	{


		[STAThread]
		static void Main(string[] args)
		{
			string commandString;
			if (System.Environment.GetCommandLineArgs().Length > 1)
			{
				// Index 0 of GetCommandLineArgs is the program name, so index 1 is the first user
				// argument and any further arguments are ignored.
				commandString = System.Environment.GetCommandLineArgs()[1];
				// The length check keeps Substring from throwing on a one-character argument; only
				// the first two characters are compared.
				if(commandString.Length >= 2 && commandString.Substring(0,2).ToUpper().Equals("/?"))
				{
					ShowHelp();
				}
				else if(commandString.Length >= 5 && commandString.Substring(0,5).ToUpper().Equals("/DCS:"))
				{
					//Open a DCS
					commandString = commandString.Substring(5, commandString.Length - 5);

					// A failure while loading the project lands in the catch below and prints the
					// message about the configuration file.
					try
					{
						// Handlers are attached before OpenProject loads the file into the
						// project, so the errors of loading and the status messages reach the
						// console.
						CurrentAppSettings.CurrentProject.OnError += new Project.ProjectErrorEventHandler(ErrorOccured);
						CurrentAppSettings.CurrentProject.OnStatusChanged += new Project.ProjectStatusEventHandler(StatusChanged);
						OpenProject(commandString);
						// Documentation runs only if the loaded file gave the database a non-empty
						// name.
						if(CurrentAppSettings.CurrentProject != null && CurrentAppSettings.CurrentProject.CurrentDatabase.Name.Length > 0)
						{
							System.Console.Write("Database configuration file: OK" + System.Environment.NewLine + 
								"Starting Creating documentation" +  System.Environment.NewLine +
								"..." + System.Environment.NewLine);
							// A failure while creating the documentation is shown with its own
							// message.
							try
							{
								CurrentAppSettings.CurrentProject.CreateDocumentation();
								System.Console.Write("Documentation created" + System.Environment.NewLine);
							}
							catch (Exception exc)
							{
								ErrorOccured(null, new DBDocumenterErrorEventArgs(exc.Message));
							}
						}
						else
						{
							System.Console.Write("An error occured while reading the database configuration file.");
						}
					}
					catch
					{
						System.Console.Write("An error occured while reading the database configuration file." + System.Environment.NewLine + 	
							"Please check if the dcs name and path are correct.");
					}
				}
				else
				{
					// Any argument that is neither /? nor /DCS: falls through to the help text.
					ShowHelp();
				}
			}
			else
			{
				ShowHelp();
			}
			//Show url
			System.Console.Write(System.Environment.NewLine + System.Environment.NewLine +
				"More info on www.product-info.example or send an email to support@product-info.example" +
				System.Environment.NewLine + System.Environment.NewLine);
		}

		private static void ShowHelp()
		{
			System.Console.Write("DB Manual Help:" + 
				System.Environment.NewLine + 
				"Copyright Northwind Labs" +
				System.Environment.NewLine +
				System.Environment.NewLine);
			System.Console.Write("/?\t\t: Show help file." + System.Environment.NewLine);
			System.Console.Write("/DCS:[fileName]\t: Database Configurartion Settings," +
				System.Environment.NewLine + 
				"\t\t: parameter needed to created the documentation." +
				System.Environment.NewLine);
			System.Console.Write("\t\t: [fileName]\tPath and file name of the DCS file.");
			System.Console.Write(System.Environment.NewLine + System.Environment.NewLine);
			System.Console.Write("Syntax:" + System.Environment.NewLine + "DBManualCs.exe /DCS:[fileName]");

			System.Console.Write(System.Environment.NewLine + System.Environment.NewLine);

		}

		#region Project Error event

		/// <summary>
		/// Method used to show when the project has an error
		/// </summary>
		/// <param name="sender">The sender object</param>
		/// <param name="e">The event arguments for the project error</param>

		protected static void ErrorOccured(Object sender, DBDocumenterErrorEventArgs e)
		{
			if( e != null && e.Message!=null )
			{
				AddToOutPutWindow("*** ERROR *** " + e.Message, false);
			}
		}

		#endregion

		#region Project Status changed event

		/// <summary>
		/// Method used to show the text when the project status is changed
		/// </summary>
		/// <param name="sender">The sender object</param>
		/// <param name="e">The event arguments for the project status change</param>

		protected static void StatusChanged(Object sender, DBDocumentorStatusEventArgs e)
		{
			if( e != null && e.Message != null )
			{
				AddToOutPutWindow(e.Message, false);
			}
		}

		#endregion

		#region Add to output window

		/// <summary>
		/// Every message is followed by an extra blank line; the DONE banner is never printed here
		/// because both callers pass false.
		/// </summary>
		private static void AddToOutPutWindow(string line, bool addDoneLine)
		{
			System.Console.WriteLine(line + System.Environment.NewLine);			
			if(addDoneLine) 
				System.Console.WriteLine("-------------------- DONE --------------------" + System.Environment.NewLine + System.Environment.NewLine);

		}


		#endregion

		#region Open project

		private static void OpenProject(string fileName)
		{
			// Loads the file into the shared project, whose handlers then receive its errors.
			CurrentAppSettings.CurrentProject.OpenProject(fileName);
		}


		#endregion
	}
}
