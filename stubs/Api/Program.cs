// Stands in for the backend API of the POS app, which is not available here: a small ASP.NET Core
// app on 127.0.0.1 (port 5022, or API_PORT, or --urls) answering the endpoints the app calls, from
// in-memory state started from seed.json. With --printer it is the network printer instead.
using System.Text.Json.Serialization;
using WelbeRa.Stubs.Api;
using WelbeRa.Stubs.Api.Endpoints;

var builder = WebApplication.CreateBuilder(args.Where(a => a != "--printer").ToArray());
if (args.Contains("--printer"))
{
    await PrinterStandIn.RunAsync(builder.Configuration);
    return;
}

if (string.IsNullOrEmpty(builder.Configuration["urls"]))
    builder.WebHost.UseUrls($"http://127.0.0.1:{builder.Configuration["API_PORT"] ?? "5022"}");
if (int.TryParse(builder.Configuration["TOKEN_MINUTES"], out var minutes))
    AuthEndpoints.AccessLifetime = TimeSpan.FromMinutes(minutes);

builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.Converters.Add(new JsonStringEnumConverter()));
builder.Services.AddSignalR();
builder.Services.AddSingleton<Kitchen>();
var store = Store.Load(builder.Configuration["SEED"] ?? Path.Combine(AppContext.BaseDirectory, "seed.json"));

var app = builder.Build();
app.UseWebSockets();
app.UseBearerTokens(store);
app.MapHub<KitchenHub>("/hubs/kitchen");

var kitchen = app.Services.GetRequiredService<Kitchen>();
AuthEndpoints.Map(app, store);
CashEndpoints.Map(app, store);
OrderEndpoints.Map(app, store, kitchen);
SettingsEndpoints.Map(app, store);
ExpenseEndpoints.Map(app, store);
PaymentEndpoints.Map(app, store, kitchen);
DayEndpoints.Map(app, store);
OrderTakingEndpoints.Map(app, store, kitchen);

app.Run();
