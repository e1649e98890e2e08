namespace Elnovex.PAR.Localization
{
	using System.Globalization;
	using System.Resources;

	/// <summary>
	/// Strongly typed access to the localized strings in Local.resx.
	/// </summary>
	internal class Local
	{
		private static ResourceManager resourceMan;
		private static CultureInfo resourceCulture;

		internal static ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
				{
					resourceMan = new ResourceManager("Elnovex.PAR.Localization.Local", typeof(Local).Assembly);
				}
				return resourceMan;
			}
		}

		internal static CultureInfo Culture
		{
			get { return resourceCulture; }
			set { resourceCulture = value; }
		}

		internal static string Combinations
		{
			get { return ResourceManager.GetString("Combinations", resourceCulture); }
		}

		internal static string VariableParameters
		{
			get { return ResourceManager.GetString("VariableParameters", resourceCulture); }
		}

		internal static string MonitoredResults
		{
			get { return ResourceManager.GetString("MonitoredResults", resourceCulture); }
		}

		internal static string DataSeriesRepresentation_ChartTypeEnum_Bar
		{
			get { return ResourceManager.GetString("DataSeriesRepresentation_ChartTypeEnum_Bar", resourceCulture); }
		}

		internal static string DataSeriesRepresentation_ChartTypeEnum_Line
		{
			get { return ResourceManager.GetString("DataSeriesRepresentation_ChartTypeEnum_Line", resourceCulture); }
		}

		internal static string DataSeriesRepresentation_ChartTypeEnum_Spline
		{
			get { return ResourceManager.GetString("DataSeriesRepresentation_ChartTypeEnum_Spline", resourceCulture); }
		}
	}
}
