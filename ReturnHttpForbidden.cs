/*
 * Answers a web request with HTTP 403 Forbidden. webExecute does four things in order. It makes
 * sure a GX_SESSION_ID cookie exists and decrypts it into GXKey. It reads the first web parameter
 * when nGotPars is zero. It then runs ExecutePrivate only if GxWebError is zero. ExecutePrivate
 * sets the status on the response wrapper built by initialize, follows any pending redirect and
 * cleans up.
 */
using GeneXus;
using System;
using GeneXus.Application;
using GeneXus.Data.NTier;
using GeneXus.Procedure;
using GeneXus.Utils;
using GeneXus.Http.Server;
using Microsoft.AspNetCore.Http;
public class ReturnHttpForbidden : GXWebProcedure
{
   private static string _GXflowDataStore;
   private string GXflowDataStore
   {
      get {
         // The value is read from configuration once and cached in a static field shared by all
         // instances; a missing key falls back to "Default".
         if (_GXflowDataStore == null && !GeneXus.Configuration.Config.GetValueOf("GXflowDataStore", out _GXflowDataStore))
         {
            _GXflowDataStore = "Default";
         }
         return _GXflowDataStore;
      }
   }

   private static string _GXflowDBSchema;
   private string GXflowDBSchema
   {
      get {
         if (_GXflowDBSchema == null && !GeneXus.Configuration.Config.GetValueOf("GXflowDBSchema", out _GXflowDBSchema))
         {
            _GXflowDBSchema = "";
         }
         return _GXflowDBSchema;
      }
   }

   private static string _GXFlowDeclareRI;
   private string GXFlowDeclareRI
   {
      get {
         if (_GXFlowDeclareRI == null && !GeneXus.Configuration.Config.GetValueOf("GXflowDeclareRI", out _GXFlowDeclareRI))
         {
            _GXFlowDeclareRI = "";
         }
         return _GXFlowDeclareRI;
      }
   }

   private string GXflowDBSchemaPrefix
   {
      get {
         // A schema of "dbo" gives the prefix "dbo."; an empty schema gives no prefix.
         if (GXflowDBSchema != string.Empty)
         {
            return GXflowDBSchema + ".";
         }
         return string.Empty;
      }
   }

   private short nGotPars;
   private short GxWebError;
   private string GXKey;
   private string gxfirstwebparm;
   private bool entryPointCalled;
   private GxHttpResponse AV8httpResponse;

   public override void webExecute( )
   {
      this.context.SetDefaultTheme("GXflowDS", true);
      initialize();
      if ( string.IsNullOrEmpty(StringUtil.RTrim( context.GetCookie( "GX_SESSION_ID"))) )
      {
         // When the cookie is absent or blank, one is created by encrypting the encryption key
         // with the server key, so the decrypt below has a value to read.
         context.SetCookie( "GX_SESSION_ID", Encrypt64( GeneXus.Encryption.Crypto.GetEncryptionKey( ), GeneXus.Encryption.Crypto.GetServerKey( )), "", DateTime.MinValue, "", context.GetHttpSecure( ));
      }
      GXKey = Decrypt64( context.GetCookie( "GX_SESSION_ID"), GeneXus.Encryption.Crypto.GetServerKey( )) ;
      if ( nGotPars == 0 )
      {
         entryPointCalled = false;
         gxfirstwebparm = GetNextPar( );
      }
      if ( GxWebError == 0 )
      {
         ExecutePrivate();
      }
      cleanup();
   }

   public ReturnHttpForbidden( )
   {
      // This standalone entry builds its own context and loads data stores; IsMain makes cleanup
      // close connections.
      context = new GxContext();
      DataStoreUtil.LoadDataStores( context);
      IsMain = true;
      this.context.SetDefaultTheme("GXflowDS", true);
   }

   public ReturnHttpForbidden( IGxContext context )
   {
      // Uses the caller's context; IsMain false leaves its connections open.
      this.context = context;
      IsMain = false;
   }

   public void execute( )
   {
      initialize();
      ExecuteImpl();
   }

   public void executeSubmit( )
   {
      SubmitImpl();
   }

   protected override void ExecutePrivate( )
   {
      // AV8httpResponse is created in initialize, so that must run first, as webExecute and
      // execute do.
      AV8httpResponse.Response.StatusCode = StatusCodes.Status403Forbidden;
      if (context.WillRedirect( ))
      {
         context.Redirect( context.wjLoc );
         context.wjLoc = "";
      }
      cleanup();
   }

   public override void cleanup( )
   {
      CloseCursors();
      base.cleanup( );
      if ( IsMain )
      {
         context.CloseConnections();
      }
      ExitApp();
   }

   public override void initialize( )
   {
      GXKey = "";
      gxfirstwebparm = "";
      AV8httpResponse = new GxHttpResponse( context);
   }

}
