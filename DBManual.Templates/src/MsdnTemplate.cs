/*
 * Writes a static HTML manual of one database's schema into the output directory. It produces a
 * two-frame index page, a collapsible navigation tree, an overview page, one list page per object
 * group, and detail pages for tables, views, procedures, functions, triggers and package members.
 * Create drives the run. While CreateContentsHtml emits each tree node, it also writes that
 * object's pages, so the pages and the tree links come from the same query rows. Every content
 * page is wrapped by GetHeaderBar and GetFooterBar. Detail pages reset the database object's
 * shared SeeAlso list first, and the evaluation flag shortens listings.
 */
using System;
using System.IO;
using System.Data;
using DBManual.Databases;
using System.Web;

namespace DBManual.Templates
{
	/// <summary>
	/// The class declares no fields of its own. It is not declared partial, so OutputDirectory,
	/// Title, the Show flags, isEvaluationVersion and the footer settings it reads are inherited
	/// from BaseTemplate.
	/// </summary>
	public class MsdnTemplate: BaseTemplate
	{
		public MsdnTemplate()
		{
		}

		/// <summary>
		/// Copy all the needed resources in the outputdirectory
		/// </summary>
		protected override void CopyDefaultFiles()
		{
			// Each CopyTemplateFile call pairs a template resource with the file name the
			// generated pages use. Contents.html loads tree.js and tree.css, every header loads
			// MSDN.css, and the tree, list and detail pages reference the gif names. Renaming one
			// side without the other leaves a broken reference in the output.
			SetStatus("Creating javascript file");

			CopyTemplateFile("Msdn-Tree.js","tree.js");

			SetStatus("Creating css files");

			CopyTemplateFile("Msdn-Tree.css","tree.css");
			CopyTemplateFile("Msdn-MSDN.css","MSDN.css");

			SetStatus("Creating gif files");

			CopyTemplateFile("Msdn-treenodeplus.gif","treenodeplus.gif");
			CopyTemplateFile("Msdn-treenodedot.gif","treenodedot.gif");
			CopyTemplateFile("Msdn-treenodeminus.gif","treenodeminus.gif");
			// pubproperty.gif marks tables, fields, groups and relationship rows, while
			// pubmethod.gif marks triggers, dependencies and package members.
			CopyTemplateFile("MsdnProperty.gif","pubproperty.gif");
			CopyTemplateFile("MsdnKey.gif","key.gif");
			CopyTemplateFile("Msdnmethod.gif","pubmethod.gif");
			CopyTemplateFile("Msdncheck.gif","checked.gif");
		}

		/// <summary>
		/// Creates the indexfile
		/// </summary>
		private void CreateIndexHtml()
		{
			SetStatus("Creating index.html");
			// The path is OutputDirectory followed directly by the file name with no separator
			// added, so the directory value must already end with one. The false argument
			// overwrites any existing index.html.
			StreamWriter sw = new StreamWriter(this.OutputDirectory + "index.html", false);
            
			sw.WriteLine("<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.0 Frameset//EN\">");
			sw.WriteLine("<html>");
			sw.WriteLine("<head>");
			sw.WriteLine("<meta name=\"Robots\" content=\"noindex\">");
			sw.WriteLine("<title>Documentation</title>");
			// When another page frames the manual, the script makes the manual the top-level page,
			// so this frameset owns the whole window.
			sw.WriteLine("<script language=\"JavaScript\">");
			sw.WriteLine("if (top.location != self.location)");
			sw.WriteLine("{");
			sw.WriteLine("top.location = self.location;");
			sw.WriteLine("}");
			sw.WriteLine("</script>");
			sw.WriteLine("</head>");
			// The 250-pixel left frame named contents shows the tree, and the right frame named
			// main starts at the overview page. Tree anchors with target main load into the right
			// frame. The sync toc command reads frames[1], which is this second frame.
			sw.WriteLine("<frameset cols=\"250,*\" framespacing=\"6\" bordercolor=\"#6699CC\">");
			sw.WriteLine("<frame name=\"contents\" src=\"Contents.html\" frameborder=\"0\" scrolling=\"no\">");
			sw.WriteLine("<frame name=\"main\" src=\"DBManual.html\" frameborder=\"1\">");
			sw.WriteLine("<noframes>");
			sw.WriteLine("<p>This page requires frames, but your browser does not support them.</p>");
			sw.WriteLine("</noframes>");
			sw.WriteLine("</frameset>");
			sw.WriteLine("</html>");

			sw.Close();

		}

		/// <summary>
		/// Builds the hidden child block under the Packages node. The loop stops after ten rows
		/// whatever the evaluation flag, so with 14 packages only rows 0 to 9 get nodes and pages.
		/// Each package gets an expandable node linking to its list page, its member leaves from
		/// AddObjectsPackagesNodesNoLink, and a list page written at once by
		/// CreateGroupPackageHtmlPage.
		/// </summary>
		private string AddObjectPackagesNodes(BaseDatabase currentDatabase, string type)
		{
			System.Text.StringBuilder sbResult = new System.Text.StringBuilder("");

			System.Data.DataSet dsObject = currentDatabase.GetDatabaseObjects(type);

			// A null result, a result with no tables, or an empty first table all skip the block
			// and return an empty string, so the Packages node then has no children. The DataSet
			// is still disposed.
			if (dsObject != null && dsObject.Tables.Count != 0 && dsObject.Tables[0].Rows.Count != 0)
			{
				sbResult.Append("<div class=\"treeSubnodesHidden\">");
				for (int i = 0; i < 10 && i < dsObject.Tables[0].Rows.Count; i++)
				{
					sbResult.Append("<div class=\"treeNode\">");
					sbResult.Append("<img src=\"treenodeplus.gif\" class=\"treeLinkImage\" onclick=\"expandCollapse(this.parentNode)\" />");
					sbResult.Append("<a href=\"DBManual." + type + "." + HttpUtility.UrlEncode(dsObject.Tables[0].Rows[i]["OBJECT_Name"].ToString()) + ".html\" target=\"main\" class=\"treeUnselected\" onclick=\"clickAnchor(this)\">");
					// The visible name is HTML-encoded separately from the URL-encoded href, so a
					// name containing < or & displays as written.
					sbResult.Append(HttpUtility.HtmlEncode(dsObject.Tables[0].Rows[i]["OBJECT_Name"].ToString()) + "</a>");
					// Member leaves are fetched by this package's name and always get the literal
					// type code "PA", whatever type this method was called with.
					sbResult.Append(AddObjectsPackagesNodesNoLink(currentDatabase, "PA", dsObject.Tables[0].Rows[i]["OBJECT_Name"].ToString()));

					sbResult.Append("</div>");
					// The package name serves as both the title and the page name, so the list
					// page becomes DBManual.<type>.<package>.html.
					this.CreateGroupPackageHtmlPage(currentDatabase, type, dsObject.Tables[0].Rows[i]["OBJECT_Name"].ToString(), dsObject.Tables[0].Rows[i]["OBJECT_Name"].ToString());

				}
				sbResult.Append("</div>");

			}
			if (dsObject != null)
				dsObject.Dispose();
			return sbResult.ToString();

		}

