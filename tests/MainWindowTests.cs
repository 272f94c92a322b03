using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using DBManual.Databases;
using DBManual.Projects;
using DBManual.Templates;
using DBManualConsole;
using Xunit;

namespace DBManual.Tests
{
	public class MainWindowTests
	{
		[Fact]
		public void Form1IsRefusedWithoutALicence()
		{
			Assert.Throws<LicenseException>(() => new Form1());
		}

		[Fact]
		public void NewMakesTheCurrentProjectFromTheChosenKindAndTemplate()
		{
			using (frmNew form = new frmNew())
			{
				form.Show();
				((ComboBox)form.Controls["cboDatabaseType"]).SelectedItem = "SqlServer2005";
				((ComboBox)form.Controls["cboTemplate"]).SelectedItem = "Compiled Html Files";
				((Button)form.Controls["btnOk"]).PerformClick();
			}
			Assert.IsType<SQLServer2005Database>(CurrentAppSettings.CurrentProject.CurrentDatabase);
			Assert.IsType<ChmTemplate>(CurrentAppSettings.CurrentProject.CurrentTemplate);
		}

		[Fact]
		public void ANewProjectSavedOpensAgainWithItsKindAndTemplate()
		{
			Project project = new Project("MsAccess", "Compiled Html Files");
			project.CurrentDatabase.Name = "Shop";
			project.CurrentTemplate.OutputDirectory = "out";
			string file = Path.GetTempFileName();
			Assert.True(project.Save(file));
			Project opened = new Project(file);
			Assert.IsType<MsAccessDatabase>(opened.CurrentDatabase);
			Assert.IsType<ChmTemplate>(opened.CurrentTemplate);
			Assert.Equal("Shop", opened.CurrentDatabase.Name);
			// A second round keeps the folder as the first save wrote it.
			Assert.True(opened.Save(file));
			Assert.Equal(project.CurrentTemplate.OutputDirectory, new Project(file).CurrentTemplate.OutputDirectory);
		}
	}
}
