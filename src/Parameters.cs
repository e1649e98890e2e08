using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using C1.Win.C1Chart;


namespace Elnovex.PAR
{
	#region Datagrid extentions
	/// <summary>
	/// Wraps one chart data series for a property grid. Name and Description are fixed once built,
	/// and the remaining settings can be edited.
	/// </summary>
	internal class DataSeriesRepresentation
	{
		#region Properties
		/// <summary>
		/// The converter makes the grid show each chart type by its localized description instead
		/// of its member name, and turns the chosen text back into the member.
		/// </summary>
		[TypeConverter(typeof(DescriptionEnumConverter))]
		public enum ChartTypeEnum
		{
			[LocalizedDescription("DataSeriesRepresentation_ChartTypeEnum_Bar")]
			Bar, 
			[LocalizedDescription("DataSeriesRepresentation_ChartTypeEnum_Line")]
			Line,
			[LocalizedDescription("DataSeriesRepresentation_ChartTypeEnum_Spline")]
			Spline
		}
		private string mName;
		private string mDescription;
		private bool mVisible = true;
		private bool mEnabled = true;
		private ChartTypeEnum mChartType;
		private System.Drawing.Color mColor = System.Drawing.Color.Empty;
		private bool mShowLabels;
		#endregion
		#region Constructor
		/// <summary>
		/// Series built this way stay enabled. The chart type starts as Bar, the first member, and
		/// labels start off.
		/// </summary>
		public DataSeriesRepresentation(string name, string Description, System.Drawing.Color color)
		{
			mName = name;
			mDescription = Description;
			mColor = color;
		}
		/// <summary>
		/// Series built this way keep Color.Empty until a colour is assigned.
		/// </summary>
		public DataSeriesRepresentation(string name, string Description, bool enabled)
		{
			mName = name;
			mDescription = Description;
			mEnabled = enabled;
		}
		#endregion
		#region Methods
		[LocalizedDisplayName("DataSeriesRepresentation_Name")]
		[LocalizedDescription("DataSeriesRepresentation_Name_D")]
		public string Name
		{
			get { return mName; }
		}
		
		[LocalizedDisplayName("DataSeriesRepresentation_Description")]
		[LocalizedDescription("DataSeriesRepresentation_Description_D")]
		public string Description
		{
			get { return mDescription; }
		}
		/// <summary>
		/// Hidden from the grid, yet it still controls what Visible returns.
		/// </summary>
		[System.ComponentModel.Browsable(false)] 
		public bool Enabled
		{
			get { return mEnabled; }
			set { mEnabled = value; }
		}
		[LocalizedDisplayName("DataSeriesRepresentation_Visible")]
		[LocalizedDescription("DataSeriesRepresentation_Visible_D")]
		public bool Visible
		{
			get
			{
				// A disabled series always reports hidden, whatever was last set. Visible keeps
				// its own value, so enabling the series again brings back the earlier visibility.
				if (!Enabled)
					return false;
				return mVisible;
			}
			set
			{
				mVisible = value;
			}
		}
		[LocalizedDisplayName("DataSeriesRepresentation_ChartType")]
		[LocalizedDescription("DataSeriesRepresentation_ChartType_D")]
		public ChartTypeEnum ChartType
		{
			get { return mChartType; }
			set { mChartType = value; }
		}
		[LocalizedDisplayName("DataSeriesRepresentation_Color")]
		[LocalizedDescription("DataSeriesRepresentation_Color_D")]
		public System.Drawing.Color Color
		{
			get { return mColor; }
			set { mColor = value; }
		}
		[LocalizedDisplayName("DataSeriesRepresentation_ShowLabels")]
		[LocalizedDescription("DataSeriesRepresentation_ShowLabels_D")]
		public bool ShowLabels
		{
			get { return mShowLabels; }
			set { mShowLabels = value; }
		}
		#endregion
	}
	#endregion

	/// <summary>
	/// Class used to apply localization to the names in the PropertyGrid in Visual Studio.
	/// </summary>
	public class LocalizedDisplayNameAttribute : DisplayNameAttribute
	{
		/// <summary>
		/// Overrides the display name specified in base classes and looks up
		/// the resource file for the apppropriate translation.
		/// </summary>
		/// <param name="resourceId">the business object computed name's resource id</param>
		public LocalizedDisplayNameAttribute(string resourceId): base(GetStringFromResource(resourceId))
		{
		}