		/// <summary>
		/// Builds the leaf nodes for one package's members and writes each member's detail page.
		/// Unlike the package list, every member row is used. objectName is the package name handed
		/// to GetPackagesObjects, and each returned row supplies PACKAGE_Name and OBJECT_Name.
		/// </summary>
		private string AddObjectsPackagesNodesNoLink(BaseDatabase currentDatabase, string type, string objectName)
		{
			System.Text.StringBuilder sbResult = new System.Text.StringBuilder("");

			System.Data.DataSet dsObject = currentDatabase.GetPackagesObjects(objectName);

			if (dsObject != null && dsObject.Tables.Count != 0 && dsObject.Tables[0].Rows.Count != 0)
			{
				sbResult.Append("<div class=\"treeSubnodesHidden\">");
				for (int i = 0; i < dsObject.Tables[0].Rows.Count; i++)
				{
					// The dot image has no expandCollapse handler, so member nodes are leaves of
					// the tree.
					sbResult.Append("<div class=\"treeNode\">" + System.Environment.NewLine);
					sbResult.Append("<img src=\"treenodedot.gif\" class=\"treeNoLinkImage\" />" + System.Environment.NewLine);

					// A member name may carry a signature, so only the text before the first '('
					// goes into the link. For example, "GET_TOTAL (P_ID NUMBER)" gives "GET_TOTAL
					// " and, once spaces are removed, "GET_TOTAL". With no '(' the whole name is
					// used.
					int nameLength = dsObject.Tables[0].Rows[i]["OBJECT_Name"].ToString().IndexOf('(');
					if (nameLength < 0)
					{
						nameLength = dsObject.Tables[0].Rows[i]["OBJECT_Name"].ToString().Length;
					}

                    // Like CreatePackageDetailHtmlPage's file name, the href removes spaces, cuts
                    // the member at the first '(' and URL-encodes the package and member parts
                    // separately, joined as DBManual.<type>.<package>.<member>.html.
                    sbResult.Append("<a href=\"DBManual." + type + "." + HttpUtility.UrlEncode(dsObject.Tables[0].Rows[i]["PACKAGE_Name"].ToString().Replace(" ", "")) + "." + HttpUtility.UrlEncode(dsObject.Tables[0].Rows[i]["OBJECT_Name"].ToString().Substring(0, nameLength).Replace(" ", "")) + ".html\" target=\"main\" class=\"treeUnselected\" onclick=\"clickAnchor(this)\">");
					// The link text keeps the full signature but turns slashes and backslashes
					// into hyphens before HTML encoding.
					sbResult.Append(HttpUtility.HtmlEncode(dsObject.Tables[0].Rows[i]["OBJECT_Name"].ToString().Replace("/", "-").Replace("\\", "-")) + "</a>" + System.Environment.NewLine);

					sbResult.Append("</div>");
					// The detail page receives the names with spaces removed and URL-decoded. It
					// then cuts at '(' again and re-encodes both parts for its own file name.
					this.CreatePackageDetailHtmlPage(currentDatabase, type, HttpUtility.UrlDecode(dsObject.Tables[0].Rows[i]["OBJECT_Name"].ToString().Replace(" ", "")), HttpUtility.UrlDecode(dsObject.Tables[0].Rows[i]["PACKAGE_Name"].ToString().Replace(" ", "")));

				}
				sbResult.Append("</div>");

			}
			if (dsObject != null)
				dsObject.Dispose();
			return sbResult.ToString();

		}

		/// <summary>
		/// Builds the hidden child block for one object group and writes each listed object's
		/// detail page while adding its leaf. An empty or missing result returns an empty string,
		/// leaving the group node without children.
		/// </summary>
		private string AddObjectsNodes(BaseDatabase currentDatabase, string type)
		{
			System.Text.StringBuilder sbResult = new System.Text.StringBuilder("");

			System.Data.DataSet dsObject = currentDatabase.GetDatabaseObjects(type);

			if (dsObject != null && dsObject.Tables.Count != 0 && dsObject.Tables[0].Rows.Count != 0)
			{

				// The halving applies only in evaluation mode and only above ten rows, using
				// integer division. For example, 25 rows list 12, 11 rows list 5, and 10 rows list
				// all 10. CreateGroupIndexHtmlPage uses the same rule, so the tree and the group
				// list stay in step.
				int obj_no = this.isEvaluationVersion && dsObject.Tables[0].Rows.Count > 10 ? System.Convert.ToInt32(dsObject.Tables[0].Rows.Count / 2) : dsObject.Tables[0].Rows.Count;

				sbResult.Append("<div class=\"treeSubnodesHidden\">");
				for (int i = 0; i < obj_no; i++)
				{
					sbResult.Append("<div class=\"treeNode\">" + System.Environment.NewLine);
					sbResult.Append("<img src=\"treenodedot.gif\" class=\"treeNoLinkImage\" />" + System.Environment.NewLine);

					// The href removes spaces and attribute-encodes the name. A table named "Order
					// Lines" therefore links to DBManual.<type>.OrderLines.html, the same
					// space-stripped name the detail page writers use for their files.
					sbResult.Append("<a href=\"DBManual." + type + "." + HttpUtility.HtmlAttributeEncode(dsObject.Tables[0].Rows[i]["OBJECT_Name"].ToString().Replace(" ", "")) + ".html\" target=\"main\" class=\"treeUnselected\" onclick=\"clickAnchor(this)\">");
					sbResult.Append(HttpUtility.HtmlEncode(dsObject.Tables[0].Rows[i]["OBJECT_Name"].ToString()) + "</a>" + System.Environment.NewLine);

					sbResult.Append("</div>");
					// The literal code "TF" routes to the function page, which splits parameters
					// from return fields. Every other code uses the general detail page.
					if (type.Equals("TF"))
					{
						this.CreateDetailFunctionPage(currentDatabase, dsObject.Tables[0].Rows[i]["OBJECT_Name"].ToString());
					}
					else
					{
						this.CreateDetailHtmlPage(currentDatabase, type, dsObject.Tables[0].Rows[i]["OBJECT_Name"].ToString());
					}

				}
				sbResult.Append("</div>");

			}
			if (dsObject != null)
				dsObject.Dispose();
			return sbResult.ToString();


		}


		/// <summary>
		/// Creates all the (menuitems/divs)
		/// </summary>
		private void CreateContentsHtml(BaseDatabase currentDatabase)
		{
			// Writes Contents.html, the navigation frame. Through the builders it calls, it also
			// writes the overview, group list, detail, trigger and package pages. sw starts as
			// null so the finally block can tell whether the file was opened.
			StreamWriter sw = null;
			try
			{
				sw = new StreamWriter(this.OutputDirectory + "Contents.html",false);

				sw.WriteLine("<html>");
				sw.WriteLine("<head>");
				sw.WriteLine("<title>Contents</title>");
				sw.WriteLine("<link rel=\"stylesheet\" type=\"text/css\" href=\"tree.css\" />");
				sw.WriteLine("<script src=\"tree.js\" language=\"javascript\" type=\"text/javascript\">");
				sw.WriteLine("</script>");
				sw.WriteLine("</head>");
				// resizeTree runs on load and on resize, and onselectstart blocks text selection.
				// These handlers, along with expandCollapse, clickAnchor and syncTree used below,
				// are functions of the copied tree.js.
				sw.WriteLine(" <body id=\"docBody\" style=\"background-color: #6699CC; color: White; margin: 0px 0px 0px 0px;\" onload=\"resizeTree()\" onresize=\"resizeTree()\" onselectstart=\"return false;\">");
				// sync toc passes the URL of the page shown in the second frame, main, to
				// syncTree.
				sw.WriteLine(" <div style=\"font-family: verdana; font-size: 8pt; cursor: pointer; margin: 6 4 8 2; text-align: right\" onmouseover=\"this.style.textDecoration='underline'\" onmouseout=\"this.style.textDecoration='none'\" onclick=\"syncTree(window.parent.frames[1].document.URL)\">sync toc</div>");
				sw.WriteLine("<div id=\"tree\" style=\"top: 35px; left: 0px;\" class=\"treeDiv\">");
				sw.WriteLine("<div id=\"treeRoot\" onselectstart=\"return false\" ondragstart=\"return false\">");
				sw.WriteLine("<div class=\"treeNode\">");
				sw.WriteLine("<img src=\"treenodeplus.gif\" class=\"treeLinkImage\" onclick=\"expandCollapse(this.parentNode)\" />");
				// The root node links to DBManual.html. That page, and through it every group list
				// page, is written on the next step, before any detail page is produced by the
				// group branches below.
				sw.WriteLine("<a href=\"DBManual.html\" target=\"main\" class=\"treeUnselected\" onclick=\"clickAnchor(this)\">" + this.Title + "</a>");
				this.CreateBaseHtmlPage(currentDatabase);
				// All group nodes sit inside the root's hidden subnode block, which the root
				// image's expandCollapse handler toggles.
				sw.WriteLine("<div class=\"treeSubnodesHidden\">");
				// Each Show flag decides both whether the group node appears and, because
				// AddObjectsNodes is the caller of the detail writers, whether that group's detail
				// pages are written at all.
				if (this.ShowTables)
				{
					sw.WriteLine("<div class=\"treeNode\">");
					sw.WriteLine("<img src=\"treenodeplus.gif\" class=\"treeLinkImage\" onclick=\"expandCollapse(this.parentNode)\" />");
					sw.WriteLine("<a href=\"DBManual.Tables.html\" target=\"main\" class=\"treeUnselected\" onclick=\"clickAnchor(this)\">Tables</a>");

					sw.WriteLine(this.AddObjectsNodes(currentDatabase, DBManual.Constants.DBObjectsType.U));
					sw.WriteLine("</div>");
				}
				if (this.ShowViews)
				{
					sw.WriteLine("<div class=\"treeNode\">");
					sw.WriteLine("<img src=\"treenodeplus.gif\" class=\"treeLinkImage\" onclick=\"expandCollapse(this.parentNode)\" />");
					sw.WriteLine("<a href=\"DBManual.Views.html\" target=\"main\" class=\"treeUnselected\" onclick=\"clickAnchor(this)\">Views</a>");
					sw.WriteLine(this.AddObjectsNodes(currentDatabase, DBManual.Constants.DBObjectsType.V));
					sw.WriteLine("</div>");
				}
				if (this.ShowStoredProcedures)
				{
					sw.WriteLine("<div class=\"treeNode\">");
					sw.WriteLine("<img src=\"treenodeplus.gif\" class=\"treeLinkImage\" onclick=\"expandCollapse(this.parentNode)\" />");
					sw.WriteLine("<a href=\"DBManual.StoredProcedures.html\" target=\"main\" class=\"treeUnselected\" onclick=\"clickAnchor(this)\">Stored procedures</a>");
					sw.WriteLine(this.AddObjectsNodes(currentDatabase, DBManual.Constants.DBObjectsType.P));
					sw.WriteLine("</div>");
				}
				if (this.ShowFunctions)
				{
					sw.WriteLine("<div class=\"treeNode\">");
					sw.WriteLine("<img src=\"treenodeplus.gif\" class=\"treeLinkImage\" onclick=\"expandCollapse(this.parentNode)\" />");
					sw.WriteLine("<a href=\"DBManual.Functions.html\" target=\"main\" class=\"treeUnselected\" onclick=\"clickAnchor(this)\">Functions</a>");
					sw.WriteLine(this.AddObjectsNodes(currentDatabase, DBManual.Constants.DBObjectsType.TF));
					sw.WriteLine("</div>");
				}

				// Packages need both the ShowPackages flag and a database reporting HasPackages.
				// CreateBaseHtmlPage uses the same test for its Packages row.
				if (this.ShowPackages && currentDatabase.HasPackages)
				{
					sw.WriteLine("<div class=\"treeNode\">");
					sw.WriteLine("<img src=\"treenodeplus.gif\" class=\"treeLinkImage\" onclick=\"expandCollapse(this.parentNode)\" />");
					sw.WriteLine("<a href=\"DBManual.Packages.html\" target=\"main\" class=\"treeUnselected\" onclick=\"clickAnchor(this)\">Packages</a>");
					sw.WriteLine(this.AddObjectPackagesNodes(currentDatabase, DBManual.Constants.DBObjectsType.PA));
					sw.WriteLine("</div>");
				}

				sw.WriteLine("</div>");
				sw.WriteLine("</div>");


				sw.WriteLine(" </body></html>");
			}
			finally
			{
				// An error goes on to the caller, so a build that stops midway is not reported as
				// done; the file is still closed.
				if (sw != null)
					sw.Close();

			}
		}


