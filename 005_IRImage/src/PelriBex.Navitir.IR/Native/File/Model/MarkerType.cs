namespace PelriBex.Navitir.IR.Native.File.Model
{
	/// <summary>
	/// MarkerType
	/// </summary>
	public enum MarkerType
	{

		/// <summary>
		/// Spot
		/// </summary>
		Spot = 1,

		/// <summary>
		/// 矩形
		/// </summary>
		Rectangle = 3,

		/// <summary>
		/// Ellipse
		/// </summary>
		Ellipse = 4,

		/// <summary>
		/// Polygon
		/// </summary>
		Polygon = 5,

		/// <summary>
		/// Polyline
		/// </summary>
		Polyline = 6
	}
}
