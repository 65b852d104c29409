/*
 * Builds the list of roles to export. It reads one page of security roles through pwflistgamroles,
 * throws when that listing reports an error, and copies every role except a fixed set into the
 * output collection. Paging happens before the exclusion, so a page can hold fewer roles than its
 * limit. pwfexportgamrolesrest calls it and then serializes and encrypts the result.
 */
using System;
using GeneXus.Application;
using GeneXus.Configuration;
using GeneXus.Data.NTier;
using GeneXus.Procedure;
using GeneXus.Utils;
using GeneXus.Data;
using System.Xml.Serialization;
namespace GXflow.Programs
{
	public class pwfinternalexportgamroles : GXProcedure
	{
		/// <summary>
		/// Standalone use gets its own context with IsMain set, so cleanup closes its connections.
		/// The context overload below shares the caller's context and leaves those connections
		/// open.
		/// </summary>
		public pwfinternalexportgamroles( )
		{
			context = new GxContext( );
			DataStoreUtil.LoadDataStores( context);
			IsMain = true ;
			context.SetDefaultTheme("GXflowDS", true);
		}

		public pwfinternalexportgamroles( IGxContext context )
		{
			this.context = context;
			IsMain = false;
		}

		/// <summary>
		/// initialize replaces the collection created here, and ExecutePrivate fills that
		/// replacement before it is handed back as roles.
		/// </summary>
		public void execute( long aP0_start ,
							 long aP1_limit ,
							 out GXBaseCollection<SdtWFSDTRoles_WFSDTRole> aP2_roles )
		{
			this.AV37start = aP0_start;
			this.AV24limit = aP1_limit;
			this.AV35roles = new GXBaseCollection<SdtWFSDTRoles_WFSDTRole>( context, "WFSDTRole", "GXflow_Stable") ;
			initialize();
			ExecuteImpl();
			aP2_roles=this.AV35roles;
		}

		public GXBaseCollection<SdtWFSDTRoles_WFSDTRole> executeUdp( long aP0_start ,
																	 long aP1_limit )
		{
			execute(aP0_start, aP1_limit, out aP2_roles);
			return AV35roles ;
		}

		/// <summary>
		/// Unlike execute, this runs through SubmitImpl and does not call initialize here.
		/// </summary>
		public void executeSubmit( long aP0_start ,
								   long aP1_limit ,
								   out GXBaseCollection<SdtWFSDTRoles_WFSDTRole> aP2_roles )
		{
			this.AV37start = aP0_start;
			this.AV24limit = aP1_limit;
			this.AV35roles = new GXBaseCollection<SdtWFSDTRoles_WFSDTRole>( context, "WFSDTRole", "GXflow_Stable") ;
			SubmitImpl();
			aP2_roles=this.AV35roles;
		}

		protected override void ExecutePrivate( )
		{
			// Start and limit pass to the listing unchanged, so its rules apply: limit is the last
			// position read, and 0 reads to the end.
			AV15filter.gxTpr_Start = AV37start;
			AV15filter.gxTpr_Limit = AV24limit;
			// The count output is not used here. A listing that fails stops the export, so the
			// failure is not returned as an empty list of roles.
			new GXflow.Programs.pwflistgamroles(context ).execute( AV15filter,  AV28order, out  AV48allRoles, out  AV13count, out  AV41WFError) ;
			if ( AV41WFError != 0 )
			{
				throw new Exception( "The security roles could not be read");
			}
			// Positions run from 1 to Count inclusive, matching how Item is read here.
			AV49roleIndex = 1;
			while ( AV49roleIndex <= AV48allRoles.Count )
			{
				AV34role = AV48allRoles.Item(AV49roleIndex);
				// A role is kept only when its Guid differs from all nine listed values and its
				// Name is neither "Unknown" nor "Administrator". A match on any one of the eleven
				// tests drops the role. Example: a page of 10 roles with 2 matches returns 8.
				if ( ( StringUtil.StrCmp(AV34role.gxTpr_Guid, "9b4dc916-1019-4af2-958c-c433dd45e2b1") != 0 ) && ( StringUtil.StrCmp(AV34role.gxTpr_Guid, "0052c515-3d6f-4aca-a237-6fea92679131") != 0 ) && ( StringUtil.StrCmp(AV34role.gxTpr_Guid, "0c36e227-7ad4-471c-820c-d2437a4ec704") != 0 ) && ( StringUtil.StrCmp(AV34role.gxTpr_Guid, "848c63b0-c443-44b6-bdbe-b0d653e2b3af") != 0 ) && ( StringUtil.StrCmp(AV34role.gxTpr_Guid, "e3dd98ff-7dad-4808-88f4-bd0a2258e157") != 0 ) && ( StringUtil.StrCmp(AV34role.gxTpr_Guid, "ebf1d42e-e316-4c22-8f9d-55933f86a678") != 0 ) && ( StringUtil.StrCmp(AV34role.gxTpr_Guid, "ac3755a7-0f37-487e-a5fc-78f9565af24d") != 0 ) && ( StringUtil.StrCmp(AV34role.gxTpr_Guid, "5f93932b-ac3f-48dc-a20f-660bfb8d670b") != 0 ) && ( StringUtil.StrCmp(AV34role.gxTpr_Guid, "2a056983-867d-46ac-af50-079fd66d4586") != 0 ) && ( StringUtil.StrCmp(AV34role.gxTpr_Name, "Unknown") != 0 ) && ( StringUtil.StrCmp(AV34role.gxTpr_Name, "Administrator") != 0 ) )
				{
					AV35roles.Add(AV34role, 0);
				}
				AV49roleIndex = AV49roleIndex+1;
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
			AV15filter = new SdtWFSDTFilter(context);
			AV28order = "" ;
			AV48allRoles = new GXBaseCollection<SdtWFSDTRoles_WFSDTRole>( context, "WFSDTRole", "GXflow_Stable");
			AV34role = new SdtWFSDTRoles_WFSDTRole(context);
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
		/// Non-zero when the listing reported repository errors, and checked right after that call.
		/// </summary>
		private short AV41WFError ;
		private int AV49roleIndex ;
		private long AV37start ;
		private long AV24limit ;
		private long AV13count ;
		private string AV28order ;
		private GXBaseCollection<SdtWFSDTRoles_WFSDTRole> AV35roles ;
		private SdtWFSDTFilter AV15filter ;
		private GXBaseCollection<SdtWFSDTRoles_WFSDTRole> AV48allRoles ;
		private SdtWFSDTRoles_WFSDTRole AV34role ;
		private GXBaseCollection<SdtWFSDTRoles_WFSDTRole> aP2_roles ;
	}
}