		/// <summary>
		/// Creates the root page with overview of database
		/// </summary>
		private void CreateBaseHtmlPage(BaseDatabase currentDatabase)
		{
			// Writes DBManual.html, the first page shown in the main frame. It has one row per
			// enabled group, with a link to the group's list page and an object count. Writing a
			// row also writes that group's list page, so disabling a group removes both.
			StreamWriter sw = new StreamWriter(this.OutputDirectory + "DBManual.html",false);
			try
			{
				sw.WriteLine(this.GetHeaderBar("General overview"));

				sw.WriteLine("<div id=\"nstext\">");
				sw.WriteLine("<h4 class=\"dtH4\">Overview</h4>");
				sw.WriteLine("<div class=\"tablediv\">");
				sw.WriteLine("<table class=\"dtTABLE\" cellspacing=\"0\">");

				if (this.ShowTables)
				{
					sw.WriteLine("<tr VALIGN=\"top\">");
					sw.WriteLine("<td width=\"50%\">");
					sw.WriteLine("<img src=\"pubproperty.gif\" />");
					sw.WriteLine("<a target=\"_self\" href=\"DBManual.Tables.html\">Tables</a>");
					sw.WriteLine("</td>");
					// The count comes straight from GetNumberOfObjects and is not reduced by the
					// evaluation halving that the list pages apply.
					sw.WriteLine("<td>" + currentDatabase.GetNumberOfObjects(DBManual.Constants.DBObjectsType.U) + "</td>");
					this.CreateGroupIndexHtmlPage(currentDatabase, DBManual.Constants.DBObjectsType.U, "Tables", "Tables");
				}
				if (this.ShowViews)
				{
					sw.WriteLine("<tr VALIGN=\"top\">");
					sw.WriteLine("<td width=\"50%\">");
					sw.WriteLine("<img src=\"pubproperty.gif\" />");
					sw.WriteLine("<a target=\"_self\" href=\"DBManual.Views.html\">Views</a>");
					sw.WriteLine("</td>");
					sw.WriteLine("<td>" + currentDatabase.GetNumberOfObjects(DBManual.Constants.DBObjectsType.V) + "</td>");
					this.CreateGroupIndexHtmlPage(currentDatabase, DBManual.Constants.DBObjectsType.V, "Views", "Views");

				}
				if (this.ShowStoredProcedures)
				{
					sw.WriteLine("<tr VALIGN=\"top\">");
					sw.WriteLine("<td width=\"50%\">");
					sw.WriteLine("<img src=\"pubproperty.gif\" />");
					sw.WriteLine("<a target=\"_self\" href=\"DBManual.StoredProcedures.html\">Stored Procedures</a>");
					sw.WriteLine("</td>");
					sw.WriteLine("<td>" + currentDatabase.GetNumberOfObjects(DBManual.Constants.DBObjectsType.P) + "</td>");
					// Title and page name differ here: the title keeps the space for the heading,
					// and the page name matches the hard-coded DBManual.StoredProcedures.html
					// links.
					this.CreateGroupIndexHtmlPage(currentDatabase, DBManual.Constants.DBObjectsType.P, "Stored procedures", "StoredProcedures");
				}
				if (this.ShowFunctions)
				{
					sw.WriteLine("<tr VALIGN=\"top\">");
					sw.WriteLine("<td width=\"50%\">");
					sw.WriteLine("<img src=\"pubproperty.gif\" />");
					sw.WriteLine("<a target=\"_self\" href=\"DBManual.Functions.html\">Functions</a>");
					sw.WriteLine("</td>");
					sw.WriteLine("<td>" + currentDatabase.GetNumberOfObjects(DBManual.Constants.DBObjectsType.TF) + "</td>");
					this.CreateGroupIndexHtmlPage(currentDatabase, DBManual.Constants.DBObjectsType.TF, "Functions", "Functions");
				}
				if (this.ShowPackages && currentDatabase.HasPackages)
				{
					sw.WriteLine("<tr VALIGN=\"top\">");
					sw.WriteLine("<td width=\"50%\">");
					sw.WriteLine("<img src=\"pubproperty.gif\" />");
					sw.WriteLine("<a target=\"_self\" href=\"DBManual.Packages.html\">Packages</a>");
					sw.WriteLine("</td>");
					sw.WriteLine("<td>" + currentDatabase.GetNumberOfObjects(DBManual.Constants.DBObjectsType.PA) + "</td>");
					this.CreateGroupIndexHtmlPage(currentDatabase, DBManual.Constants.DBObjectsType.PA, "Packages", "Packages");

				}
				sw.WriteLine("</table>");
				sw.WriteLine("</div>");

				sw.WriteLine("<br><br>");
				sw.WriteLine(this.GetFooterBar());

				sw.WriteLine("</body></html>");
			}
			finally
			{
				// finally closes the file even when a query throws, and the exception still
				// reaches the caller.
				sw.Close();
			}

		}

