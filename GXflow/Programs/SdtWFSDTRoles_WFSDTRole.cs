using System.Text.Json.Serialization;
using GeneXus.Application;
namespace GXflow.Programs
{
	/// <summary>
	/// A workflow role as it travels in the exported and imported JSON.
	/// </summary>
	public class SdtWFSDTRoles_WFSDTRole
	{
		public SdtWFSDTRoles_WFSDTRole( )
		{
		}

		public SdtWFSDTRoles_WFSDTRole( IGxContext context )
		{
		}

		[JsonPropertyName("Id")]
		public long gxTpr_Id { get; set; }
		[JsonPropertyName("Guid")]
		public string gxTpr_Guid { get; set; } = "";
		[JsonPropertyName("Name")]
		public string gxTpr_Name { get; set; } = "";
		[JsonPropertyName("Description")]
		public string gxTpr_Description { get; set; } = "";
	}
}
