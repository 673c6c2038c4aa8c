using System;

#region Infragistics.Controls.Maps.IMapRenderDeferralHandler

namespace Infragistics.Controls.Maps
{
	using Infragistics;
	using System.Windows;
	using System.Windows.Controls;
	using System.ComponentModel;

	[EditorBrowsable(EditorBrowsableState.Never)]
	public  interface IMapRenderDeferralHandler
	{
		void Register(DependencyObject source, Action<bool> refresh);
		void UnRegister(DependencyObject source);
		void DeferredRefresh();
	}
}

#endregion Infragistics.Controls.Maps.IMapRenderDeferralHandler


#region Infragistics.Controls.Maps.DownloadingMultiScaleImageEventArgs

namespace Infragistics.Controls.Maps
{
	using Infragistics;
	using System.ComponentModel;
	using System.Windows;
	using Path = System.IO.Path;
	using Directory = System.IO.Directory;
	using global::System.Collections;
	using System.Windows.Controls;
	using global::System.Linq;

	public delegate void DownloadingMultiScaleImageEventHandler(object sender, DownloadingMultiScaleImageEventArgs args);
}

#endregion Infragistics.Controls.Maps.DownloadingMultiScaleImageEventArgs


#region Infragistics.Controls.Maps.XBaseDataType

namespace Infragistics.Controls.Maps
{
	/// <exclude />
	public   enum XBaseDataType
	{
		///<summary>
		/// Character data type corresponds to the char field type in an XBase .dbf file.
		///</summary>
		Character,
		
		///<summary>
		/// Number data type corresponds to the numeric field type in an XBase .dbf file.
		///</summary>
		Number,
		
		///<summary>
		/// Logical data type corresponds to the logical field type in an XBase .dbf file.
		///</summary>
		Logical,
		
		///<summary>
		/// Date data type corresponds to the dbase date field type in an XBase .dbf file.
		///</summary>
		Date,
		
		///<summary>
		/// Memo data type corresponds to the memo field type in an XBase .dbf file.
		///</summary>
		Memo,
		
		///<summary>
		///   FloatingPoint data type corresponds to the float field type in an XBase .dbf file.
		///</summary>
		FloatingPoint,
		
		///<summary>
		///   Binary data type corresponds to the Binary variant type in an XBase .dbf file.
		///</summary>
		Binary,

		///<summary>
		///   General data type corresponds to the General variant type in an XBase .dbf file.
		///</summary>
		General,
		
		///<summary>
		///   Picture data type corresponds to the picture field type in an XBase .dbf file.
		///</summary>
		Picture,
		
		///<summary>
		///   Currency data type corresponds to the dbase5 currency field type in an XBase .dbf file.
		///</summary>
		Currency,
		
		///<summary>
		///   DateTime data type corresponds to the dbase5 datetime field type in an XBase .dbf file.
		///</summary>
		DateTime,
		
		///<summary>
		///   Integer data type corresponds to the fox integer field type in an XBase .dbf file.
		///</summary>
		Integer,
		
		///<summary>
		///   VariField data type corresponds to the varifield field type in an XBase .dbf file.
		///</summary>
		VariField,

		///<summary>
		///   Variant data type corresponds to the Variant attribute data type in an XBase .dbf file.
		///</summary>
		Variant,
		
		///<summary>
		///   Timestamp data type corresponds to the dbase7 timestamp field type in an XBase .dbf file.
		///</summary>
		Timestamp,
		
		///<summary>
		///   Double data type corresponds to the dbase7 8-byte double field type in an XBase .dbf file.
		///</summary>
		Double,
		
		///<summary>
		///   AutoIncrement data type corresponds to the dbase7 auto-increment field type in an XBase .dbf file.
		///</summary>
		AutoIncrement
	}

	
}

#endregion Infragistics.Controls.Maps.XBaseDataType


#region Infragistics.Controls.Maps.ShapeType

namespace Infragistics.Controls.Maps
{
	/// <summary>
	/// Specifies the type of shapes that exist in a ShapeFile.
	/// </summary>
	public   enum ShapeType
	{
		/// <summary>
		/// (Value = 0) Indicates a Null shape.
		/// </summary>
		None, 

