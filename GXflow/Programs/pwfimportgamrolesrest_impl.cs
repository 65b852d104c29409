/*
 * Exposes a POST endpoint that imports workflow roles into GAM from an encrypted payload. The
 * controller reads the "data" field from the request body and runs pwfimportgamrolesrest on its
 * own context. That procedure decrypts the string with Decrypt64, parses the JSON into a
 * collection of WFSDTRole items and passes it to pwfinternalimportgamroles. The internal procedure
 * creates or updates one GAM role per item and writes the outcome for each as a status message.
 * The caller then commits its data stores; the two data store helpers declare no cursors, so no
 * SQL of their own runs.
 */
using GeneXus;
using GeneXus.Application;
using GeneXus.Cache;
using GeneXus.Configuration;
using GeneXus.Data;
using GeneXus.Data.ADO;
using GeneXus.Data.NTier;
using GeneXus.Data.NTier.ADO;
using GeneXus.Messages;
using GeneXus.Metadata;
using GeneXus.Process;
using GeneXus.Programs;
using GeneXus.Procedure;
using GeneXus.Resources;
using GeneXus.Services;
using GeneXus.Utils;
using GeneXus.Programs.genexussecurity;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;
using System.Xml.Serialization;
using System.Threading.Tasks;
namespace GXflow.Programs {
	/// <summary>
	/// Controller reached at rest/pwfimportgamrolesrest; it returns no body, so callers learn
	/// nothing from the response beyond its status.
	/// </summary>
	[ApiController]	
	[Route("rest/pwfimportgamrolesrest")] 
	public  class pwfimportgamrolesrest_services : GxRestService
	{
		/// <summary>
		/// Request body holding only the "data" string.
		/// </summary>
		public class pwfimportgamrolesrest_RequestData 
		{
			string _AV10data;
			[JsonPropertyName("data")]
			public  string data
			{
				get {
					// The setter never stores null, but the field starts out null when "data" is
					// absent from the body, so this check makes that case read as an empty string
					// too.
					if ( StringUtil.StrCmp(_AV10data, null) == 0 )
					{
						return "";
					}
					else
					{
						return _AV10data;
					}
				}
	
				set {
					if ( value == null )
					{
						_AV10data = "";
					}
					else
					{
						_AV10data = value;
					}
				}
			}
		}

		[HttpPost] 
		public async Task<ActionResult> execute( pwfimportgamrolesrest_RequestData entity )
		{
			// A missing body is replaced by an empty request, so the procedure still runs, with
			// data equal to "".
			if ( entity == null )
			{
				entity = new GXflow.Programs.pwfimportgamrolesrest_services.pwfimportgamrolesrest_RequestData();
			}
			string AV10data = entity.data;
			try
			{
				// When the header check fails, Not Modified is returned and no import runs.
				if ( ! ProcessHeaders("pwfimportgamrolesrest") )
				{
					return GetNotModified();
				}
				// The worker shares this service's context, so the import runs in the same request
				// scope. RunAsMain decides whether the worker's cleanup closes the connections.
				pwfimportgamrolesrest worker = new pwfimportgamrolesrest(context) ;
				worker.IsMain = RunAsMain;
				worker.execute( AV10data );
				worker.cleanup();
				// Import results are reported only as status messages on the context, never in the
				// response.
				return EmptyResult();
			}
			catch (Exception e)
			{
				return HandleException(e);
			}
			finally
			{
				// Runs on success, on failure and on the Not Modified path alike.
				Cleanup();
			}
		}
		/// <summary>
		/// Answers preflight requests by listing the allowed verbs.
		/// </summary>
		[HttpOptions]
		public async Task<ActionResult> OptionsMethod()
		{
			Response.Headers.Add("Allow", "POST, OPTIONS");
			return EmptyResult();
		}
	}

	/// <summary>
	/// Writes each role of the given collection into GAM: it updates the role when its GUID is
	/// found and creates it otherwise, then reports per-role results as status messages.
	/// </summary>
	public  class pwfinternalimportgamroles : GXProcedure
	{
		/// <summary>
		/// Config values are read once and cached in static fields shared by all instances; a
		/// missing key falls back to "Default" here and to "" for the other two.
		/// </summary>
		private static string _GXflowDataStore = null;
		static private string GXflowDataStore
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

