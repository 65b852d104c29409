/*
 * Hosts the REST controllers and maps /returnhttpforbidden to ReturnHttpForbidden's web entry.
 * Registering the HTTP context accessor makes the host fill it for each request, which is how a
 * GxContext finds its request.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddHttpContextAccessor();
builder.Services.AddControllers(options => options.AllowEmptyInputInBodyModelBinding = true);
var app = builder.Build();
app.MapControllers();
app.Map("/returnhttpforbidden", () => new ReturnHttpForbidden().webExecute());
app.Run();
