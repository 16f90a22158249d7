namespace IPADLib
{
	/// <summary>
	/// Support the iPAD interface
	/// </summary>
	public class iPadComm
	{
		/// <summary>
		/// Create iPad comm object
		/// </summary>
		public iPadComm()
		{
		} 
	}
}
