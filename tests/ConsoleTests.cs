/*
 * Runs the built console program under mono from the repository root and checks what it prints:
 * help for a help, empty or unknown switch, a written page for the example project, and error text
 * without the success line for a missing project file or a database that can't be opened.
 */
using System.IO;
using DBManual.Projects;
using Xunit;

namespace DBManual.Tests
{
	public class ConsoleTests
	{
		private static string RunConsole(string argument)
		{
			// The program's path is quoted so that a root with spaces stays one argument. The
			// argument follows after a space, so an empty one leaves only a trailing space.
			return Repository.Run("mono", "\"" + Path.Combine(Repository.Root, "bin", "DBManualCs.exe") + "\" " + argument);
		}

		[Theory]
		[InlineData("/?")]
		[InlineData("")]
		[InlineData("/unknown")]
		public void HelpIsShownForHelpNoOrAnUnknownArgument(string argument)
		{
			string output = RunConsole(argument);
			Assert.Contains("DB Manual Help:", output);
			Assert.Contains("DBManualCs.exe /DCS:[fileName]", output);
		}

		[Fact]
		public void DocumentsTheDcsExample()
		{
			string output = RunConsole("/DCS:examples/SqlServer.dcs");
			Assert.Contains("Documentation created", output);
			Assert.True(File.Exists(Path.Combine(Repository.Root, "documentation", "SqlServer", "DBManual.U.Orders.html")));
		}

		[Fact]
		public void AMissingDcsIsReported()
		{
			string output = RunConsole("/DCS:examples/missing.dcs");
			Assert.Contains("An error occured while reading the database configuration file.", output);
			Assert.Contains("*** ERROR *** Filename examples/missing.dcs doesn't exist.", output);
			Assert.DoesNotContain("Documentation created", output);
		}

		[Fact]
		public void ADatabaseThatFailsIsReportedWithItsCause()
		{
			Project project = Repository.Open("SqlServer");
			// This relative path resolves against the root the program runs in. The file isn't
			// there, so opening the database fails.
			project.CurrentDatabase.DataSource = Path.Combine("stubs", "databases", "missing.sql");
			project.CurrentTemplate.OutputDirectory = Path.Combine(Path.GetTempPath(), "dbmanual-failing");
			// GetTempFileName creates an empty file, and Save then writes the changed project into
			// it.
			string file = Path.GetTempFileName();
			project.Save(file);
			string output = RunConsole("/DCS:" + file);
			Assert.Contains("*** ERROR ***", output);
			Assert.Contains("missing.sql", output);
			Assert.DoesNotContain("Documentation created", output);
		}
	}
}