		/// <summary>
		/// Creates an Overview html page for specifice group of objectstype
		/// </summary>
		/// <param name="currentDatabase">current database BO</param>
		/// <param name="type">objectstype</param>
		/// <param name="title">title of the page</param>
		/// <param name="pageName">name of the page (foregoing to .html)</param>
		private void CreateGroupIndexHtmlPage(BaseDatabase currentDatabase, string type, string title, string pageName)
		{
			// The page name is URL-encoded into DBManual.<pageName>.html. The fixed names passed
			// in (Tables, Views, StoredProcedures, Functions, Packages) encode to themselves,
			// which keeps the file names equal to the hard-coded hrefs.
			StreamWriter sw = new StreamWriter(OutputDirectory + "DBManual." + HttpUtility.UrlEncode(pageName) + ".html", false);
			try
			{
				// Header and footer are written even when the query yields nothing, so the
				// overview link always finds a page; only the table is left out.
				sw.WriteLine(GetHeaderBar("Overview " + title));

				System.Data.DataSet ds = currentDatabase.GetDatabaseObjects(type);
				if (ds != null)
				{
					if (ds.Tables.Count != 0)
					{
						if (ds.Tables[0].Rows.Count != 0)
						{
							// This is the same evaluation rule as in AddObjectsNodes: above ten
							// rows only the first half, by integer division, is listed. For
							// example, 21 rows list 10.
							int obj_no = this.isEvaluationVersion && ds.Tables[0].Rows.Count > 10 ? System.Convert.ToInt32(ds.Tables[0].Rows.Count / 2) : ds.Tables[0].Rows.Count;

							sw.WriteLine("<div id=\"nstext\">");
							sw.WriteLine("<div class=\"tablediv\">");
							sw.WriteLine("<table class=\"dtTABLE\" cellspacing=\"0\">");
							for (int i = 0; i < obj_no; i++)
							{
								sw.WriteLine("<tr><td width=\"50%\">");
								sw.WriteLine("<img src=\"pubproperty.gif\" />");
								// Each row links to the object's page by type code and
								// space-stripped name, while the displayed name keeps its spaces.
								// For the Packages group these links lead to the package pages
								// that CreateGroupPackageHtmlPage names with the same pattern.
								sw.WriteLine("<a target=\"_self\" href=\"DBManual." + type + "." + HttpUtility.UrlEncode(ds.Tables[0].Rows[i]["OBJECT_Name"].ToString().Replace(" ", "")) + ".html\" target=\"main\">" + HttpUtility.HtmlEncode(ds.Tables[0].Rows[i]["OBJECT_Name"].ToString()) + "</a>");
								sw.WriteLine("</td>");
								sw.WriteLine("<td></td></tr>");
							}
							sw.WriteLine("</div></table></div>");
						}
					}
				}
				if (ds != null)
				{
					ds.Dispose();
				}
				sw.WriteLine("<br><br>");
				sw.WriteLine(GetFooterBar());

				sw.WriteLine("</body></html>");
			}
			finally
			{
				sw.Close();
			}

		}

		/// <summary>
		/// Writes one package's list page, where each member links to the page written by
		/// CreatePackageDetailHtmlPage. title supplies the package part of the links. pageName
		/// supplies the file name part and the name passed to GetPackagesObjects;
		/// AddObjectPackagesNodes passes the same value for both.
		/// </summary>
		private void CreateGroupPackageHtmlPage(BaseDatabase currentDatabase, string type, string title, string pageName)
		{
			System.IO.StreamWriter sw = new StreamWriter(this.OutputDirectory + "DBManual." + type + "." + pageName + ".html", false);
			try
			{
				sw.WriteLine(this.GetHeaderBar("Overview " + title));

				System.Data.DataSet ds = currentDatabase.GetPackagesObjects(pageName);

				if (ds != null)
				{
					if (ds.Tables.Count != 0)
					{
						if (ds.Tables[0].Rows.Count != 0)
						{
							// Here evaluation mode caps the list rather than halving it. The loop
							// runs ten times and the row check inside skips missing rows, so a
							// package with 4 members lists 4 and one with 30 lists 10. Otherwise
							// every member is listed.
							int objects_no = this.isEvaluationVersion ? 10 : ds.Tables[0].Rows.Count;

							sw.WriteLine("<div id=\"nstext\">");
							sw.WriteLine("<div class=\"tablediv\">");
							sw.WriteLine("<table class=\"dtTABLE\" cellspacing=\"0\">");
							int nameLength = 0;
							for (int i = 0; i < objects_no; i++)
							{
								if (ds.Tables[0].Rows.Count > i)
								{
									sw.WriteLine("<tr><td>");
									sw.WriteLine("<img src=\"pubmethod.gif\" />");
									// nameLength is recomputed for each row. The link part stops
									// before the first '(' just as in the tree leaves, so the list
									// and the tree point at the same member file.
									nameLength = ds.Tables[0].Rows[i]["OBJECT_Name"].ToString().IndexOf('(');
									if (nameLength < 0)
									{
										nameLength = ds.Tables[0].Rows[i]["OBJECT_Name"].ToString().Length;
									}
	                                sw.WriteLine("<a target=\"_self\" href=\"DBManual." + type + "." + HttpUtility.UrlEncode(title.Replace(" ", "")) + "." + HttpUtility.UrlEncode(ds.Tables[0].Rows[i]["OBJECT_Name"].ToString().Substring(0, nameLength).Replace(" ", "")) + ".html\" target=\"main\">" + HttpUtility.HtmlEncode(ds.Tables[0].Rows[i]["OBJECT_Name"].ToString()) + "</a>");
									sw.WriteLine("</td></tr>");
								}
							}
							sw.WriteLine("</div></table></div>");
						}
					}
				}
				if (ds != null)
				{
					ds.Dispose();
				}
				sw.WriteLine("<br><br>");
				sw.WriteLine(GetFooterBar());

				sw.WriteLine("</body></html>");
			}
			finally
			{
				sw.Close();
			}

		}


		/// <summary>
		/// Returns the opening markup shared by every content page: the html and head elements with
		/// the MSDN.css stylesheet, the body start, and a banner with the manual Title and the page
		/// heading. The page title is HTML-encoded in both the title element and the h1, while
		/// Title is inserted as is. Callers close body and html after GetFooterBar.
		/// </summary>
		private string GetHeaderBar(string title)
		{
			System.Text.StringBuilder sbResult = new System.Text.StringBuilder("");
			sbResult.Append("<html dir=\"LTR\">");
			sbResult.Append("<head>");
			sbResult.Append("<meta http-equiv=\"Content-Type\" content=\"text/html; charset=Windows-1252\" />");
			sbResult.Append("<meta name=\"vs_targetSchema\" content=\"http://schemas.microsoft.com/intellisense/ie5\" />");
			sbResult.Append("<title>" + HttpUtility.HtmlEncode(title) + "</title>");
			sbResult.Append("<xml></xml>");
			sbResult.Append("<link rel=\"stylesheet\" type=\"text/css\" href=\"MSDN.css\" />");
			sbResult.Append("</head>");
			sbResult.Append("<body id=\"bodyID\" class=\"dtBODY\">");
			sbResult.Append("<div id=\"nsbanner\">");
			sbResult.Append("<div id=\"bannerrow1\">");
			sbResult.Append("<table class=\"bannerparthead\" cellspacing=\"0\">");
			sbResult.Append("<tr id=\"hdr\">");
			sbResult.Append("<td class=\"runninghead\">" + Title);
			// In evaluation mode the banner states that only half is available, matching the
			// halving applied to the tree and group lists.
			if(this.isEvaluationVersion)
			{
				sbResult.Append(" (Evaluation Version - Only 50% will be available.)");
			}
			sbResult.Append("</td><td class=\"product\">");
			sbResult.Append("</td>");
			sbResult.Append("</tr>");
			sbResult.Append("</table>");
			sbResult.Append("</div>");
			sbResult.Append("<div id=\"TitleRow\">");
			sbResult.Append("<h1 class=\"dtH1\">" + HttpUtility.HtmlEncode(title));
			sbResult.Append("</h1></div></div>");
			return sbResult.ToString();
		}

		private string GetFooterBar()
		{
			System.Text.StringBuilder sbResult = new System.Text.StringBuilder("");
			sbResult.Append("<div class=\"tablediv\">");
			sbResult.Append("<table width=\"100%\"><tr height=\"1\"><td width=\"100%\" colspan=\"3\" height=\"1\" bgcolor=\"Blue\"></td></tr>");
			sbResult.Append("<tr><td>");
			if (FeedbackEmailAddress.Length != 0)
			{
				sbResult.Append("<font size=1>Feedbackemail: <a href=\"mailto:" + FeedbackEmailAddress + "\">" + FeedbackEmailAddress + "</a></font><br>");
			}
			// DateTime.Today.ToShortDateString follows the current culture, so the date format
			// depends on the machine running the generator.
			sbResult.Append("</td><td><font size=1>Creation date: " + DateTime.Today.ToShortDateString() + "</font></td>");
			if (CopyrightText.Length != 0)
			{
				sbResult.Append("<td width=\"250\" align=\"right\"><font size=1>Copyright: " + CopyrightText + (CopyrightHref.Length != 0 ? "&nbsp;|&nbsp;" : ""));
			}

			if (CopyrightHref.Length != 0)
			{
				sbResult.Append("<a href=\"" + CopyrightHref + "\">Disclaimer</a>");

			}
			sbResult.Append("</font></td>");
			sbResult.Append("</tr></table>");
			sbResult.Append("</div>");
			return sbResult.ToString();

		}

