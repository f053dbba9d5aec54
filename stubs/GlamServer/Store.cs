// Stand-in for the product's REST server: the records it keeps in memory, one list per Models
// type, loaded from seed.json, with the generic helpers the routes share (keys, new ids,
// provisional ids from offline work, OData-like $filter, text matching).
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.Helpers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GlamServer;

public class Store
{
    /// <summary>The kinds of record kept; seed.json names them the same way.</summary>
    public static readonly Type[] Types =
    {
        typeof(Organisme), typeof(Utilisateur), typeof(Titre), typeof(Territoire), typeof(Commune), typeof(CodePostal),
        typeof(Thesaurus), typeof(Pays), typeof(Periode), typeof(Contact), typeof(Meuble), typeof(Visite),
        typeof(TypeProduit), typeof(Produit), typeof(Reglement), typeof(ModePaiement), typeof(GrilleTarifaire),
        typeof(LigneGrilleTarifaire), typeof(Rapport), typeof(Dictionnaire), typeof(Reclamation), typeof(Commande),
        typeof(Paiement), typeof(FactureDTO), typeof(FichierDto), typeof(SupportDto), typeof(DepartementDTO),
        typeof(CommuneGestionDTO),
    };

    // Navigation properties of these types are not stored: each record stands alone, and answers
    // attach copies of the related records.
    static readonly HashSet<Type> Entites = Types.Concat(new[] { typeof(Facture), typeof(LigneFacture) }).ToHashSet();

    readonly Dictionary<Type, IList> sets = new();
    public readonly Dictionary<string, Guid> Jetons = new();
    public readonly Dictionary<Guid, Guid> IdsReels = new();