		private static string _GXflowDBSchema = null;
		static private string GXflowDBSchema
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

		private static string _GXFlowDeclareRI = null;
		static private string GXFlowDeclareRI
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
		/// <summary>
		/// Yields the schema plus a dot, e.g. schema "wf" gives "wf.", or an empty string when no
		/// schema is configured.
		/// </summary>
		private static string GXflowDBSchemaPrefix
		{
			get
			{
				if (GXflowDBSchema != string.Empty)
					return GXflowDBSchema+".";
				return string.Empty;
			}
		}

		/// <summary>
		/// A standalone run builds its own context and marks itself main, so cleanup will close the
		/// connections it opened.
		/// </summary>
		public pwfinternalimportgamroles( )
		{
			context = new GxContext( );
			DataStoreUtil.LoadDataStores( context);
			IsMain = true;
			context.SetDefaultTheme("GXflowDS", true);
		}

		/// <summary>
		/// With a borrowed context the procedure is not main and leaves closing the connections to
		/// the owner.
		/// </summary>
		public pwfinternalimportgamroles( IGxContext context )
		{
			this.context = context;
			IsMain = false;
		}
		public void execute( GXBaseCollection<SdtWFSDTRoles_WFSDTRole> aP0_roles )
		{
			this.AV38roles = aP0_roles;
			initialize();
			ExecuteImpl();
		}

		public void executeSubmit( GXBaseCollection<SdtWFSDTRoles_WFSDTRole> aP0_roles )
		{
			this.AV38roles = aP0_roles;
			SubmitImpl();
		}
		protected override void ExecutePrivate( )
		{
			// Collection indexes are 1-based: Item(1) is the first role and the loop ends after
			// Item(Count).
			AV39roleIndex = 1;
			while ( AV39roleIndex <= AV38roles.Count )
			{
				AV37role = AV38roles.Item(AV39roleIndex);
				// An empty error list means a role with this GUID exists; it is then loaded by id
				// so the save updates that record rather than a partial copy.
				AV20GAMRole = new SdtGAMRepository(context).getrolebyguid(AV37role.gxTpr_Guid, out AV18GAMErrors);
				if ( AV18GAMErrors.Count == 0 )
				{
					AV20GAMRole.load( AV20GAMRole.gxTpr_Id);
				}
				else
				{
					// Any lookup error is treated as not found, and a new role is built with the
					// trimmed GUID.
					AV20GAMRole = new SdtGAMRole(context);
					AV20GAMRole.gxTpr_Guid = StringUtil.Trim( AV37role.gxTpr_Guid);
				}
				// Name and description are overwritten from the input in both cases before saving.
				AV20GAMRole.gxTpr_Name = StringUtil.Trim( AV37role.gxTpr_Name);
				AV20GAMRole.gxTpr_Description = StringUtil.Trim( AV37role.gxTpr_Description);
				AV20GAMRole.save();
				// Results are reported only for positive ids outside 9900 to 9999. For example, id
				// 12 gets a message, while ids 0 and 9950 are saved silently.
				if ( AV37role.gxTpr_Id > 0 )
				{
					if ( AV37role.gxTpr_Id < 9900 || AV37role.gxTpr_Id > 9999 )
					{
						if ( AV20GAMRole.fail() )
						{
							AV18GAMErrors = AV20GAMRole.geterrors();
							AV40errorIndex = 1;
							while ( AV40errorIndex <= AV18GAMErrors.Count )
							{
								AV8GAMError = AV18GAMErrors.Item(AV40errorIndex);
								// Code 42 is ignored. Code 177 produces an "already exists"
								// message only when the search for "GXflow " in the name returns
								// 0. Every other code is echoed with its text.
								if ( AV8GAMError.gxTpr_Code != 42 )
								{
									if ( AV8GAMError.gxTpr_Code == 177 )
									{
										if ( StringUtil.StringSearch( AV20GAMRole.gxTpr_Name, "GXflow ", 1) == 0 )
										{
											context.StatusMessage( "Role "+ AV20GAMRole.gxTpr_Name+" already exists");
										}
									}
									else
									{
										context.StatusMessage( "Error "+AV8GAMError.gxTpr_Code.ToString()+": "+AV8GAMError.gxTpr_Message);
									}
								}
								AV40errorIndex = AV40errorIndex+1;
							}
						}
						else
						{
							context.StatusMessage( "Role "+StringUtil.Trim( AV20GAMRole.gxTpr_Name)+" successfully exported");
						}
					}
				}
				AV39roleIndex = AV39roleIndex+1;
			}
			// Cleanup runs as the last step of the work itself, after every role has been
			// processed.
			cleanup();
		}

