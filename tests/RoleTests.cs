/*
 * Drives the role import and export REST services over HTTP and calls pwflistgamroles in-process.
 * All of them share one process-wide role store that keeps roles in creation order and never
 * shrinks. Encrypt and Decrypt wrap the JSON arrays the services exchange, and the random Tag in
 * each name keeps the name filter from matching other tests' roles.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Json;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using GeneXus.Application;
using GeneXus.Utils;
using GXflow.Programs;
using Microsoft.AspNetCore.Mvc.Testing;
using Xunit;

// The security module keeps one role store per process: these tests run one after another and
// give their roles names of their own.
public class RoleTests : IClassFixture<WebApplicationFactory<Program>>
{
	/// <summary>
	/// A role with this Guid is expected to be left out of an export, as
	/// ExportPagesFirstThenRemovesBuiltInRoles checks.
	/// </summary>
	const string BuiltInGuid = "9b4dc916-1019-4af2-958c-c433dd45e2b1";
	readonly HttpClient client;

	public RoleTests( WebApplicationFactory<Program> factory )
	{
		client = factory.CreateClient();
	}

	// What a client does with openssl: AES-128-CBC under the all-zero key, zero IV, Base64.
	static string Encrypt( string json )
	{
		using Aes aes = Aes.Create();
		aes.Key = new byte[16];
		return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(json), new byte[16]));
	}

	static JsonElement[] Decrypt( string data )
	{
		using Aes aes = Aes.Create();
		aes.Key = new byte[16];
		string json = Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(data), new byte[16]));
		return JsonSerializer.Deserialize<JsonElement[]>(json);
	}

	static string Role( long id, string guid, string name, string description = "" ) =>
		JsonSerializer.Serialize(new { Id = id, Guid = guid, Name = name, Description = description });

	/// <summary>
	/// The import reports each outcome through StatusMessage, which the context writes to the
	/// console. Console.SetOut is process-wide, so the writer is restored in finally, and the text
	/// captured meanwhile is returned. A 200 is expected even when some roles fail.
	/// </summary>
	async Task<string> Import( params string[] roles )
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			HttpResponseMessage response = await client.PostAsJsonAsync("rest/pwfimportgamrolesrest", new { data = Encrypt("[" + string.Join(",", roles) + "]") });
			Assert.Equal(HttpStatusCode.OK, response.StatusCode);
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	async Task<(string limit, JsonElement[] roles, string data)> Export( object body )
	{
		HttpResponseMessage response = await client.PostAsJsonAsync("rest/pwfexportgamrolesrest", body);
		Assert.Equal(HttpStatusCode.OK, response.StatusCode);
		JsonElement answer = await response.Content.ReadFromJsonAsync<JsonElement>();
		string data = answer.GetProperty("data").GetString();
		return (answer.GetProperty("parm_limit").GetString(), Decrypt(data), data);
	}

	/// <summary>
	/// The error code is discarded. Limit is an inclusive end position, not a count, and 0 means
	/// through the last match. count is the number of all matches, whatever the window.
	/// </summary>
	static GXBaseCollection<SdtWFSDTRoles_WFSDTRole> List( string name, long start, long limit, out long count )
	{
		SdtWFSDTFilter filter = new SdtWFSDTFilter { gxTpr_Name = name, gxTpr_Start = start, gxTpr_Limit = limit };
		new pwflistgamroles().execute(filter, "", out GXBaseCollection<SdtWFSDTRoles_WFSDTRole> roles, out count, out short error);
		return roles;
	}

	static string[] Names( GXBaseCollection<SdtWFSDTRoles_WFSDTRole> roles ) =>
		Enumerable.Range(1, roles.Count).Select(i => roles.Item(i).gxTpr_Name).ToArray();

	static string Tag( ) => Guid.NewGuid().ToString("N").Substring(0, 8);

	[Fact]
	public async Task ListReturnsTheWindowOfMatchingRolesAndTheirCount( )
	{
		string tag = Tag();
		for ( int i = 1; i <= 6; i++ )
			await Import(Role(0, Guid.NewGuid().ToString(), tag + "-" + i));
		await Import(Role(0, Guid.NewGuid().ToString(), "other " + Tag()));

		// Six roles match the tag, so positions 3 to 5 give -3, -4 and -5, and count stays 6.
		GXBaseCollection<SdtWFSDTRoles_WFSDTRole> roles = List(tag, 3, 5, out long count);

		Assert.Equal(new[] { tag + "-3", tag + "-4", tag + "-5" }, Names(roles));
		Assert.Equal(6, count);
	}

	[Fact]
	public async Task ListWindowEdges( )
	{
		string tag = Tag();
		for ( int i = 1; i <= 4; i++ )
			await Import(Role(0, Guid.NewGuid().ToString(), tag + "-" + i));

		// With limit 0 the window runs from 2 to the last match. Start 3 with limit 2 ends before
		// it starts, and start 5 lies past the four matches, so both are empty.
		Assert.Equal(new[] { tag + "-2", tag + "-3", tag + "-4" }, Names(List(tag, 2, 0, out long count)));
		Assert.Empty(Names(List(tag, 3, 2, out count)));
		Assert.Empty(Names(List(tag, 5, 0, out count)));
		Assert.Equal(4, count);
	}

	[Fact]
	public async Task ImportWritesAStatusLinePerOutcome( )
	{
		string tag = Tag();
		// Only four status lines are expected: success for the first Clerk and the first GXflow, a
		// clash for the second Clerk, and error code 1, the code save gives an empty name, for the
		// nameless role. The Quiet, Unnumbered and second GXflow roles write no line.
		string output = await Import(
			Role(1, Guid.NewGuid().ToString(), "  Clerk " + tag + "  ", "  Files requests  "),
			Role(9950, Guid.NewGuid().ToString(), "Quiet " + tag),
			Role(0, Guid.NewGuid().ToString(), "Unnumbered " + tag),
			Role(2, Guid.NewGuid().ToString(), "Clerk " + tag),
			Role(3, Guid.NewGuid().ToString(), "GXflow " + tag),
			Role(4, Guid.NewGuid().ToString(), "GXflow " + tag),
			Role(5, Guid.NewGuid().ToString(), ""));

		string[] lines = output.Split('\n', StringSplitOptions.TrimEntries).Where(l => l.StartsWith("Role ") || l.StartsWith("Error ")).ToArray();
		Assert.Equal(new[] { "Role Clerk " + tag + " successfully exported", "Role Clerk " + tag + " already exists", "Role GXflow " + tag + " successfully exported" }, lines.Take(3));
		Assert.StartsWith("Error 1: ", lines[3]);
		Assert.Equal(4, lines.Length);
		// The padded name and description come back trimmed, and the Quiet role is stored even
		// though it wrote no status line.
		GXBaseCollection<SdtWFSDTRoles_WFSDTRole> stored = List("Clerk " + tag, 1, 0, out long count);
		Assert.Equal(1, count);
		Assert.Equal("Files requests", stored.Item(1).gxTpr_Description);
		Assert.Equal(1, List("Quiet " + tag, 1, 0, out count).Count);
	}

	[Fact]
	public async Task ImportUpdatesTheRoleWithTheSameGuid( )
	{
		string tag = Tag(), guid = Guid.NewGuid().ToString();
		await Import(Role(1, guid, tag + " old", "before"));

		// The filter on the tag matches both the old and the new name, so a count of 1 proves that
		// the second import replaced the role instead of adding one.
		string output = await Import(Role(1, guid, tag + " new", "after"));

		Assert.Contains("Role " + tag + " new successfully exported", output);
		GXBaseCollection<SdtWFSDTRoles_WFSDTRole> roles = List(tag, 1, 0, out long count);
		Assert.Equal(1, count);
		Assert.Equal((guid, tag + " new", "after"), (roles.Item(1).gxTpr_Guid, roles.Item(1).gxTpr_Name, roles.Item(1).gxTpr_Description));
	}

	[Fact]
	public async Task ExportPagesFirstThenRemovesBuiltInRoles( )
	{
		// before counts every stored role, so the four roles imported next take positions before+1
		// to before+4.
		List("", 1, 0, out long before);
		string tag = Tag();
		await Import(
			Role(1, Guid.NewGuid().ToString(), "First " + tag),
			Role(2, BuiltInGuid, "Built-in " + tag),
			Role(3, Guid.NewGuid().ToString(), "Administrator"),
			Role(4, Guid.NewGuid().ToString(), "Fourth " + tag));

		// The window before+1 to before+3 holds First, Built-in and Administrator. Removing the
		// Guid and the name afterwards leaves only First, and Fourth is not pulled in. parm_limit
		// comes back as sent.
		var (limit, roles, _) = await Export(new { parm_start = (before + 1).ToString(), parm_limit = (before + 3).ToString() });

		Assert.Equal((before + 3).ToString(), limit);
		Assert.Equal(new[] { "First " + tag }, roles.Select(r => r.GetProperty("Name").GetString()));
	}

	[Fact]
	public async Task AnExportImportsBackUnchanged( )
	{
		await Import(Role(1, Guid.NewGuid().ToString(), "Round " + Tag(), "trip"));
		var (_, roles, data) = await Export(new { });

		HttpResponseMessage response = await client.PostAsJsonAsync("rest/pwfimportgamrolesrest", new { data });

		Assert.Equal(HttpStatusCode.OK, response.StatusCode);
		// Equal encrypted data after re-importing the export shows that the import changed nothing
		// the export can see.
		Assert.Equal(data, (await Export(new { })).data);
		Assert.NotEmpty(roles);
	}

	[Fact]
	public async Task AnEmptyBodyImportsNothingAndExportsAllRoles( )
	{
		string name = "Last " + Tag();
		await Import(Role(1, Guid.NewGuid().ToString(), name));
		List("", 1, 0, out long before);

		// Empty bodies reach the services because Program allows empty input in body binding.
		HttpResponseMessage imported = await client.PostAsync("rest/pwfimportgamrolesrest", new StringContent("", Encoding.UTF8, "application/json"));
		HttpResponseMessage exported = await client.PostAsync("rest/pwfexportgamrolesrest", new StringContent("", Encoding.UTF8, "application/json"));

		Assert.Equal(HttpStatusCode.OK, imported.StatusCode);
		List("", 1, 0, out long after);
		Assert.Equal(before, after);
		JsonElement answer = await exported.Content.ReadFromJsonAsync<JsonElement>();
		// An export with no parameters answers a limit of "0" and lists every role. The last one
		// is the role imported most recently.
		Assert.Equal("0", answer.GetProperty("parm_limit").GetString());
		Assert.Equal(name, Decrypt(answer.GetProperty("data").GetString()).Last().GetProperty("Name").GetString());
	}
}
