/*
 * Builds a compiled help file for a database in three steps that must run in order. First, an
 * MsdnTemplate with the same settings runs Create on the database in the same output directory.
 * Next, a help project file and a contents file are written next to that output, the contents
 * listing tables, views and stored procedures under a root entry for the database. Last, the
 * external compiler at ChmPath is run on the project, and Create returns only once it has exited.
 * Status messages from the inner template are passed on to this template's own listeners.
 */
using System;
using System.Data;
using System.IO;
using DBManual.Base;
using DBManual.Databases;
using BaseDatabase = DBManual.Databases.BaseDatabase;
using System.Diagnostics;
using System.Web;

namespace DBManual.Templates
{
	public class ChmTemplate:BaseTemplate
	{
	
		/// <summary>
		/// Left empty; this template writes only the project and contents files itself and leaves
		/// everything else to the MsdnTemplate it runs.
		/// </summary>
		protected override void CopyDefaultFiles()
		{
			
		}

		public override void Create(BaseDatabase currentDatabase)
		{
			#region Create main Documentation
			// Every setting except ChmPath is copied, so the inner run writes to the same
			// directory with the same sections on or off.
			MsdnTemplate oMsdnTemplate = new MsdnTemplate();
			oMsdnTemplate.CopyrightHref=this.CopyrightHref;
			oMsdnTemplate.CopyrightText=this.CopyrightText;
			oMsdnTemplate.FeedbackEmailAddress=this.FeedbackEmailAddress;
			oMsdnTemplate.isEvaluationVersion=this.isEvaluationVersion;
			oMsdnTemplate.OutputDirectory=this.OutputDirectory;
			oMsdnTemplate.ShowFunctions=this.ShowFunctions;
			oMsdnTemplate.ShowPackages=this.ShowPackages;
			oMsdnTemplate.ShowStoredProcedures=this.ShowStoredProcedures;
			oMsdnTemplate.ShowTables=this.ShowTables;
			oMsdnTemplate.ShowViews=this.ShowViews;
			oMsdnTemplate.StartupPath=this.StartupPath;
			oMsdnTemplate.Template=this.Template;
			oMsdnTemplate.Title=this.Title;
			// Subscribed before Create so that messages raised during the inner run are relayed
			// through StatusChanged.
			oMsdnTemplate.OnStatusChange += new DBDocumenterStatusEventHandler(this.StatusChanged);
			oMsdnTemplate.Create(currentDatabase);
			#endregion

			#region Create CHM Project File 
			// Named after the database, so a database called Sales gives Sales.hhp, compiled to
			// Sales.chm; an existing file is overwritten.
			StreamWriter textfile = new StreamWriter(this.OutputDirectory + currentDatabase.Name + ".hhp", false);
            textfile.WriteLine("[OPTIONS]");
			textfile.WriteLine("Compatibility=1.1 or later");
			textfile.WriteLine("Compiled file=" + currentDatabase.Name + ".chm");
			// Both names are relative to the output directory, which the compiler uses as its
			// working directory; the contents file is the one written below.
			textfile.WriteLine("Contents file=TableofContents.hhc");
			textfile.WriteLine("Default topic=DBManual.html");
			textfile.WriteLine("Display compile progress=No");
			textfile.WriteLine("Title=" + currentDatabase.Name);
			textfile.WriteLine("");
			textfile.WriteLine("");
			textfile.WriteLine("[INFOTYPES]");
			textfile.Close();
			#endregion

			#region Create Table of Contents
			DataSet dsDocumentData;

			// The contents file is written inside try/finally, so it is closed even when a
			// database query throws.
			textfile = new StreamWriter(this.OutputDirectory + "TableofContents.hhc", false);
			try
			{
				textfile.WriteLine("<!DOCTYPE HTML PUBLIC \"-//IETF//DTD HTML//EN\">");
				textfile.WriteLine("<HTML><HEAD></HEAD><BODY>");
				textfile.WriteLine("<OBJECT type=\"text/site properties\">");
				textfile.WriteLine(" <param name=\"ImageType\" value=\"Folder\">");
	            textfile.WriteLine("</OBJECT>");
				textfile.WriteLine("<ul>"); 
				textfile.WriteLine("<LI> <OBJECT type=\"text/sitemap\">");
				textfile.WriteLine("<param name=\"Name\" value=\"" + HttpUtility.HtmlAttributeEncode(currentDatabase.Name) + "\">");
				textfile.WriteLine("<param name=\"Local\" value=\"DBManual.html\">");
				textfile.WriteLine("</OBJECT>");
				textfile.WriteLine("<ul>"); 

				#region Tables
				if(this.ShowTables)
				{
					// The type codes U, V and P are passed for the Tables, Views and Stored
					// Procedures sections; only the first table of the result and its OBJECT_Name
					// column are read.
					dsDocumentData=currentDatabase.GetDatabaseObjects("U");
					// A null result, a result with no tables or a first table with no rows writes
					// no heading and no nested list for the section.
					if(dsDocumentData != null && dsDocumentData.Tables.Count!=0 && dsDocumentData.Tables[0].Rows.Count!=0)
					{
						textfile.WriteLine("<LI><OBJECT type=\"text/sitemap\">");
						textfile.WriteLine("<param name=\"Name\" value=\"Tables\">");
						textfile.WriteLine("<param name=\"Local\" value=\"DBManual.Tables.html\">");
						textfile.WriteLine("</OBJECT>");
						textfile.WriteLine("<ul>"); 


						for (int i = 0; i < dsDocumentData.Tables[0].Rows.Count; i++)
						{
							textfile.WriteLine("<LI><OBJECT type=\"text/sitemap\">");
							// The name is encoded for the attribute, so a double quote in an object name
							// stays inside the value.
							textfile.WriteLine("<param name=\"Name\" value=\"" + HttpUtility.HtmlAttributeEncode(dsDocumentData.Tables[0].Rows[i]["OBJECT_Name"].ToString()) + "\">");
							// Spaces are removed only from the link target. For example, Order
							// Details is shown as Order Details but links to
							// DBManual.U.OrderDetails.html.
							textfile.WriteLine("<param name=\"Local\" value=\"DBManual.U." + HttpUtility.HtmlAttributeEncode(dsDocumentData.Tables[0].Rows[i]["OBJECT_Name"].ToString().Replace(" ", "")) + ".html\">");
							textfile.WriteLine("</OBJECT>");
						}
						textfile.WriteLine("</ul>" + Environment.NewLine); 
					}
					// Disposed whether or not the section was written.
					if (dsDocumentData!=null) dsDocumentData.Dispose();
				}
				#endregion

				#region Views
				// Same layout as the tables section, with V in the link names.
				if(this.ShowViews)
				{
					dsDocumentData=currentDatabase.GetDatabaseObjects("V");
					if(dsDocumentData != null && dsDocumentData.Tables.Count != 0 && dsDocumentData.Tables[0].Rows.Count != 0)
					{
						textfile.WriteLine("<LI><OBJECT type=\"text/sitemap\">");
						textfile.WriteLine("<param name=\"Name\" value=\"Views\">");
						textfile.WriteLine("<param name=\"Local\" value=\"DBManual.Views.html\">");
						textfile.WriteLine("</OBJECT>");
						textfile.WriteLine("<ul>"); 

						for (int i = 0; i < dsDocumentData.Tables[0].Rows.Count; i++)
						{
							textfile.WriteLine("<LI><OBJECT type=\"text/sitemap\">");
							textfile.WriteLine("<param name=\"Name\" value=\"" + HttpUtility.HtmlAttributeEncode(dsDocumentData.Tables[0].Rows[i]["OBJECT_Name"].ToString()) + "\">");
							textfile.WriteLine("<param name=\"Local\" value=\"DBManual.V." + HttpUtility.HtmlAttributeEncode(dsDocumentData.Tables[0].Rows[i]["OBJECT_Name"].ToString().Replace(" ", "")) + ".html\">");
							textfile.WriteLine("</OBJECT>");
						}
						textfile.WriteLine("</ul>" + Environment.NewLine); 
					}
					if (dsDocumentData!=null) dsDocumentData.Dispose();
				}
				#endregion

				#region Stored Procedures
				// Same layout again, with P in the link names. Functions and packages get no
				// contents section even when their flags are on, although the flags are passed to
				// the inner template.
				if(this.ShowStoredProcedures)
				{
					dsDocumentData=currentDatabase.GetDatabaseObjects("P");
					if(dsDocumentData != null && dsDocumentData.Tables.Count != 0 && dsDocumentData.Tables[0].Rows.Count != 0)
					{
						textfile.WriteLine("<LI><OBJECT type=\"text/sitemap\">");
						textfile.WriteLine("<param name=\"Name\" value=\"Stored Procedures\">");
						textfile.WriteLine("<param name=\"Local\" value=\"DBManual.StoredProcedures.html\">");
						textfile.WriteLine("</OBJECT>");
						textfile.WriteLine("<ul>"); 

						for (int i = 0; i < dsDocumentData.Tables[0].Rows.Count; i++)
						{
							textfile.WriteLine("<LI><OBJECT type=\"text/sitemap\">");
							textfile.WriteLine("<param name=\"Name\" value=\"" + HttpUtility.HtmlAttributeEncode(dsDocumentData.Tables[0].Rows[i]["OBJECT_Name"].ToString()) + "\">");
							textfile.WriteLine("<param name=\"Local\" value=\"DBManual.P." + HttpUtility.HtmlAttributeEncode(dsDocumentData.Tables[0].Rows[i]["OBJECT_Name"].ToString().Replace(" ", "")) + ".html\">");
							textfile.WriteLine("</OBJECT>");
						}
						textfile.WriteLine("</ul>" + Environment.NewLine); 
					}
					if (dsDocumentData!=null) dsDocumentData.Dispose();
				}
				#endregion

				// This closes the list opened under the root entry, then the root list.
				textfile.Write("</ul>");
				textfile.Write("</ul>");
				textfile.Write("</body></html>");
			}
			finally
			{
				textfile.Close();
			}
			#endregion
			
			#region Compile
			using (Process compiler = new Process())
			{
				// The working directory is the output directory, so the relative names in the
				// project file resolve there.
				compiler.StartInfo.WorkingDirectory = this.OutputDirectory;
				compiler.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
				compiler.StartInfo.FileName = this.ChmPath;
				// Quoted so that a database name with spaces reaches the compiler as one argument.
				compiler.StartInfo.Arguments = "\"" + currentDatabase.Name + ".hhp\"";
				compiler.StartInfo.CreateNoWindow = true;
				compiler.Start();
				// Blocks until the compiler exits; its exit code is not read.
				compiler.WaitForExit();
			}
			#endregion
		}

	
		/// <summary>
		/// Relays messages from the inner template to this template's listeners and drops null
		/// events or messages.
		/// </summary>
		private void StatusChanged(object sender, DBDocumentorStatusEventArgs e)
		{
			if(e!=null && e.Message!=null)this.SetStatus(e.Message);
		}
	}
}
