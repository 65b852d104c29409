/*
 * Checks ReturnHttpForbidden in two ways. Over HTTP through the test host, it must answer 403 and
 * set a GX_SESSION_ID cookie only when the request carried none. Called in-process with a caller's
 * context that holds a queued location, it must redirect there and leave the location empty.
 */
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using GeneXus.Application;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.Testing;
using Xunit;

public class ForbiddenTests : IClassFixture<WebApplicationFactory<Program>>
{
	readonly WebApplicationFactory<Program> factory;

	public ForbiddenTests( WebApplicationFactory<Program> factory )
	{
		this.factory = factory;
	}

	[Fact]
	public async Task TheUrlAnswersForbiddenAndSetsASessionCookieOnlyWhenNoneCame( )
	{
		// Cookie handling is off, so the second request carries only the cookie that the test adds
		// by hand.
		HttpClient client = factory.CreateClient(new WebApplicationFactoryClientOptions { HandleCookies = false });

		HttpResponseMessage first = await client.GetAsync("/returnhttpforbidden");
		Assert.Equal(HttpStatusCode.Forbidden, first.StatusCode);
		// Single() also asserts that there is exactly one Set-Cookie header, and splitting at ';'
		// keeps only name=value without the attributes.
		string cookie = first.Headers.GetValues("Set-Cookie").Single().Split(';')[0];
		Assert.StartsWith("GX_SESSION_ID=", cookie);
		Assert.True(cookie.Length > "GX_SESSION_ID=".Length);

		HttpRequestMessage again = new HttpRequestMessage(HttpMethod.Get, "/returnhttpforbidden");
		again.Headers.Add("Cookie", cookie);
		HttpResponseMessage second = await client.SendAsync(again);
		Assert.Equal(HttpStatusCode.Forbidden, second.StatusCode);
		Assert.False(second.Headers.Contains("Set-Cookie"));
	}

	[Fact]
	public void ACallerSharingItsContextGetsTheRedirectItQueued( )
	{
		DefaultHttpContext request = new DefaultHttpContext();
		// The accessor keeps its context in async-local storage shared by all instances, so the
		// GxContext built next reads this request.
		new HttpContextAccessor().HttpContext = request;
		IGxContext context = new GxContext();
		context.wjLoc = "/login";

		new ReturnHttpForbidden(context).execute();

		Assert.Equal(StatusCodes.Status302Found, request.Response.StatusCode);
		Assert.Equal("/login", request.Response.Headers.Location.ToString());
		Assert.Equal("", context.wjLoc);
	}
}
