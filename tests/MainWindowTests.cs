/*
 * Drives the program's windows and project saving. Form1 must refuse to start without a licence,
 * the new-project dialog must set the shared current project from its two combo boxes, and a saved
 * project must open again with the same database kind, template and settings.
 */
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using DBManual.Base;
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
				// The form is shown first because PerformClick raises Click only on a button that
				// can be selected, which a hidden form's button is not. The Controls lookups by
				// name return null, and so fail, if a control is renamed.
				form.Show();
				((ComboBox)form.Controls["cboDatabaseType"]).SelectedItem = "SqlServer2005";
				((ComboBox)form.Controls["cboTemplate"]).SelectedItem = "Compiled Html Files";
				((Button)form.Controls["btnOk"]).PerformClick();
			}
			// CurrentAppSettings.CurrentProject is static, so it outlives the disposed form and
			// other tests see it.
			Assert.IsType<SQLServer2005Database>(CurrentAppSettings.CurrentProject.CurrentDatabase);
			Assert.IsType<ChmTemplate>(CurrentAppSettings.CurrentProject.CurrentTemplate);
		}

		[Fact]
		public void ANewProjectSavedOpensAgainWithItsKindAndTemplate()
		{
			// Project takes the same kind and template strings that the dialog's lists offer.
			Project project = new Project("MsAccess", "Compiled Html Files");
			project.CurrentDatabase.Name = "Shop";
			project.CurrentTemplate.OutputDirectory = "out";
			string file = Path.GetTempFileName();
			Assert.True(project.Save(file));
			// It opens as the console opens it, with no error: SeeAlso, saved as its type's name, is
			// not read back.
			Project opened = new Project();
			string error = null;
			opened.OnError += delegate(object sender, DBDocumenterErrorEventArgs e) { error = e.Message; };
			opened.OpenProject(file);
			Assert.Null(error);
			Assert.IsType<MsAccessDatabase>(opened.CurrentDatabase);
			Assert.IsType<ChmTemplate>(opened.CurrentTemplate);
			Assert.Equal("Shop", opened.CurrentDatabase.Name);
			// A second round keeps the folder as the first save wrote it.
			Assert.True(opened.Save(file));
			// new Project(file) opens the file on construction, and after two saves the folder
			// must still equal the first project's "out".
			Assert.Equal(project.CurrentTemplate.OutputDirectory, new Project(file).CurrentTemplate.OutputDirectory);
		}
	}
}
