/*
 * Exposes the role export as a procedure that returns text. It normalizes the paging arguments,
 * asks pwfinternalexportgamroles for the filtered role list, serializes that list to JSON and
 * encrypts it with Encrypt64 under a key read through context.GetMessage. The REST controller in
 * pwfexportgamrolesrest_services creates it with the request's context and reads data and the
 * echoed limit back from execute.
 */
using GeneXus.Application;
using GeneXus.Configuration;
using GeneXus.Data.NTier;
using GeneXus.Procedure;
using GeneXus.Utils;
namespace GXflow.Programs
{
	public class pwfexportgamrolesrest : GXProcedure
	{
		/// <summary>
		/// Standalone use builds its own context and sets IsMain, so cleanup closes the connections
		/// this instance opened.
		/// </summary>
		public pwfexportgamrolesrest( )
		{
			context = new GxContext( );
			DataStoreUtil.LoadDataStores( context);
			IsMain = true ;
			context.SetDefaultTheme("GXflowDS", true);
		}

		/// <summary>
		/// Nested use shares the caller's context with IsMain false, so cleanup leaves the caller's
		/// connections open.
		/// </summary>
		public pwfexportgamrolesrest( IGxContext context )
		{
			this.context = context;
			IsMain = false;
		}

		public void execute( long aP0_parm_start ,
							 ref long aP1_parm_limit ,
							 out string aP2_data )
		{
			this.AV45parm_start = aP0_parm_start;
			this.AV46parm_limit = aP1_parm_limit;
			this.AV44data = "" ;
			initialize();
			ExecuteImpl();
			aP1_parm_limit=this.AV46parm_limit;
			aP2_data=this.AV44data;
		}

		public string executeUdp( long aP0_parm_start ,
								  ref long aP1_parm_limit )
		{
			execute(aP0_parm_start, ref aP1_parm_limit, out aP2_data);
			return AV44data ;
		}

		/// <summary>
		/// Same argument hand-off as execute, but it goes through SubmitImpl without calling
		/// initialize first.
		/// </summary>
		public void executeSubmit( long aP0_parm_start ,
								   ref long aP1_parm_limit ,
								   out string aP2_data )
		{
			this.AV45parm_start = aP0_parm_start;
			this.AV46parm_limit = aP1_parm_limit;
			this.AV44data = "" ;
			SubmitImpl();
			aP1_parm_limit=this.AV46parm_limit;
			aP2_data=this.AV44data;
		}

		protected override void ExecutePrivate( )
		{
			// A start of 0 becomes 1 because the listing reads positions from 1. Any other value,
			// negative included, passes through unchanged.
			if ( AV45parm_start == 0 )
			{
				AV33start = 1;
			}
			else
			{
				AV33start = AV45parm_start;
			}
			// Both branches keep the value, so the limit reaches the export as given, and 0 still
			// means no upper bound there.
			if ( AV46parm_limit == 0 )
			{
				AV20limit = 0;
			}
			else
			{
				AV20limit = AV46parm_limit;
			}
			new GXflow.Programs.pwfinternalexportgamroles(context ).execute( AV33start, AV20limit, out  AV31roles) ;
			// ToJSonString(false) serializes the whole collection, and callers receive only the
			// encrypted text, never the JSON itself.
			AV44data = Encrypt64( AV31roles.ToJSonString(false), context.GetMessage( "00000000000000000000000000000000", "")) ;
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
			AV44data = "" ;
			AV31roles = new GXBaseCollection<SdtWFSDTRoles_WFSDTRole>( context, "WFSDTRole", "GXflow_Stable");
		}

		/// <summary>
		/// Configuration values are read once and cached in static fields shared by every instance
		/// of this class. A missing key falls back to "Default" or an empty string.
		/// </summary>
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
		private long AV45parm_start ;
		private string AV44data ;
		private long AV46parm_limit ;
		private long AV33start ;
		private long AV20limit ;
		private GXBaseCollection<SdtWFSDTRoles_WFSDTRole> AV31roles ;
		private long aP1_parm_limit ;
		private string aP2_data ;
	}
}
