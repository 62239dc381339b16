namespace PelriBex.Navitir.IR.Native.File.Model
{

	/// <summary>
	/// GainMode
	/// </summary>
	public enum GainMode 
	{

		/// <summary>
		/// Fixed
		/// </summary>
		Fixed = 1,

		/// <summary>
		/// Auto
		/// </summary>
		Auto = 2,

		/// <summary>
		/// Touch
		/// </summary>
		Touch = 3
	}
}
