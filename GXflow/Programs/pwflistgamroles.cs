/*
 * Reads roles from the security repository through SdtGAMRepository.getroles, filtered by the
 * caller's name, and copies one page of them into workflow role objects holding Guid, Name and
 * Description. The count output is the number of roles the repository returned, not the number
 * copied. The error output is set to 1 when the repository reports errors.
 * pwfinternalexportgamroles calls it and treats a non-zero error as fatal.
 */
using GeneXus.Programs.genexussecurity;
using GeneXus.Application;
using GeneXus.Configuration;
using GeneXus.Data.NTier;
using GeneXus.Procedure;
using GeneXus.Utils;
using GeneXus.Data;
using GeneXus.Data.ADO;
using GeneXus.Search;
using System.Xml.Serialization;
namespace GXflow.Programs
{
	public class pwflistgamroles : GXProcedure
	{
		/// <summary>
		/// Standalone use owns its context and closes its connections in cleanup. The overload
		/// below shares the caller's context with IsMain false.
		/// </summary>
		public pwflistgamroles( )
		{
			context = new GxContext( );
			DataStoreUtil.LoadDataStores( context);
			IsMain = true ;
			context.SetDefaultTheme("GXflowDS", true);
		}

		public pwflistgamroles( IGxContext context )
		{
			this.context = context;
			IsMain = false;
		}

		public void execute( SdtWFSDTFilter aP0_filter ,
							 string aP1_order ,
							 out GXBaseCollection<SdtWFSDTRoles_WFSDTRole> aP2_roles ,
							 out long aP3_count ,
							 out short aP4_WFError )
		{
			// The filter object is kept by reference, and only its Name, Start and Limit are read.
			this.AV16filter = aP0_filter;
			this.AV29order = aP1_order;
			this.AV35roles = new GXBaseCollection<SdtWFSDTRoles_WFSDTRole>( context, "WFSDTRole", "GXflow_Stable") ;
			this.AV14count = 0 ;
			this.AV41WFError = 0 ;
			initialize();
			ExecuteImpl();
			aP2_roles=this.AV35roles;
			aP3_count=this.AV14count;
			aP4_WFError=this.AV41WFError;
		}

		/// <summary>
		/// Returns the error flag as the value and passes the roles and count back as out
		/// arguments.
		/// </summary>
		public short executeUdp( SdtWFSDTFilter aP0_filter ,
								 string aP1_order ,
								 out GXBaseCollection<SdtWFSDTRoles_WFSDTRole> aP2_roles ,
								 out long aP3_count )
		{
			execute(aP0_filter, aP1_order, out aP2_roles, out aP3_count, out aP4_WFError);
			return AV41WFError ;
		}

		public void executeSubmit( SdtWFSDTFilter aP0_filter ,
								   string aP1_order ,
								   out GXBaseCollection<SdtWFSDTRoles_WFSDTRole> aP2_roles ,
								   out long aP3_count ,
								   out short aP4_WFError )
		{
			this.AV16filter = aP0_filter;
			this.AV29order = aP1_order;
			this.AV35roles = new GXBaseCollection<SdtWFSDTRoles_WFSDTRole>( context, "WFSDTRole", "GXflow_Stable") ;
			this.AV14count = 0 ;
			this.AV41WFError = 0 ;
			SubmitImpl();
			aP2_roles=this.AV35roles;
			aP3_count=this.AV14count;
			aP4_WFError=this.AV41WFError;
		}

