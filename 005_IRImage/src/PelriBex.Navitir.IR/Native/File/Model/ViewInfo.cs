using System.Drawing;

namespace PelriBex.Navitir.IR.Native.File.Model
{
	/// <summary>
	/// 视图信息
	/// </summary>
	public struct ViewInfo
	{
		/// <summary>
		/// 视图类型
		/// </summary>
		public ViewType Type { get; set; }

		/// <summary>
		/// 红外图像透明度，取值范围为0~100，0为完全透明，100为不透明
		/// </summary>
		public byte Alpha { get; set; }

		/// <summary>
		/// 红外图像区域，取值范围为0~1，原点在画布左上角
		/// </summary>
		public RectangleF Area { get; set; }
	}
}
