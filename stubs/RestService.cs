// Stand-in for the maker's runtime library: the base of the REST services.
using System;
using Microsoft.AspNetCore.Mvc;

namespace GeneXus.Application
{
	public class GxRestService : ControllerBase
	{
		protected IGxContext context = new GxContext();
		protected bool RunAsMain = true;

		// A conditional request is answered as not modified.
		protected bool ProcessHeaders( string serviceName ) => !Request.Headers.ContainsKey("If-Modified-Since");

		protected ActionResult GetNotModified( ) => StatusCode(304);

		protected ActionResult GetResponse( object value ) => Ok(value);

		protected ActionResult EmptyResult( ) => Ok();

		protected ActionResult HandleException( Exception e ) =>
			StatusCode(500, new { error = new { code = "500", message = e.Message } });

		protected void Cleanup( ) => context.CloseConnections();
	}
}
