namespace PelriBex.Navitir.IR.Native.File.Model
{
	/// <summary>
	/// View类型
	/// </summary>
	public enum ViewType
	{
		/// <summary>
		/// 红外视图
		/// </summary>
		Thermal = 1,
		/// <summary>
		/// 画中画视图
		/// </summary>
		PicInPic = 2,
		/// <summary>
		/// 自绘融合视图
		/// </summary>
		Blend = 3,
		/// <summary>
		/// 相机实时融合
		/// </summary>
		Fusion = 4
	}
}