		/// <summary>
		/// Writes DBManual.TR.&lt;trigger&gt;.html for a trigger listed on a table page. The page
		/// shows the owning table's name, the trigger's description, its body and a link back to
		/// the table. TableName is that owning table. objectName keeps its spaces for the heading
		/// and the lookups and loses them only in the file name.
		/// </summary>
		private void CreateDetailTriggerHTML(BaseDatabase currentDatabase, string TableName, string objectName)
		{
			this.SetStatus("Creating DBManual.TR." + objectName.Replace(" ", "") + ".html");
			System.IO.StreamWriter sw = new StreamWriter(this.OutputDirectory + "DBManual.TR." + objectName.Replace(" ", "") + ".html", false);
			try
			{
				sw.WriteLine(this.GetHeaderBar(objectName));

				sw.WriteLine("<div id=\"nstext\">");
				sw.WriteLine("<h4 class=\"dtH4\">Table</h4>");
				sw.WriteLine("<div class=\"tablediv\">");
				sw.WriteLine(HttpUtility.HtmlEncode(TableName));
				sw.WriteLine("</div></div>");

				sw.WriteLine("<div id=\"nstext\">");
				sw.WriteLine("<h4 class=\"dtH4\">Overview</h4>");
				sw.WriteLine("<div class=\"tablediv\">");
				sw.WriteLine(HttpUtility.HtmlEncode(currentDatabase.GetDescription(objectName)));
				sw.WriteLine("</div></div>");
				DataSet ds = currentDatabase.GetTrigger(objectName);
				if (ds != null)
				{
					if (ds.Tables.Count != 0)
					{
						// The body is shown only when GetTrigger returns exactly one row; zero or
						// several rows leave the Syntax section out.
						if (ds.Tables[0].Rows.Count == 1)
						{
							sw.WriteLine("<div id=\"nstext\">");
							sw.WriteLine("<h4 class=\"dtH4\">Syntax</h4>");
							sw.WriteLine("<div class=\"syntax\">");
							// Encoding runs before the newline and space replacements so the
							// inserted <br> and &nbsp; stay markup. For example, "a < b" becomes
							// "a&nbsp;&lt;&nbsp;b".
							sw.WriteLine(HttpUtility.HtmlEncode(ds.Tables[0].Rows[0]["TriggerBody"].ToString()).Replace(System.Environment.NewLine, "<br>").Replace(" ", "&nbsp;"));
							sw.WriteLine("</div></div>");
						}
					}
				}
				sw.WriteLine("</div>");
				if(ds != null )
					ds.Dispose();

				sw.WriteLine("<div id=\"nstext\">");
				sw.WriteLine("<h4 class=\"dtH4\">See also</h4>");
				sw.WriteLine("<div class=\"tablediv\">");
				// The link targets DBManual.U.<table>.html with spaces removed. This is the table
				// page's name when the table type code is the string U.
				sw.WriteLine("<a target=\"_self\" href=\"DBManual.U." + HttpUtility.HtmlAttributeEncode(TableName.Replace(" ", "")) + ".html\">" + HttpUtility.HtmlEncode(TableName) + "</a>");
				sw.WriteLine("</div>");
				sw.WriteLine("</p></div>");

				sw.WriteLine("<br><br>");
				sw.WriteLine(this.GetFooterBar());
				sw.WriteLine("</body></html>");
			}
			finally
			{
				sw.Close();
			}

		}

