using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using DBManual.Projects;
using Xunit;

namespace DBManual.Tests
{
	/// <summary>
	/// The examples name their stand-in databases (stubs/databases) and the template files (bin)
	/// relative to the repository's root, so the tests run there, as the README's commands do.
	/// </summary>
	internal static class Repository
	{
		internal static readonly string Root = FindRoot();

		private static string FindRoot()
		{
			string directory = AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(Path.Combine(directory, "DBManual.sln")))
			{
				directory = Path.GetDirectoryName(directory.TrimEnd(Path.DirectorySeparatorChar));
			}
			Environment.CurrentDirectory = directory;
			return directory;
		}

		internal static Project Open(string example)
		{
			return new Project(Path.Combine(Root, "examples", example + ".dcs"));
		}

		/// <summary>
		/// Writes the project's documentation into a new folder, checks that every link of its pages
		/// reaches a written file, and returns the folder.
		/// </summary>
		internal static string Document(Project project)
		{
			string output = Path.Combine(Path.GetTempPath(), "dbmanual-" + Guid.NewGuid().ToString("N"));
			project.CurrentTemplate.OutputDirectory = output;
			project.CreateDocumentation();
			foreach (string page in Directory.GetFiles(output, "*.html"))
			{
				foreach (Match link in Regex.Matches(File.ReadAllText(page), "(?:href|src)=\"([^\"#:]+)\""))
				{
					Assert.True(File.Exists(Path.Combine(output, link.Groups[1].Value)), Path.GetFileName(page) + " links to a missing " + link.Groups[1].Value);
				}
			}
			return output;
		}

		internal static string Page(string folder, string name)
		{
			return File.ReadAllText(Path.Combine(folder, name));
		}

		/// <summary>
		/// Runs a program in the repository's root and returns what it printed.
		/// </summary>
		internal static string Run(string fileName, string arguments)
		{
			ProcessStartInfo start = new ProcessStartInfo(fileName, arguments);
			start.WorkingDirectory = Root;
			start.UseShellExecute = false;
			start.RedirectStandardOutput = true;
			start.EnvironmentVariables["MONO_IOMAP"] = "all";
			using (Process process = Process.Start(start))
			{
				string output = process.StandardOutput.ReadToEnd();
				process.WaitForExit();
				return output;
			}
		}
	}
}
