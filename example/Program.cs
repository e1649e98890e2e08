using System;
using System.Drawing;
using System.Windows.Forms;

namespace Elnovex.PAR.Example
{
	/// <summary>
	/// The host's part: a form with the control docked, Initialize called with the results,
	/// selection and export file paths from the command line.
	/// </summary>
	static class Program
	{
		[STAThread]
		static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			Form form = new Form();
			form.Text = "Parametric analysis";
			form.Size = new Size(900, 700);
			ParametricAnalysisResults results = new ParametricAnalysisResults();
			results.Dock = DockStyle.Fill;
			form.Controls.Add(results);
			results.Initialize("Example", "Parametric analysis", args[0], args[1], args[2]);
			Application.Run(form);
		}
	}
}