		/// <summary>
		/// Writes the detail page of one table, view or procedure, with sections for description,
		/// fields, relationships, indexes, triggers, source text, dependencies and See also links.
		/// A section whose query yields no rows is left out. Writing the triggers section also
		/// writes each trigger's own page.
		/// </summary>
		private void CreateDetailHtmlPage(BaseDatabase currentDatabase, string type, string objectName)
		{
			this.SetStatus("Creating DBManual." + type + "." + objectName.Replace(" ", "") + ".html");
			System.IO.StreamWriter sw = new StreamWriter(this.OutputDirectory + "DBManual." + type + "." + objectName.Replace(" ", "") + ".html", false);
			try
			{
				// SeeAlso lives on the shared database object, so it is replaced with an empty
				// list before this page's queries. Whatever it holds when See also is written
				// becomes links to table pages, and without the reset the previous object's
				// entries would carry over.
				currentDatabase.SeeAlso = new System.Collections.ArrayList();

				sw.WriteLine(this.GetHeaderBar(objectName));

				sw.WriteLine("<div id=\"nstext\">");
				sw.WriteLine("<h4 class=\"dtH4\">Overview</h4>");
				sw.WriteLine("<div class=\"tablediv\">");
				sw.WriteLine(HttpUtility.HtmlEncode(currentDatabase.GetDescription(objectName)));
				sw.WriteLine("</div>");

				System.Data.DataSet ds = currentDatabase.GetFields(objectName, type);
				if (ds != null)
				{
					if (ds.Tables.Count != 0)
					{
						if (ds.Tables[0].Rows.Count != 0)
						{
							sw.WriteLine("<h4 class=\"dtH4\">Fields</h4>");
							sw.WriteLine("<div class=\"tablediv\">");
							sw.WriteLine("<table class=\"dtTABLE\" cellspacing=\"0\">");
							sw.WriteLine("<tr VALIGN=\"top\">");
							sw.WriteLine("<td><b>Field</b></td>");
							sw.WriteLine("<td><b>Key</b></td>");
							sw.WriteLine("<td><b>Type</b></td>");
							sw.WriteLine("<td><b>Lenght</b></td>");
							sw.WriteLine("<td><b>Nulls</b></td>");
							sw.WriteLine("<td><b>Description</b></td>");
							sw.WriteLine("</tr>");
							for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
							{
								sw.WriteLine("<tr VALIGN=\"top\">");
								sw.WriteLine("<td width=\"30%\">");
								sw.WriteLine("<img src=\"pubproperty.gif\" />");
								sw.WriteLine(HttpUtility.HtmlEncode(ds.Tables[0].Rows[i]["OBJECT_DETAIL_ColumnName"].ToString()));
								sw.WriteLine("</td>");
								sw.WriteLine("<td align=\"center\" width=\"5%\">");
								// The key value is compared as trimmed text. "1" shows the key
								// icon, "0" shows nothing, and any other value is printed
								// HTML-encoded.
								if (ds.Tables[0].Rows[i]["OBJECT_FieldIsKey"].ToString().Trim() == "1")
								{
									sw.WriteLine("<img src=\"key.gif\" />");
								}
								else if (ds.Tables[0].Rows[i]["OBJECT_FieldIsKey"].ToString().Trim() != "0")
								{
									sw.WriteLine(HttpUtility.HtmlEncode(ds.Tables[0].Rows[i]["OBJECT_FieldIsKey"].ToString()));
								}
								sw.WriteLine("</td>");
								sw.WriteLine("<td align=\"left\" width=\"15%\">");
								sw.WriteLine(HttpUtility.HtmlEncode(ds.Tables[0].Rows[i]["OBJECT_FieldType"].ToString()));
								sw.WriteLine("</td>");
								sw.WriteLine("<td align=\"right\" width=\"10%\">");
								sw.WriteLine(HttpUtility.HtmlEncode(ds.Tables[0].Rows[i]["OBJECT_FieldLenght"].ToString()));
								sw.WriteLine("</td>");
								sw.WriteLine("<td align=\"center\">");
								// A missing nullable column (a SqlServer2005 routine's parameters) or
								// an empty value is skipped before Convert.ToInt32, which would throw
								// on an empty string. Only exactly 1 shows the check mark.
								if (ds.Tables[0].Columns.Contains("nullable") && ds.Tables[0].Rows[i]["nullable"] != null)
								{
									if (ds.Tables[0].Rows[i]["nullable"].ToString().Length != 0)
									{
										if (System.Convert.ToInt32(ds.Tables[0].Rows[i]["nullable"]) == 1)
										{
											sw.WriteLine("<img src=\"checked.gif\" align=\"Middle\">");
										}
									}
								}
								sw.WriteLine("</td>");
								// The description column is optional in the result. If it is missing,
								// the cell stays empty. It is written as HTML: the database classes add
								// the master table's link to a foreign key's description.
								sw.WriteLine("<td align=\"left\" width=\"40%\">" + (ds.Tables[0].Columns.Contains("OBJECT_FieldDescription") ? ds.Tables[0].Rows[i]["OBJECT_FieldDescription"].ToString() : "") + "</td>");
								sw.WriteLine("</tr>");
							}
							sw.WriteLine("</table>");
							sw.WriteLine("</div>");
						}
					}
				}
				// This closes the Overview div opened above, whether or not the Fields table was
				// written.
				sw.WriteLine("</div>");
				if (ds != null)
					ds.Dispose();

				// Each relationship row links its LinkTable to DBManual.U.<table>.html with spaces
				// removed, and shows the master and detail column names beside it.
				ds = currentDatabase.GetRelationships(objectName);
				if (ds != null)
				{
					if (ds.Tables.Count != 0)
					{
						if (ds.Tables[0].Rows.Count != 0)
						{

							sw.WriteLine("<div id=\"nstext\">");
							sw.WriteLine("<h4 class=\"dtH4\">Relationships</h4>");
							sw.WriteLine("<div class=\"tablediv\">");
							sw.WriteLine("<table class=\"dtTABLE\" cellspacing=\"0\">");
							sw.WriteLine("<tr VALIGN=\"top\">");
							sw.WriteLine("<td><b>Table</b></td>");
							sw.WriteLine("<td><b>Master column</b></td>");
							sw.WriteLine("<td><b>Detail column</b></td>");
							sw.WriteLine("</tr>");
							for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
							{
								sw.WriteLine("<tr VALIGN=\"top\">");
								sw.WriteLine("<td width=\"30%\">");
								sw.WriteLine("<img src=\"pubproperty.gif\" />");
								sw.WriteLine("<a target=\"_self\" href=\"DBManual.U." + HttpUtility.HtmlAttributeEncode(ds.Tables[0].Rows[i]["LinkTable"].ToString().Replace(" ", "")) + ".html\">" + HttpUtility.HtmlEncode(ds.Tables[0].Rows[i]["LinkTable"].ToString()) + "</a>");
								sw.WriteLine("</td>");
								sw.WriteLine("<td align=\"center\" width=\"5%\">");
								sw.WriteLine(HttpUtility.HtmlEncode(ds.Tables[0].Rows[i]["MasterColumn"].ToString()) + "</a>");
								sw.WriteLine("</td>");
								sw.WriteLine("<td align=\"center\" width=\"5%\">");
								sw.WriteLine(HttpUtility.HtmlEncode(ds.Tables[0].Rows[i]["DetailColumn"].ToString()) + "</a>");
								sw.WriteLine("</td>");
							}
							sw.WriteLine("</table>");
							sw.WriteLine("</div></div></div>");
							ds.Dispose();
						}
					}
				}


				// Indexes show only the index name and the isUnique value as plain text, without
				// links.
				ds = currentDatabase.GetIndexes(objectName);
				if (ds != null)
				{
					if (ds.Tables.Count != 0)
					{
						if (ds.Tables[0].Rows.Count != 0)
						{

							sw.WriteLine("<div id=\"nstext\">");
							sw.WriteLine("<h4 class=\"dtH4\">Indexes</h4>");
							sw.WriteLine("<div class=\"tablediv\">");
							sw.WriteLine("<table class=\"dtTABLE\" cellspacing=\"0\">");
							for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
							{
								sw.WriteLine("<tr VALIGN=\"top\">");
								sw.WriteLine("<td width=\"30%\">");
								sw.WriteLine("<img src=\"pubproperty.gif\" />");
								sw.WriteLine(HttpUtility.HtmlEncode(ds.Tables[0].Rows[i]["IndexName"].ToString()) + "</a>");
								sw.WriteLine("</td>");
								sw.WriteLine("<td align=\"center\" width=\"5%\">");
								sw.WriteLine(HttpUtility.HtmlEncode(ds.Tables[0].Rows[i]["isUnique"].ToString()) + "</a>");
								sw.WriteLine("</td>");
							}
							sw.WriteLine("</table>");
							sw.WriteLine("</div></div></div>");
							ds.Dispose();
						}
					}
				}

				ds = currentDatabase.GetTriggers(objectName);
				if (ds != null)
				{
					if (ds.Tables.Count != 0)
					{
						if (ds.Tables[0].Rows.Count != 0)
						{

							sw.WriteLine("<div id=\"nstext\">");
							sw.WriteLine("<h4 class=\"dtH4\">Triggers</h4>");
							sw.WriteLine("<div class=\"tablediv\">");
							sw.WriteLine("<table class=\"dtTABLE\" cellspacing=\"0\">");
							for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
							{
								sw.WriteLine("<tr VALIGN=\"top\">");
								sw.WriteLine("<td width=\"30%\">");
								sw.WriteLine("<img src=\"pubmethod.gif\" />");
								sw.WriteLine("<a target=\"_self\" href=\"DBManual.TR." + HttpUtility.HtmlAttributeEncode(ds.Tables[0].Rows[i]["TriggerName"].ToString().Replace(" ", "")) + ".html\">" + HttpUtility.HtmlEncode(ds.Tables[0].Rows[i]["TriggerName"].ToString()) + "</a>");
								sw.WriteLine("</td>");
								// Each listed trigger gets its own page right away, with this
								// object's name passed as the owning table.
								this.CreateDetailTriggerHTML(currentDatabase, objectName, ds.Tables[0].Rows[i]["TriggerName"].ToString());
							}
							sw.WriteLine("</table>");
							sw.WriteLine("</div></div></div>");
							ds.Dispose();
						}
					}
				}


				// A non-empty comment fills the Syntax section. Tabs and literal &nbsp; become
				// spaces, the text is HTML-encoded, and then newlines become <br>. Unlike the
				// trigger and package code sections, spaces are not turned into &nbsp; here.
				string comment = currentDatabase.GetComment(objectName, type);
				if (comment.Length != 0)
				{
					sw.WriteLine("<div id=\"nstext\">");
					sw.WriteLine("<h4 class=\"dtH4\">Syntax</h4>");
					sw.WriteLine("<div class=\"syntax\">");
					sw.WriteLine(HttpUtility.HtmlEncode(comment.Replace("\t", " ").Replace("&nbsp;", " ")).Replace(System.Environment.NewLine, "<br>"));
					sw.WriteLine("</div></div>");

				}

				ds = currentDatabase.GetDependsOnObject(objectName);
				if (ds != null)
				{
					if (ds.Tables.Count != 0)
					{
						if (ds.Tables[0].Rows.Count != 0)
						{

							// The DataTable filter escapes single quotes by doubling them, so a
							// name like Cust'Log appears as 'Cust''Log' in the expression. Rows
							// whose dependsOn value is this object itself are dropped, leaving the
							// other objects for this section.
							DataRow[] rows = ds.Tables[0].Select(" not dependsOn = '" + objectName.Replace("'", "''") + "'");
							if ((rows != null) && (rows.Length != 0))
							{
								sw.WriteLine("<div id=\"nstext\">");
								sw.WriteLine("<h4 class=\"dtH4\">Objects that depends on " + HttpUtility.HtmlEncode(objectName) + "</h4>");
								sw.WriteLine("<div class=\"tablediv\">");
								sw.WriteLine("<table class=\"dtTABLE\" cellspacing=\"0\">");
								string objectTypePage = "";
								bool show_type = false;
								for (int i = 0; i < rows.Length; i++)
								{
									objectTypePage = "";
									show_type = false;
									// The codes are matched with surrounding spaces trimmed.
									// Spelled-out type names are also accepted for procedures, views,
									// functions, triggers and packages. An unmatched type leaves
									// show_type false, and the row is skipped.
									if (rows[i]["ObjectType"].ToString().Trim().Equals("U"))
									{
										objectTypePage = DBManual.Constants.DBObjectsType.U;
										show_type = this.ShowTables;
									}
									else if (rows[i]["ObjectType"].ToString().Trim().Equals("P") || rows[i]["ObjectType"].ToString().ToUpper().Trim().Equals("PROCEDURE"))
									{
										objectTypePage = DBManual.Constants.DBObjectsType.P;
										show_type = this.ShowStoredProcedures;
									}
									else if (rows[i]["ObjectType"].ToString().Trim().Equals("V") || rows[i]["ObjectType"].ToString().ToUpper().Trim().Equals("VIEW"))
									{
										objectTypePage = DBManual.Constants.DBObjectsType.V;
										show_type = this.ShowViews;
									}
									else if (rows[i]["ObjectType"].ToString().Trim().Equals("TF") || rows[i]["ObjectType"].ToString().ToUpper().Trim().Equals("FUNCTION"))
									{
										objectTypePage = DBManual.Constants.DBObjectsType.TF;
										show_type = this.ShowFunctions;
									}
									else if (rows[i]["ObjectType"].ToString().Trim().Equals("TR") || rows[i]["ObjectType"].ToString().ToUpper().Trim().Equals("TRIGGER"))
									{
										objectTypePage = DBManual.Constants.DBObjectsType.TR;
										// Triggers have no Show flag, so a matched trigger row is
										// always listed.
										show_type = true;
									}
									else if (rows[i]["ObjectType"].ToString().Trim().Equals("PACKAGE"))
									{
										objectTypePage = DBManual.Constants.DBObjectsType.PA;
										// Packages are recognised only by the exact uppercase text
										// PACKAGE after trimming; no short code or lowercase
										// spelling maps to them.
										show_type = this.ShowPackages;
									}
									if (show_type)
									{
										sw.WriteLine("<tr VALIGN=\"top\">");
										sw.WriteLine("<td width=\"30%\">");
										sw.WriteLine("<img src=\"pubmethod.gif\" />");
										//Table may have other owners not in DBManual.
										//This is done to prevent hard links to other databases
										if ((rows[i]["owner"].ToString().Length == 0) || (rows[i]["owner"].ToString().ToUpper().Equals(currentDatabase.InitialCatalog.ToUpper())))
										{
											sw.WriteLine("<a target=\"_self\" href=\"DBManual." + objectTypePage + "." + HttpUtility.HtmlAttributeEncode(rows[i]["dependsOn"].ToString().Replace(" ", "")) + ".html\">" + HttpUtility.HtmlEncode(rows[i]["dependsOn"].ToString()) + "</a>");
										}
										else
										{
											sw.WriteLine(HttpUtility.HtmlEncode(rows[i]["dependsOn"].ToString()));
										}
										sw.WriteLine("</td>");
									}
								}
								sw.WriteLine("</table>");
								sw.WriteLine("</div></div></div>");
							}

							// The second section filters on the depends column and drops rows
							// naming this object or holding an empty string. Its type column
							// objectType2 is matched only against the short codes U, P, V, TF and
							// TR, and any other value leaves the row out.
							rows = ds.Tables[0].Select(" not depends = '" + objectName.Replace("'", "''") + "' and not depends =''");
							if ((rows != null) && (rows.Length != 0))
							{
								sw.WriteLine("<div id=\"nstext\">");
								sw.WriteLine("<h4 class=\"dtH4\">Objects that " + HttpUtility.HtmlEncode(objectName) + " depends on</h4>");
								sw.WriteLine("<div class=\"tablediv\">");
								sw.WriteLine("<table class=\"dtTABLE\" cellspacing=\"0\">");
								string objectTypePage = "";
								bool show_type = false;
								for (int i = 0; i < rows.Length; i++)
								{
									objectTypePage = "";
									show_type = false;
									if (rows[i]["objectType2"].ToString().Trim().Equals("U"))
									{
										objectTypePage = DBManual.Constants.DBObjectsType.U;
										show_type = this.ShowTables;
									}
									else if (rows[i]["objectType2"].ToString().Trim().Equals("P"))
									{
										objectTypePage = DBManual.Constants.DBObjectsType.P;
										show_type = this.ShowStoredProcedures;
									}
									else if (rows[i]["objectType2"].ToString().Trim().Equals("V"))
									{
										objectTypePage = DBManual.Constants.DBObjectsType.V;
										show_type = this.ShowViews;
									}
									else if (rows[i]["objectType2"].ToString().Trim().Equals("TF"))
									{
										objectTypePage = DBManual.Constants.DBObjectsType.TF;
										show_type = this.ShowFunctions;
									}
									else if (rows[i]["objectType2"].ToString().Trim().Equals("TR"))
									{
										objectTypePage = DBManual.Constants.DBObjectsType.TR;
										show_type = true;
									}
									if (show_type)
									{

										sw.WriteLine("<tr VALIGN=\"top\">");
										sw.WriteLine("<td width=\"30%\">");
										sw.WriteLine("<img src=\"pubmethod.gif\" />");
										sw.WriteLine("<a target=\"_self\" href=\"DBManual." + objectTypePage + "." + HttpUtility.HtmlAttributeEncode(rows[i]["depends"].ToString().Replace(" ", "")) + ".html\">" + HttpUtility.HtmlEncode(rows[i]["depends"].ToString()) + "</a>");
										sw.WriteLine("</td>");
									}
								}
								sw.WriteLine("</table>");
								sw.WriteLine("</div></div></div>");
							}

							ds.Dispose();
						}
					}
				}

				sw.WriteLine("<div id=\"nstext\">");
				sw.WriteLine("<h4 class=\"dtH4\">See also</h4>");
				sw.WriteLine("<p>");
				// Only the U, V and P type codes get a group link here. For other codes the line
				// starts directly with the SeeAlso links, each prefixed by the separator.
				switch (type)
				{
					case DBManual.Constants.DBObjectsType.U:
						sw.WriteLine("<a target=\"_self\" href=\"DBManual.Tables.html\">Tables</a>");
						break;
					case DBManual.Constants.DBObjectsType.V:
						sw.WriteLine("<a target=\"_self\" href=\"DBManual.Views.html\">Views</a>");
						break;
					case DBManual.Constants.DBObjectsType.P:
						sw.WriteLine("<a target=\"_self\" href=\"DBManual.StoredProcedures.html\">Stored Procedures</a>");
						break;
					default:
						break;
				}
				if (currentDatabase.SeeAlso != null)
				{
					for (int i = 0; i < currentDatabase.SeeAlso.Count; i++)
					{
						sw.WriteLine("&nbsp;|&nbsp;<a target=\"_self\" href=\"DBManual.U." + HttpUtility.HtmlAttributeEncode(currentDatabase.SeeAlso[i].ToString().Replace(" ", "")) + ".html\">" + HttpUtility.HtmlEncode(currentDatabase.SeeAlso[i].ToString()) + "</a>");
					}
				}
				sw.WriteLine("</p></div>");


				sw.WriteLine("<br><br>");
				sw.WriteLine(this.GetFooterBar());
				sw.WriteLine("</body></html>");
			}
			finally
			{
				sw.Close();
			}
		}

