/*
 * Exports a filtered grid to an .xls file by clicking the export button while a timer answers the
 * save dialog. It then reads the workbook back with NPOI to check the sheet name, the captions and
 * the rows. A second export targets a path that cannot be written, and ExportToExcel is expected
 * to return false.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Xunit;

namespace Elnovex.PAR.Tests
{
	public class ExportTests
	{
		/// <summary>
		/// Searches the control tree depth first and returns the first T that matches, or null. A T
		/// that does not match is still searched into.
		/// </summary>
		static T Find<T>(Control parent, System.Func<T, bool> match) where T : Control
		{
			return parent.Controls.Cast<Control>().Select(c => c as T != null && match((T)c) ? (T)c : Find(c, match)).FirstOrDefault(c => c != null);
		}

		// Answers Mono's save dialog with the given file, and closes the message box that follows.
		static Timer Answer(Form host, string file)
		{
			// The dialog is modal, so PerformClick blocks, but this timer's ticks still run in the
			// dialog's message loop and do the answering; disposing the returned timer stops it.
			Timer timer = new Timer { Interval = 300 };
			timer.Tick += (s, e) =>
			{
				foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != host).ToList())
				{
					ComboBox name = Find<ComboBox>(f, c => c.DropDownStyle == ComboBoxStyle.DropDown);
					// A form without an editable combo box is taken to be the message box and is
					// closed.
					if (name == null)
					{
						f.Close();
						continue;
					}
					name.Text = file;
					Find<Button>(f, b => b.Text == "Save").PerformClick();
				}
			};
			timer.Start();
			return timer;
		}

		[Fact]
		public void ExportWritesTheShownGridOrReportsFailure()
		{
			using (Host h = new Host())
			{
				string file = Path.Combine(h.Dir, "out.xls");
				h.Grid.FilterDefinition = "A<>1";
				using (Answer(h.Form, file))
				{
					h.Get<ToolStripButton>("btExportXLS").PerformClick();
				}
				ISheet sheet = new HSSFWorkbook(File.OpenRead(file)).GetSheetAt(0);
				Assert.Equal("Title", sheet.SheetName);
				// The caption row, then the rows left by the filter; the band row, column 0 and hidden B are left out.
				Assert.Equal(new[] { "ID", "Input A", "Output 1", "Output 2" }, sheet.GetRow(0).Cells.Select(c => c.StringCellValue));
				// ID 3 is the first row left by the filter, and 20 is its Output 1 value.
				Assert.Equal(3, sheet.GetRow(1).GetCell(0).NumericCellValue);
				Assert.Equal(20, sheet.GetRow(1).GetCell(2).NumericCellValue);
				// LastRowNum is zero based, so this means the caption row plus two data rows.
				Assert.Equal(2, sheet.LastRowNum);

				MethodInfo export = typeof(ParametricAnalysisResults).GetMethod("ExportToExcel", BindingFlags.NonPublic | BindingFlags.Instance);
				using (Answer(h.Form, "/proc/out.xls"))
				{
					// ExportToExcel is private and takes the owner form; no file can be created
					// under /proc, so it reports failure.
					Assert.False((bool)export.Invoke(h.Control, new object[] { h.Form }));
				}
			}
		}
	}
}