		/// <summary>
		/// (Value = 1) Points are stored as standard Point objects.
		/// </summary>
		Point = 1, 

		/// <summary>
		/// (Value = 3) PolyLines share common parts (segments) and bounding boxes.
		/// </summary>
		PolyLine = 3, 

		/// <summary>
		/// (Value = 5) Polygons share common parts (rings) and bounding boxes.
		/// </summary>
		Polygon = 5, 

		/// <summary>
		/// (Value = 8) PolyPoints share a bounding box.
		/// </summary>
		PolyPoint = 8, 

		/// <summary>
		/// (Value = 11) PointZ shapes carry a M value, which specifies measured value
		/// for a given point. A measure is treated as an attribute of a vertex.
		/// </summary>
		PointZ = 11, 

		/// <summary>
		/// (Value = 13) PolylineZ share common parts and vertices that carry 
		/// a M value, which specifies measured value for a given vertex. 
		/// A measure is treated as an attribute of a vertex.
		/// </summary>
		PolyLineZ = 13, 

		/// <summary>
		/// (Value = 15) PolygonZ share common parts and vertices that carry 
		/// a M value, which specifies measured value for a given vertex. 
		/// A measure is treated as an attribute of a vertex.
		/// </summary>
		PolygonZ = 15, 

		/// <summary>
		/// (Value = 18) PolyPointZ share a bounding box and vertex points 
		/// that carry a M value, which specifies measured value for 
		/// a given vertex. A measure is treated as an attribute of a vertex.
		/// </summary>
		PolyPointZ = 18, 

		/// <summary>
		/// (Value = 21) A point with a Measure (M) coordinate value (note no Z support).
		/// </summary>
		PointM = 21, 

		/// <summary>
		/// (Value = 23) A PolyLine with a Measure (M) dimension (values optional) but no Z support.
		/// </summary>
		PolyLineM = 23, 

		/// <summary>
		/// (Value = 25) A Polygon with a Measure (M) dimension (values optional) but no Z support.
		/// </summary>
		PolygonM = 25, 

		/// <summary>
		/// (Value = 28) A MultiPoint with a Measure (M) dimension (values optional) but no Z support.
		/// </summary>
		PolyPointM = 28, 

		/// <summary>
		/// (Value = 31) A MultiPatch (Z values optional).
		/// </summary>
		PolyPatch = 31
	}

	
}

#endregion Infragistics.Controls.Maps.ShapeType


#region Infragistics.Controls.Maps.ImageStreamValidEventHandler

namespace Infragistics.Controls.Maps
{
	using Infragistics.Controls.Maps;

	public delegate bool ImageStreamValidEventHandler(object sender, ImageStreamValidEventArgs args);

	
}

#endregion Infragistics.Controls.Maps.ImageStreamValidEventHandler


#region Infragistics.Controls.Maps.GetTileImageUriArgs

namespace Infragistics.Controls.Maps
{
	using Infragistics.Controls.Maps;
	using global::System.Linq;
	
	public delegate void GetTileImageUriEventHandler(object sender, GetTileImageUriArgs e);
}

#endregion Infragistics.Controls.Maps.GetTileImageUriArgs


#region Infragistics.Controls.Maps.LineCap

namespace Infragistics.Controls.Maps
{
	/// <summary>
	/// Specifies the type of line cap that can be used.
	/// </summary>
	public   enum LineCap
	{
		/// <summary>Specifies no line cap.</summary>
		None = 0, 

		/// <summary>Specifies an ellipse line cap.</summary>
		Ellipse = 1, 

		/// <summary>Specifies an arrow anchored line cap, which can help in 
		/// distinguishing between the start and end points of the stroke.</summary>
		Arrow = 2, 

		/// <summary>Specifies a solid arrow anchored line cap, which can 
		/// help in distinguishing between the start and end points of the stroke.</summary>
		SolidArrow = 3, 

		/// <summary>Specifies a diamond line cap.</summary>
		Diamond = 4, 

		/// <summary>Specifies a tee line cap.</summary>
		Tee = 5, 

		/// <summary>Specifies a square line cap.</summary>
		Square = 6, 

		/// <summary>Specifies a cross line cap.</summary>
		Cross = 7
	}

	
}

#endregion Infragistics.Controls.Maps.LineCap