		/// <summary>
		/// Writes DBManual.TF.&lt;function&gt;.html. The single GetFields result is split with two
		/// DataTable filters into a parameters table and a return fields table, and either table is
		/// left out when its filter matches no row. Descriptions here are HTML-encoded, and the
		/// page has no relationship, index, trigger or dependency sections.
		/// </summary>
		private void CreateDetailFunctionPage(BaseDatabase currentDatabase, string objectName)
		{
			this.SetStatus("Creating DBManual.TF." + objectName.Replace(" ", "") + ".html");
			System.IO.StreamWriter sw = new StreamWriter(this.OutputDirectory + "DBManual.TF." + objectName.Replace(" ", "") + ".html", false);
			try
			{
				currentDatabase.SeeAlso = new System.Collections.ArrayList();

				sw.WriteLine(this.GetHeaderBar(objectName));

				sw.WriteLine("<div id=\"nstext\">");
				sw.WriteLine("<h4 class=\"dtH4\">Overview</h4>");
				sw.WriteLine("<div class=\"tablediv\">");
				sw.WriteLine(HttpUtility.HtmlEncode(currentDatabase.GetDescription(objectName)));
				sw.WriteLine("</div>");



				//Fields
				System.Data.DataSet ds = currentDatabase.GetFields(objectName, DBManual.Constants.DBObjectsType.TF);
				if (ds != null)
				{
					if (ds.Tables.Count != 0)
					{
						if (ds.Tables[0].Rows.Count != 0)
						{
							DataRow[] rows = ds.Tables[0].Select("isOutParam=0 and offset=0");
							if (0 != rows.Length)
							{
								sw.WriteLine("<h4 class=\"dtH4\">Function parameters</h4>");
								sw.WriteLine("<div class=\"tablediv\">");
								sw.WriteLine("<table class=\"dtTABLE\" cellspacing=\"0\">");
								for (int i = 0; i < rows.Length; i++)
								{
									sw.WriteLine("<tr VALIGN=\"top\">");
									sw.WriteLine("<td width=\"30%\">");
									sw.WriteLine("<img src=\"pubproperty.gif\" />");
									sw.WriteLine(HttpUtility.HtmlEncode(rows[i]["OBJECT_DETAIL_ColumnName"].ToString()));
									sw.WriteLine("<td align=\"left\" width=\"15%\">");
									sw.WriteLine(HttpUtility.HtmlEncode(rows[i]["OBJECT_FieldType"].ToString()));
									sw.WriteLine("</td>");
									sw.WriteLine("<td align=\"right\" width=\"10%\">");
									sw.WriteLine(HttpUtility.HtmlEncode(rows[i]["OBJECT_FieldLenght"].ToString()));
									sw.WriteLine("</td>");
									sw.WriteLine("<td align=\"left\" width=\"40%\">" + HttpUtility.HtmlEncode(rows[i]["OBJECT_FieldDescription"].ToString()) + "</td>");
									sw.WriteLine("</tr>");
								}
								sw.WriteLine("</table>");
								sw.WriteLine("</div>");
							}

							// Matching follows DataTable expression rules. A row with isOutParam 2
							// and offset 0 fails both filters, so it appears in neither table.
							rows = ds.Tables[0].Select("isOutParam=1 or offset<>0");
							if (0 != rows.Length)
							{
								sw.WriteLine("<h4 class=\"dtH4\">Return Fields</h4>");
								sw.WriteLine("<div class=\"tablediv\">");
								sw.WriteLine("<table class=\"dtTABLE\" cellspacing=\"0\">");
								for (int i = 0; i < rows.Length; i++)
								{
									sw.WriteLine("<tr VALIGN=\"top\">");
									sw.WriteLine("<td width=\"30%\">");
									sw.WriteLine("<img src=\"pubproperty.gif\" />");
									sw.WriteLine(HttpUtility.HtmlEncode(rows[i]["OBJECT_DETAIL_ColumnName"].ToString()));
									sw.WriteLine("<td align=\"left\" width=\"15%\">");
									sw.WriteLine(HttpUtility.HtmlEncode(rows[i]["OBJECT_FieldType"].ToString()));
									sw.WriteLine("</td>");
									sw.WriteLine("<td align=\"right\" width=\"10%\">");
									sw.WriteLine(HttpUtility.HtmlEncode(rows[i]["OBJECT_FieldLenght"].ToString()));
									sw.WriteLine("</td>");
									sw.WriteLine("<td align=\"left\" width=\"40%\">" + HttpUtility.HtmlEncode(rows[i]["OBJECT_FieldDescription"].ToString()) + "</td>");
									sw.WriteLine("</tr>");
								}
								sw.WriteLine("</table>");
								sw.WriteLine("</div>");
							}
						}
					}
				}
				sw.WriteLine("</div>");
				if (ds != null)
					ds.Dispose();

				string comment = currentDatabase.GetComment(objectName, DBManual.Constants.DBObjectsType.TF);
				if (comment.Length != 0)
				{
					sw.WriteLine("<div id=\"nstext\">");
					sw.WriteLine("<h4 class=\"dtH4\">Syntax</h4>");
					sw.WriteLine("<div class=\"syntax\">");
					// The order is the same as on the general page: tabs and &nbsp; to spaces,
					// encode, then newlines to <br>.
					comment = comment.Replace("\t", " ");
					comment = comment.Replace("&nbsp;", " ");
					comment = HttpUtility.HtmlEncode(comment);
					comment = comment.Replace(System.Environment.NewLine, "<br>");
					sw.WriteLine(comment);
					sw.WriteLine("</div></div>");

				}

				//other objects
				sw.WriteLine("<div id=\"nstext\">");
				sw.WriteLine("<h4 class=\"dtH4\">See also</h4>");
				sw.WriteLine("<p>");
				// The Functions list page is always the first See also link, before any SeeAlso
				// entries.
				sw.WriteLine("<a target=\"_self\" href=\"DBManual.Functions.html\">Functions</a>");
				if (currentDatabase.SeeAlso != null)
				{
					for (int i = 0; i < currentDatabase.SeeAlso.Count; i++)
					{
						sw.WriteLine("&nbsp;|&nbsp;<a target=\"_self\" href=\"DBManual.U." + HttpUtility.HtmlAttributeEncode(currentDatabase.SeeAlso[i].ToString()) + ".html\">" + HttpUtility.HtmlEncode(currentDatabase.SeeAlso[i].ToString()) + "</a>");
					}
				}
				sw.WriteLine("</p></div>");


				sw.WriteLine("<br><br>");
				sw.WriteLine(this.GetFooterBar());
				sw.WriteLine("</body></html>");
			}
			finally
			{
				sw.Close();
			}
		}


