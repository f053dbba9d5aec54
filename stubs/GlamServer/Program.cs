// Stand-in for the product's REST server (the server the app reaches through the address typed on
// the first-connection screen). ASP.NET Core minimal API; records kept in memory, started from
// seed.json; JSON written as Newtonsoft writes it by default (names as declared, enums as numbers).
// Start: dotnet run --project stubs/GlamServer -- --urls http://127.0.0.1:5080 [--seed other.json]
using System.Reflection;
using System.Text;
using Dapper;
using GlamServer;
using Jalvoto.Glam.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

var builder = WebApplication.CreateBuilder(args);
var app = builder.Build();
var store = Store.Charger(app.Configuration["seed"] ?? Path.Combine(AppContext.BaseDirectory, "seed.json"));

// One request at a time: the records are plain lists.
var verrou = new SemaphoreSlim(1);
app.Use(async (ctx, next) =>
{
    await verrou.WaitAsync();
    try { await next(); }
    catch (Exception ex)
    {
        app.Logger.LogWarning(ex, "{Methode} {Chemin}", ctx.Request.Method, ctx.Request.Path);
        var code = ex is KeyNotFoundException ? 404 : ex is ArgumentException or JsonException or InvalidOperationException ? 400 : 500;
        await Wire.Json(new { detail = ex.Message }, code).ExecuteAsync(ctx);
    }
    finally { verrou.Release(); }
});

// Calls after login carry "Authorization: Bearer <token>"; the browser-opened documents and the
// calls made before login do not.
app.Use(async (ctx, next) =>
{
    var chemin = ctx.Request.Path.Value ?? "";
    bool anonyme = chemin.StartsWith("/api/auth/", StringComparison.OrdinalIgnoreCase)
        || chemin.Equals("/api/support", StringComparison.OrdinalIgnoreCase)
        || chemin.Equals("/api/Utilisateur/EnvoyerParametresAcces", StringComparison.OrdinalIgnoreCase)
        || HttpMethods.IsGet(ctx.Request.Method) && (chemin.StartsWith("/api/Document/", StringComparison.OrdinalIgnoreCase)
            || chemin.StartsWith("/api/Export/", StringComparison.OrdinalIgnoreCase)
            || chemin.StartsWith("/api/Fichier/", StringComparison.OrdinalIgnoreCase));
    var entete = ctx.Request.Headers.Authorization.ToString();
    if (entete.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase)
        && store.Jetons.TryGetValue(entete[7..].Trim(), out var id) && store.Trouver<Utilisateur>(id) is { } u)
        ctx.Items["user"] = u;
    if (anonyme || ctx.Items.ContainsKey("user")) await next();
    else await Wire.Json(new { detail = "Jeton absent ou inconnu" }, 401).ExecuteAsync(ctx);
});

AuthRoutes.Map(app, store);
DossierRoutes.Map(app, store);
GestionRoutes.Map(app, store);
FacturationRoutes.Map(app, store);
DocumentRoutes.Map(app, store);
app.Run();

namespace GlamServer
{
    /// <summary>JSON on the wire: Newtonsoft defaults; Dapper's parameter bag in the criteria is ignored.</summary>
    public static class Wire
    {
        public static readonly JsonSerializerSettings Reglages = new() { ContractResolver = new Resolveur() };

        class Resolveur : DefaultContractResolver
        {
            protected override JsonProperty CreateProperty(MemberInfo membre, MemberSerialization ms)
            {
                var p = base.CreateProperty(membre, ms);
                if (p.PropertyType == typeof(DynamicParameters)) p.Ignored = true;
                return p;
            }
        }

        public static async Task<string> Texte(HttpContext ctx)
        {
            using var r = new StreamReader(ctx.Request.Body, Encoding.UTF8);
            return await r.ReadToEndAsync();
        }

        public static async Task<T> Lire<T>(HttpContext ctx) => (T)await Lire(ctx, typeof(T));

        public static async Task<object> Lire(HttpContext ctx, Type t)
        {
            var txt = await Texte(ctx);
            return string.IsNullOrWhiteSpace(txt) ? null : JsonConvert.DeserializeObject(txt, t, Reglages);
        }

        public static IResult Json(object o, int code = 200) =>
            Results.Content(JsonConvert.SerializeObject(o, Reglages), "application/json; charset=utf-8", Encoding.UTF8, code);

        public static Utilisateur Util(this HttpContext ctx) => ctx.Items["user"] as Utilisateur;

        public static string NomUtil(this HttpContext ctx) =>
            ctx.Util() is { } u ? $"{u.UtilPrenom} {u.UtilNom}".Trim() : null;
    }
}