		/// <summary>
		/// Gets the localized string from the resource file.
		/// </summary>
		/// <param name="resourceId">the resource id</param>
		/// <returns>the localized string from the resource file</returns>
		private static string GetStringFromResource(string resourceId)
		{
			// The lookup runs once, when the attribute is built, so the text follows the culture
			// in effect at that moment. A missing translation shows the resource key itself.
			string t = Localization.Local.ResourceManager.GetString(resourceId, Localization.Local.Culture);
			if (t == null)
				t = resourceId;
			return t;
		}
	}

	/// <summary>
	/// Class used to apply localization to the decriptions in the PropertyGrids in Visual Studio.
	/// </summary>
	public class LocalizedDescriptionAttribute : DescriptionAttribute
	{
		/// <summary>
		/// Overrides the description specified in base classes and looks up
		/// the resource file for the apppropriate translation.
		/// </summary>
		/// <param name="resourceId">the resource id</param>
		public LocalizedDescriptionAttribute(string resourceId): base(GetStringFromResource(resourceId))
		{
		}

		/// <summary>
		/// Gets the localized string from the resource file.
		/// </summary>
		/// <param name="resourceId">the resource id</param>
		/// <returns>the localized string from the resource file</returns>
		private static string GetStringFromResource(string resourceId)
		{
			// Uses the same fallback as the display name: when a key has no resource, the key is
			// shown as the description.
			string t = Localization.Local.ResourceManager.GetString(resourceId, Localization.Local.Culture);
			if (t == null)
				t = resourceId;
			return t;
		}
	}

	/// <summary>
	/// An EnumConverter class that forms a description of each enumeration using the 
	/// associated DescriptionAttribute.
	/// </summary>
	internal class DescriptionEnumConverter : System.ComponentModel.EnumConverter
	{
		private System.Type _enumType;

		/// <summary>
		/// Initializes a new instance of the <see cref="DescriptionEnumConverter"/> class.
		/// </summary>
		/// <param name="type">The type to convert.</param>
		public DescriptionEnumConverter(Type type) : base(type)
		{
			_enumType = type;
		}

		/// <summary>
		/// Can the type of the value be converted to the specified destination type.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="destType">The destination type.</param>
		/// <returns>
		/// 	<c>true</c> if this instance ca the value be converted to the 
		/// specified destination type; otherwise, <c>false</c>.
		/// </returns>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
		{
			return destType == typeof(string);
		}

		/// <summary>
		/// Converts the given value object to the specified type, using the specified context 
		/// and culture information.
		/// </summary>
		/// <param name="context">A formatter context. You can extract additional information about the environment this converter is being invoked from.</param>
		/// <param name="culture">The culture to use.</param>
		/// <param name="value">The value.</param>
		/// <param name="destType">The destination type.</param>
		/// <returns>The converted value object.</returns>
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
		{
			// A null value is shown as empty text.
			if (value == null) return "";
			// Finds the enum field by name and returns its DescriptionAttribute text, which is the
			// localized text because LocalizedDescriptionAttribute derives from
			// DescriptionAttribute. A value with no field of that name makes Enum.GetName return
			// null, so GetField fails.
			System.ComponentModel.DescriptionAttribute da = (System.ComponentModel.DescriptionAttribute)Attribute.GetCustomAttribute(_enumType.GetField(Enum.GetName(_enumType, value)), typeof(System.ComponentModel.DescriptionAttribute));
			if(da != null)
				return da.Description;
			return value.ToString();
		}

		/// <summary>
		/// Can the type of the value previously converted to from the he specified type be converted back again.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="srcType">The source type.</param>
		/// <returns>
		/// 	<c>true</c> if this instance ca the value previously converted to from 
		/// the specified type be converted back again; otherwise, <c>false</c>.
		/// </returns>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type srcType)
		{
			return srcType == typeof(string);
		}

		/// <summary>
		/// Converts the specified value object, using the specified context and culture information, to an enum object.
		/// </summary>
		/// <param name="context">A formatter context. You can extract additional information about the environment this converter is being invoked from.</param>
		/// <param name="culture">The culture to use.</param>
		/// <param name="value">The value.</param>
		/// <returns>The converted value.</returns>
		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			// Matches the shown text against each field's description so that a choice picked in
			// the grid maps back to its member. When no description matches, the text is parsed as
			// a member name, so a raw name such as "Line" still converts.
			foreach (System.Reflection.FieldInfo fi in _enumType.GetFields())
			{
				System.ComponentModel.DescriptionAttribute dna = (System.ComponentModel.DescriptionAttribute)Attribute.GetCustomAttribute(fi, typeof(System.ComponentModel.DescriptionAttribute));
				if ((dna != null) && ((string)value == dna.Description))
					return Enum.Parse(_enumType, fi.Name);
			}
			// Text that is neither a description nor a member name makes Enum.Parse throw.
			return Enum.Parse(_enumType, (string)value);
		}
	}
}