		/// <summary>
		/// Writes one package member's page. objectName may hold a full signature: the part before
		/// the first '(' names the file, the heading and the source lookup, while the Syntax
		/// section shows the whole signature. The file name
		/// DBManual.&lt;type&gt;.&lt;package&gt;.&lt;member&gt;.html, with spaces removed and both
		/// parts URL-encoded, is what the package tree and list links point to.
		/// </summary>
		private void CreatePackageDetailHtmlPage(BaseDatabase currentDatabase, string type, string objectName, string groupName)
		{
            int nameLength = objectName.IndexOf('(');
			if (nameLength < 0)
			{
				nameLength = objectName.Length;
			}
			SetStatus("Creating DBManual." + type + "." + groupName.Replace(" ", "") + "." + System.Web.HttpUtility.UrlEncode(objectName.Substring(0, nameLength).Replace(" ", "")) + ".html");
			System.IO.StreamWriter sw = new StreamWriter(this.OutputDirectory + "DBManual." + type + "." + System.Web.HttpUtility.UrlEncode(groupName.Replace(" ", "")) + "." + System.Web.HttpUtility.UrlEncode(objectName.Substring(0, nameLength).Replace(" ", "")) + ".html", false);
			try
			{
				currentDatabase.SeeAlso = new System.Collections.ArrayList();

				sw.WriteLine(this.GetHeaderBar(objectName.Substring(0, nameLength)));

				sw.WriteLine("<div id=\"nstext\">");
				sw.WriteLine("<h4 class=\"dtH4\">Syntax</h4>");
				sw.WriteLine("<div class=\"tablediv\">");
				sw.WriteLine(HttpUtility.HtmlEncode(objectName));
				sw.WriteLine("</div></div>");

				// The source is looked up by package name and trimmed member name, and an empty
				// result leaves out the Code section.
				string code = currentDatabase.GetSourceCode(groupName, objectName.Substring(0, nameLength).Trim());
				if (code.Length != 0)
				{
					sw.WriteLine("<div id=\"nstext\">");
					sw.WriteLine("<h4 class=\"dtH4\">Code</h4>");
					sw.WriteLine("<div class=\"syntax\">");
					// The "&nbsp;" that GetSourceCode puts for spaces is undone, then encoding comes
					// first, then newline replacement, so the code displays as text with its line
					// breaks kept.
					sw.WriteLine(HttpUtility.HtmlEncode(code.Replace("&nbsp;", " ")).Replace(System.Environment.NewLine, "<br>").Replace(" ", "&nbsp;"));
					sw.WriteLine("</div></div>");

				}

				sw.WriteLine("<br><br>");
				sw.WriteLine(this.GetFooterBar());
				sw.WriteLine("</body></html>");
			}
			finally
			{
				sw.Close();
			}
		}

		


		/// <summary>
		/// Create the files
		/// </summary>
		public override void Create(BaseDatabase currentDatabase)
		{
			// The steps run in this order: CheckPath, then the static files, the frameset, and
			// finally the tree, which writes all the content pages. A null database produces no
			// files and only reports a status message.
			if (currentDatabase != null)
			{
				this.CheckPath();
				this.CopyDefaultFiles();
				this.CreateIndexHtml();
				this.CreateContentsHtml(currentDatabase);

			}
			else
			{
				this.SetStatus("No database info available.");
			}
		}

	}
}
