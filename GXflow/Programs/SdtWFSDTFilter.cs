using GeneXus.Application;
namespace GXflow.Programs
{
	/// <summary>
	/// The window (Start and Limit, 1-based positions) and name filter of a role listing.
	/// </summary>
	public class SdtWFSDTFilter
	{
		public SdtWFSDTFilter( )
		{
		}

		public SdtWFSDTFilter( IGxContext context )
		{
		}

		public long gxTpr_Start { get; set; }
		public long gxTpr_Limit { get; set; }
		public string gxTpr_Name { get; set; } = "";
	}
}