    public IList Set(Type t)
    {
        if (!sets.TryGetValue(t, out var l))
            sets[t] = l = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(t));
        return l;
    }

    public List<T> Liste<T>() => (List<T>)Set(typeof(T));

    public static PropertyInfo Cle(Type t)
    {
        var nom = t.Name.EndsWith("DTO", StringComparison.OrdinalIgnoreCase) ? t.Name[..^3] : t.Name;
        return t.GetProperty(nom + "ID", BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
    }

    public object Trouver(Type t, object id)
    {
        var k = Cle(t);
        foreach (var o in Set(t))
            if (Egal(k.GetValue(o), id)) return o;
        return null;
    }

    public T Trouver<T>(object id) where T : class => id == null ? null : (T)Trouver(typeof(T), id);

    static bool Egal(object a, object b) =>
        a != null && b != null && string.Equals(Convert.ToString(a, CultureInfo.InvariantCulture), Convert.ToString(b, CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase);

    public static bool EstVide(object id) =>
        id == null || id is Guid g && g == Guid.Empty || id is int i && i == 0 || id is long l && l == 0 || id is string s && s.Length == 0;

    /// <summary>Inserts the record (with a new id when its id is empty) or replaces the one with its id.</summary>
    public T Enregistrer<T>(T o)
    {
        var t = o.GetType();
        var k = Cle(t);
        Aplatir(o);
        if (EstVide(k.GetValue(o))) k.SetValue(o, NouvelId(t));
        else if (Trouver(t, k.GetValue(o)) is { } ancien) Set(t).Remove(ancien);
        Set(t).Add(o);
        return o;
    }

    public bool Supprimer(Type t, object id)
    {
        var o = Trouver(t, id);
        if (o != null) Set(t).Remove(o);
        return o != null;
    }

    object NouvelId(Type t)
    {
        var k = Cle(t);
        if (k.PropertyType == typeof(Guid)) return Guid.NewGuid();
        if (k.PropertyType == typeof(int))
            return Set(t).Cast<object>().Select(o => (int)k.GetValue(o)).DefaultIfEmpty(0).Max() + 1;
        throw new ArgumentException($"{t.Name} : l'identifiant doit être fourni");
    }

    public static void Aplatir(object o)
    {
        foreach (var p in o.GetType().GetProperties())
        {
            if (!p.CanWrite || p.GetIndexParameters().Length > 0) continue;
            var t = p.PropertyType;
            if (Entites.Contains(t)) p.SetValue(o, null);
            else if (t.IsGenericType && t.GetGenericArguments().Length == 1 && Entites.Contains(t.GetGenericArguments()[0]))
                p.SetValue(o, Activator.CreateInstance(typeof(List<>).MakeGenericType(t.GetGenericArguments()[0])));
        }
    }

    public static T Copie<T>(T o) =>
        o == null ? default : (T)JsonConvert.DeserializeObject(JsonConvert.SerializeObject(o, Wire.Reglages), o.GetType(), Wire.Reglages);

    // ---- ids given offline (0000000N-0000-0000-0000-000000000000) ----

    public static bool EstProvisoire(Guid g) => g != Guid.Empty && g.ToByteArray().Skip(4).All(b => b == 0);

    /// <summary>The real id of a record: its own when real, else the one given to its provisional id, else a new one.</summary>
    public Guid IdReel(Guid id, Guid provisoire)
    {
        if (id != Guid.Empty && !EstProvisoire(id)) return id;
        var p = id != Guid.Empty ? id : provisoire;
        if (p != Guid.Empty && IdsReels.TryGetValue(p, out var r)) return r;
        var n = Guid.NewGuid();
        if (p != Guid.Empty) Remplacer(p, n);
        return n;
    }

    public Guid? Reel(Guid? g) => g is { } v && v != Guid.Empty ? IdsReels.TryGetValue(v, out var r) ? r : v : null;

    /// <summary>Every stored reference to the provisional id now points at the real one.</summary>
    public void Remplacer(Guid provisoire, Guid reel)
    {
        IdsReels[provisoire] = reel;
        foreach (var l in sets.Values)
            foreach (var o in l)
                foreach (var p in o.GetType().GetProperties())
                    if (p.CanWrite && p.GetIndexParameters().Length == 0 && (p.PropertyType == typeof(Guid) || p.PropertyType == typeof(Guid?))
                        && Equals(p.GetValue(o), provisoire))
                        p.SetValue(o, reel);
    }

    // ---- seed ----

    public static Store Charger(string chemin)
    {
        var s = new Store();
        var lecteur = JsonSerializer.Create(Wire.Reglages);
        foreach (var p in JObject.Parse(File.ReadAllText(chemin)).Properties().Where(p => !p.Name.StartsWith("_")))
        {
            var t = Types.FirstOrDefault(x => x.Name == p.Name) ?? throw new InvalidDataException($"{chemin} : type inconnu {p.Name}");
            foreach (var item in (JArray)p.Value) s.Set(t).Add(item.ToObject(t, lecteur));
        }
        // Passwords are kept hashed only, as the users' table does (CryptHelper, checked at login).
        foreach (var u in s.Liste<Utilisateur>().Where(u => !string.IsNullOrEmpty(u.UtilMotDePasse)))
        {
            u.UtilMotDePasseCrypte = CryptHelper.Hash(u.UtilMotDePasse);
            u.UtilMotDePasse = null;
        }
        return s;
    }

    // ---- $filter=Champ eq valeur and Champ eq valeur ----

    public static IEnumerable<object> Filtrer(IEnumerable<object> items, string filtre)
    {
        if (string.IsNullOrWhiteSpace(filtre)) return items;
        var conditions = Regex.Split(filtre.Trim(), @"\s+and\s+", RegexOptions.IgnoreCase)
            .Select(c => Regex.Match(c.Trim(), @"^(\w+)\s+eq\s+'?(.*?)'?$", RegexOptions.IgnoreCase))
            .Select(m => m.Success ? (Champ: m.Groups[1].Value, Valeur: m.Groups[2].Value) : throw new ArgumentException($"$filter non compris : {filtre}"))
            .ToList();
        return items.Where(o => conditions.All(c =>
        {
            var p = o.GetType().GetProperty(c.Champ, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase)
                ?? throw new ArgumentException($"$filter : {o.GetType().Name} n'a pas de champ {c.Champ}");
            var v = p.GetValue(o);
            return c.Valeur == "null" ? v == null : v != null && string.Equals(TexteDe(v), c.Valeur, StringComparison.OrdinalIgnoreCase);
        }));
    }

    public static string TexteDe(object v) => v switch
    {
        null => "",
        bool b => b ? "true" : "false",
        Enum e => Convert.ToInt64(e).ToString(CultureInfo.InvariantCulture),
        DateTime d => d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
        _ => Convert.ToString(v, CultureInfo.InvariantCulture),
    };

    // ---- text criteria: case and accents ignored, as the SQL collation does ----

    public static string Norme(string s)
    {
        if (string.IsNullOrEmpty(s)) return "";
        var sb = new StringBuilder();
        foreach (var c in s.Normalize(NormalizationForm.FormD))
            if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark) sb.Append(c);
        return sb.ToString().ToUpperInvariant();
    }

    public static bool Contient(string champ, string cherche) =>
        string.IsNullOrEmpty(cherche) || Norme(champ).Contains(Norme(cherche.Trim()));

    public static bool Dans(DateTime? d, DateTime? du, DateTime? au) =>
        (du == null || d != null && d.Value.Date >= du.Value.Date) && (au == null || d != null && d.Value.Date <= au.Value.Date);
}
