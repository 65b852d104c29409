// Stand-in for the maker's runtime library: the context shared by a request's services and procedures.
using System;
using System.Collections.Generic;
using GeneXus.Data;
using GeneXus.Data.NTier;
using Microsoft.AspNetCore.Http;

namespace GeneXus.Application
{
	public interface IGxContext
	{
		HttpContext HttpContext { get; }
		string wjLoc { get; set; }
		string GetMessage( string id, string lang );
		void SetDefaultTheme( string theme, bool isDefault );
		void StatusMessage( string text );
		IGxDataStore GetDataStore( string name );
		void CommitDataStores( string callerName, IDataStoreProvider provider );
		void CloseConnections( );
		string GetCookie( string name );
		short SetCookie( string name, string value, string path, DateTime expires, string domain, bool secure );
		bool GetHttpSecure( );
		bool WillRedirect( );
		void Redirect( string url );
	}

	public class GxContext : IGxContext
	{
		readonly Dictionary<string, string> cookiesSet = new Dictionary<string, string>();

		// The request in progress, when there is one, so every object created while serving it shares it.
		public HttpContext HttpContext { get; } = new HttpContextAccessor().HttpContext;

		public string wjLoc { get; set; } = "";

		// No message resources ship with these programs: a message is its id.
		public string GetMessage( string id, string lang ) => id;

		public void SetDefaultTheme( string theme, bool isDefault )
		{
		}

		public void StatusMessage( string text ) => Console.WriteLine(text);

		// No cursor of these programs touches a database.
		public IGxDataStore GetDataStore( string name ) => null;

		public void CommitDataStores( string callerName, IDataStoreProvider provider )
		{
		}

		public void CloseConnections( )
		{
		}

		public string GetCookie( string name )
		{
			if ( cookiesSet.TryGetValue(name, out string value) )
				return value;
			return HttpContext?.Request.Cookies[name] ?? "";
		}

		public short SetCookie( string name, string value, string path, DateTime expires, string domain, bool secure )
		{
			cookiesSet[name] = value;
			HttpContext?.Response.Cookies.Append(name, value, new CookieOptions
			{
				Path = path == "" ? null : path,
				Domain = domain == "" ? null : domain,
				Expires = expires == DateTime.MinValue ? null : expires,
				Secure = secure
			});
			return 0;
		}

		public bool GetHttpSecure( ) => HttpContext?.Request.IsHttps ?? false;

		public bool WillRedirect( ) => !string.IsNullOrEmpty(wjLoc);

		public void Redirect( string url ) => HttpContext.Response.Redirect(url);
	}
}

namespace GeneXus.Http.Server
{
	public class GxHttpResponse
	{
		readonly GeneXus.Application.IGxContext context;

		public GxHttpResponse( GeneXus.Application.IGxContext context )
		{
			this.context = context;
		}

		public HttpResponse Response => context.HttpContext.Response;
	}
}