		public override void cleanup( )
		{
			CloseCursors();
			// Closing the connections only when main avoids closing connections owned by a calling
			// procedure.
			if ( IsMain )
			{
				context.CloseConnections();
			}
			ExitApp();
		}

		/// <summary>
		/// Gives the working variables non-null starting objects before the loop replaces them.
		/// </summary>
		public override void initialize( )
		{
			AV37role = new SdtWFSDTRoles_WFSDTRole(context);
			AV20GAMRole = new SdtGAMRole(context);
			AV18GAMErrors = new GXExternalCollection<SdtGAMError>( context, "GeneXus.Programs.genexussecurity.SdtGAMError", "GXflow.Programs");
			AV8GAMError = new SdtGAMError(context);
		}

		private int AV39roleIndex ;
		private int AV40errorIndex ;
		private GXBaseCollection<SdtWFSDTRoles_WFSDTRole> AV38roles ;
		private SdtWFSDTRoles_WFSDTRole AV37role ;
		private GeneXus.Programs.genexussecurity.SdtGAMRole AV20GAMRole ;
		private GXExternalCollection<GeneXus.Programs.genexussecurity.SdtGAMError> AV18GAMErrors ;
		private GeneXus.Programs.genexussecurity.SdtGAMError AV8GAMError ;
	}

	/// <summary>
	/// Receives the encrypted "data" string, turns it into roles and delegates the GAM writes to
	/// pwfinternalimportgamroles.
	/// </summary>
	public  class pwfimportgamrolesrest : GXProcedure
	{
		private static string _GXflowDataStore = null;
		static private string GXflowDataStore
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

		private static string _GXflowDBSchema = null;
		static private string GXflowDBSchema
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

		private static string _GXFlowDeclareRI = null;
		static private string GXFlowDeclareRI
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
		private static string GXflowDBSchemaPrefix
		{
			get
			{
				if (GXflowDBSchema != string.Empty)
					return GXflowDBSchema+".";
				return string.Empty;
			}
		}

		public pwfimportgamrolesrest( )
		{
			context = new GxContext( );
			DataStoreUtil.LoadDataStores( context);
			// Both data stores are resolved at construction; the default one is named by the
			// GXflowDataStore setting.
			dsGAM = this.context.GetDataStore("GAM");
			dsDefault = this.context.GetDataStore(GXflowDataStore);
			IsMain = true;
			context.SetDefaultTheme("GXflowDS", true);
		}

		public pwfimportgamrolesrest( IGxContext context )
		{
			this.context = context;
			IsMain = false;
			dsGAM = context.GetDataStore("GAM");
			dsDefault = context.GetDataStore(GXflowDataStore);
		}
		public void execute( string aP0_data )
		{
			this.AV10data = aP0_data;
			initialize();
			ExecuteImpl();
		}

		public void executeSubmit( string aP0_data )
		{
			this.AV10data = aP0_data;
			SubmitImpl();
		}
		protected override void ExecutePrivate( )
		{
			// The payload is decrypted with a key taken from the context's message lookup before
			// any parsing.
			AV45decryptedData = Decrypt64( AV10data, context.GetMessage( "00000000000000000000000000000000", ""));
			// The decrypted text must be a JSON array of WFSDTRole items for the collection to
			// fill.
			AV32roles.FromJSonString(AV45decryptedData, null);
			// Passing this context makes the inner procedure non-main, so its cleanup leaves the
			// connections open for the commit that follows.
			new GXflow.Programs.pwfinternalimportgamroles(context ).execute(  AV32roles) ;
			// The commit comes after all roles are processed, on this procedure's default
			// provider.
			context.CommitDataStores("pwfimportgamrolesrest",pr_default);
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
			AV45decryptedData = "";
			// The collection is typed to WFSDTRole items so that the JSON parse knows what to
			// build.
			AV32roles = new GXBaseCollection<SdtWFSDTRoles_WFSDTRole>( context, "WFSDTRole", "GXflow_Stable");
			// Both providers get empty cursor tables because this procedure issues no queries of
			// its own.
			pr_gam = new DataStoreProvider(context, new pwfimportgamrolesrest__gam(),
				 new Object[][]{ });
			pr_default = new DataStoreProvider(context, new pwfimportgamrolesrest__default(),
				 new Object[][]{ });
		}

