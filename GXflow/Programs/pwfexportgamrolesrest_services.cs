/*
 * Publishes the role export as POST rest/pwfexportgamrolesrest. The JSON body's parm_start and
 * parm_limit arrive as text and are parsed to numbers for pwfexportgamrolesrest, whose encrypted
 * data and echoed limit go back as JSON. OPTIONS answers with the allowed methods.
 */
using GeneXus.Programs;
using System;
using System.Threading.Tasks;
using System.Text.Json;
using System.Text.Json.Serialization;
using GeneXus.Application;
using GeneXus.Utils;
using GeneXus.Http;
using GeneXus.Http.Server;
using GeneXus.Http.Client;
using GeneXus.Http.Model;
using GeneXus.Services;
using GeneXus.Data;
using GeneXus.Data.ADO;
using Microsoft.AspNetCore.Mvc;
namespace GXflow.Programs
{
	[ApiController]
	[Route("rest/pwfexportgamrolesrest")]
	public  class pwfexportgamrolesrest_services : GxRestService
	{
		[HttpPost]
		public async Task<ActionResult> execute( pwfexportgamrolesrest_services.pwfexportgamrolesrest_RequestData entity )
		{
			// An absent body leaves entity null, so a fresh request object stands in and the field
			// reads below do not dereference null.
			if (entity == null)
			{
				entity = new GXflow.Programs.pwfexportgamrolesrest_services.pwfexportgamrolesrest_RequestData();
			}
			string startText = entity.parm_start;

			string limitText = entity.parm_limit;
			string data = "";

			try
			{
				// When ProcessHeaders rejects the request, a not-modified response is returned
				// before any export work starts.
				if (!ProcessHeaders("pwfexportgamrolesrest"))
				{
					return GetNotModified();
				}
				GXflow.Programs.pwfexportgamrolesrest worker = new GXflow.Programs.pwfexportgamrolesrest(context) ;
				worker.IsMain = RunAsMain ;
				long start;
				// Text is parsed with "." as the decimal separator, and the cast to long drops any
				// fraction, so "3.7" gives 3.
				start = (long)(Math.Round(NumberUtil.Val( startText, "."), 18, MidpointRounding.ToEven));
				long limit;
				limit = (long)(Math.Round(NumberUtil.Val( limitText, "."), 18, MidpointRounding.ToEven));
				worker.execute( start, ref limit, out data );
				worker.cleanup();
				// The limit is sent back formatted without decimals and left-trimmed, so 25 goes
				// out as "25".
				limitText=StringUtil.LTrim( StringUtil.Str( limit, 10, 0));
				pwfexportgamrolesrest_services.pwfexportgamrolesrest_ResponseData responseData = new pwfexportgamrolesrest_services.pwfexportgamrolesrest_ResponseData();
				responseData.parm_limit = limitText;
				responseData.data = data;
				return GetResponse(responseData);
			}
			catch ( Exception e )
			{
				// Any exception from parsing or the export becomes the response built by
				// HandleException, and the finally block runs Cleanup on every path.
				return HandleException(e);
			}
			finally
			{
				Cleanup();
			}
		}

		[HttpOptions]
		public async Task<ActionResult> OptionsMethod()
		{
			Response.Headers.Add("Allow", "POST, OPTIONS");
			return EmptyResult();
		}
		public class pwfexportgamrolesrest_RequestData
		{
			string AV45parm_start ;
			[JsonPropertyName("parm_start")]
			public string parm_start
			{
				get { 
					return AV45parm_start;
				}
				set { 
					AV45parm_start = value;
				}
			}
			string AV46parm_limit ;
			[JsonPropertyName("parm_limit")]
			public string parm_limit
			{
				get { 
					return AV46parm_limit;
				}
				set { 
					AV46parm_limit = value;
				}
			}
		}
		public class pwfexportgamrolesrest_ResponseData
		{
			string AV46parm_limit ;
			[JsonPropertyName("parm_limit")]
			public string parm_limit
			{
				get { 
					return AV46parm_limit;
				}
				set { 
					AV46parm_limit = value;
				}
			}
			string AV44data ;
			[JsonPropertyName("data")]
			public string data
			{
				get { 
					if ( StringUtil.StrCmp(AV44data, null) == 0 )
						return "";
					else
						return AV44data;
				}
				// Null in the setter, or in the stored field on read, becomes an empty string, so
				// data is always serialized as text.
				set { 
					if ( value == null )
						AV44data = "";
					else
						AV44data = value;
				}
			}
		}
	}
}