		protected override void ExecutePrivate( )
		{
			// Only the name is carried over, so start and limit never reach the repository and
			// paging is done on the full result below.
			AV19GAMRoleFilter.gxTpr_Name = AV16filter.gxTpr_Name;
			AV20GAMRoles = new SdtGAMRepository(context).getroles( AV19GAMRoleFilter, out  AV18GAMErrors);
			// A repository that reports errors sets the error output, so callers do not take the
			// missing roles for an empty list.
			if ( AV18GAMErrors.Count > 0 )
			{
				AV41WFError = 1;
			}
			// Count is taken even after errors were reported, so the loop below still copies
			// whatever roles came back.
			AV14count = AV20GAMRoles.Count;
			AV22i = AV16filter.gxTpr_Start;
			// Limit is compared with the position itself, not with the number copied. With 7
			// roles, start 3 and limit 5 copy positions 3 to 5, and limit 0 copies 3 to 7. Start 6
			// with limit 4 copies none.
			while ( ( AV22i <= AV14count ) && ( ( AV22i <= AV16filter.gxTpr_Limit ) || ( AV16filter.gxTpr_Limit == 0 ) ) )
			{
				// The position is cast to int for Item, and a new workflow role is created for
				// each item, so every output entry is a distinct object.
				AV8GAMRole = AV20GAMRoles.Item((int)AV22i);
				AV46role = new SdtWFSDTRoles_WFSDTRole(context);
				AV46role.gxTpr_Guid = AV8GAMRole.gxTpr_Guid;
				AV46role.gxTpr_Name = AV8GAMRole.gxTpr_Name;
				AV46role.gxTpr_Description = AV8GAMRole.gxTpr_Description;
				AV35roles.Add(AV46role, 0);
				AV22i = AV22i+1;
			}
			cleanup();
		}

		public override void cleanup( )
		{
			CloseCursors();
			if ( IsMain )
			{
				context.CloseConnections();
			}
			ExitApp();
		}

		public override void initialize( )
		{
			AV35roles = new GXBaseCollection<SdtWFSDTRoles_WFSDTRole>( context, "WFSDTRole", "GXflow_Stable");
			AV19GAMRoleFilter = new SdtGAMRoleFilter(context);
			AV20GAMRoles = new GXExternalCollection<SdtGAMRole>( context, "GeneXus.Programs.genexussecurity.SdtGAMRole", "GXflow.Programs");
			AV18GAMErrors = new GXExternalCollection<SdtGAMError>( context, "GeneXus.Programs.genexussecurity.SdtGAMError", "GXflow.Programs");
			AV8GAMRole = new SdtGAMRole(context);
			AV46role = new SdtWFSDTRoles_WFSDTRole(context);
		}

		string GXflowDataStore
		{
			get
			{
				if (_GXflowDataStore == null)
				{
					if (!Config.GetValueOf("GXflowDataStore", out _GXflowDataStore))
					{
						_GXflowDataStore = "Default";
					}
				}
				return _GXflowDataStore;
			}
		}
		string GXflowDBSchema
		{
			get
			{
				if (_GXflowDBSchema == null)
				{
					if (!Config.GetValueOf("GXflowDBSchema", out _GXflowDBSchema))
					{
						_GXflowDBSchema = "";
					}
				}
				return _GXflowDBSchema;
			}
		}
		string GXFlowDeclareRI
		{
			get
			{
				if (_GXFlowDeclareRI == null)
				{
					if (!Config.GetValueOf("GXflowDeclareRI", out _GXFlowDeclareRI))
					{
						_GXFlowDeclareRI = "";
					}
				}
				return _GXFlowDeclareRI;
			}
		}
		string GXflowDBSchemaPrefix
		{
			get
			{
				if (GXflowDBSchema != string.Empty)
				{
					return GXflowDBSchema + ".";
				}
				return string.Empty;
			}
		}
		static string _GXFlowDeclareRI=null;
		static string _GXflowDataStore=null;
		static string _GXflowDBSchema=null;
		/// <summary>
		/// Starts at 0 in execute and becomes 1 only when getroles reports errors.
		/// </summary>
		private short AV41WFError ;
		private long AV14count ;
		private long AV22i ;
		private string AV29order ;
		private SdtWFSDTFilter AV16filter ;
		private GXBaseCollection<SdtWFSDTRoles_WFSDTRole> AV35roles ;
		private SdtGAMRoleFilter AV19GAMRoleFilter ;
		private GXExternalCollection<SdtGAMRole> AV20GAMRoles ;
		private GXExternalCollection<SdtGAMError> AV18GAMErrors ;
		private SdtGAMRole AV8GAMRole ;
		private SdtWFSDTRoles_WFSDTRole AV46role ;
		private GXBaseCollection<SdtWFSDTRoles_WFSDTRole> aP2_roles ;
		private long aP3_count ;
		private short aP4_WFError ;
	}
}