		private GeneXus.Data.IGxDataStore dsGAM ;
		private GeneXus.Data.IGxDataStore dsDefault ;
		private string AV45decryptedData ;
		private string AV10data ;
		private GXBaseCollection<SdtWFSDTRoles_WFSDTRole> AV32roles ;
		private IDataStoreProvider pr_default ;
		private IDataStoreProvider pr_gam ;
	}

	/// <summary>
	/// Data store helper for "GAM" that defines no cursors; it exists so pr_gam can be constructed.
	/// </summary>
	public class pwfimportgamrolesrest__gam : DataStoreHelperBase, IDataStoreHelper
	{
		private static string _GXflowDataStore = null;
		static private string GXflowDataStore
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

		private static string _GXflowDBSchema = null;
		static private string GXflowDBSchema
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

		private static string _GXFlowDeclareRI = null;
		static private string GXFlowDeclareRI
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
		private static string GXflowDBSchemaPrefix
		{
			get
			{
				if (GXflowDBSchema != string.Empty)
					return GXflowDBSchema+".";
				return string.Empty;
			}
		}

		/// <summary>
		/// Returns an empty cursor array, matching the empty static definition table.
		/// </summary>
		public ICursor[] getCursors( )
		{
			cursorDefinitions();
			ICursor[] cursors = new ICursor[0];
			return cursors;
		}

		private static CursorDef[] def ;

		private void cursorDefinitions( )
		{
			if ( def == null )
			{
				 def = new CursorDef[0];
			}
		}

		/// <summary>
		/// With no cursors there are no cases, so no result is ever read.
		/// </summary>
		public void getResults(int cursor, IFieldGetter rslt, Object[] buf )
		{
			switch ( cursor )
			{
			}
		}

		public override string getDataStoreName( )
		{
			return "GAM";
		}

		public pwfimportgamrolesrest__gam( )
		{
		}

		void IDataStoreHelper.setParameters( int cursor ,IFieldSetter rslt ,Object[] parms )
		{
			base.setParameters(cursor, rslt, parms);
		}
	}

	/// <summary>
	/// Data store helper for the configured workflow store; like the GAM helper, it defines no
	/// cursors.
	/// </summary>
	public class pwfimportgamrolesrest__default : DataStoreHelperBase, IDataStoreHelper
	{
		private static string _GXflowDataStore = null;
		static private string GXflowDataStore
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

		private static string _GXflowDBSchema = null;
		static private string GXflowDBSchema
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

		private static string _GXFlowDeclareRI = null;
		static private string GXFlowDeclareRI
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
		private static string GXflowDBSchemaPrefix
		{
			get
			{
				if (GXflowDBSchema != string.Empty)
					return GXflowDBSchema+".";
				return string.Empty;
			}
		}

		/// <summary>
		/// Resolves to the GXflowDataStore setting, or "Default" when that setting is missing.
		/// </summary>
		public override string getDataStoreName( )
		{
			return GXflowDataStore;
		}

		public ICursor[] getCursors( )
		{
			cursorDefinitions();
			ICursor[] cursors = new ICursor[0];
			return cursors;
		}

		private static CursorDef[] def ;

		private void cursorDefinitions( )
		{
			if ( def == null )
			{
				 def = new CursorDef[0];
			}
		}

		public void getResults(int cursor, IFieldGetter rslt, Object[] buf )
		{
			switch ( cursor )
			{
			}
		}

		public pwfimportgamrolesrest__default( )
		{
		}

		/// <summary>
		/// Forwards to the base implementation, since there are no cursor parameters of its own to
		/// bind.
		/// </summary>
		void IDataStoreHelper.setParameters( int cursor ,IFieldSetter rslt ,Object[] parms )
		{
			base.setParameters(cursor, rslt, parms);
		}
	}

}
