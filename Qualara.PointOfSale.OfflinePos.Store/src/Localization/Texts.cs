using System.Globalization;
using System.Reflection;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace Qualara.PointOfSale.OfflinePos.Store.Localization;

/// <summary>
/// Alle tekster i kassen skrives på dansk og går gennem Texts.L.
/// Engelsk oversættelse kommer fra Localization/en.json, som ligger
/// som en resource i bygget. Tekster, der ikke er oversat, vises på dansk.
/// L = UI, LC = kunde (K er kun en markør).
/// </summary>
public sealed class Texts(Func<string> load, Action<string> save, Func<string?>? loadCustomer = null, Action<string?>? saveCustomer = null)
{
    public const string Danish = "da";
    public const string English = "en";

    string? _language;
    string? _customerLanguage;
    Regex? _words;
    Dictionary<string, string> _ownWords = [];

    /// <summary>
    /// Ord-til-ord-oversættelse af hele ord, uanset hvor de står. Hvert ord
    /// lægges ind med stort begyndelsesbogstav og med små bogstaver. Ord uden
    /// engelsk betydning, eller hvor den er den samme, springes over.
    /// </summary>
    public void UseWords(IEnumerable<(string Danish, string English)> words)
    {
        var map = new Dictionary<string, string>();
        foreach (var (danish, english) in words
            .Where(it => !string.IsNullOrWhiteSpace(it.English) && it.English.Trim() != it.Danish))
        {
            // Each pair is stored twice, capitalised and lower-case, so "Kurv" and "kurv" both
            // match; a later duplicate overwrites an earlier one.
            map[Capital(danish)] = Capital(english.Trim());
            map[danish.ToLower(CultureInfo.GetCultureInfo("da-DK"))] = english.Trim().ToLower(CultureInfo.GetCultureInfo("da-DK"));
        }

        _ownWords = map;
        // Longest keys come first so a longer word wins over a shorter word it starts with; the
        // letter lookarounds stop matches inside other words.
        _words = map.Count == 0
            ? null
            : new Regex("(?<!\\p{L})(" + string.Join("|", map.Keys.OrderByDescending(it => it.Length).Select(Regex.Escape)) + ")(?!\\p{L})",
                RegexOptions.CultureInvariant);
    }

    /// <summary>
    /// Lookup by the exact matched text works because the regex only matches keys of the map, in
    /// the same case forms.
    /// </summary>
    string Own(string danish) =>
        _words?.Replace(danish, it => _ownWords[it.Value]) ?? danish;

    /// <summary>
    /// Only the first letter changes, so "gavekort" becomes "Gavekort" and the rest is kept as
    /// written.
    /// </summary>
    static string Capital(string word) =>
        word.Length == 0 ? word : char.ToUpper(word[0], CultureInfo.GetCultureInfo("da-DK")) + word[1..];

    /// <summary>
    /// Indstillingen fra appens opbevaring — alt andet end engelsk er dansk,
    /// og dansk gemmes som null.
    /// </summary>
    public string Language
    {
        // Read once from storage and cached; any stored value other than "en", including null,
        // means Danish.
        get => _language ??= load() == English ? English : Danish;
        set
        {
            _language = value == English ? English : Danish;
            // Danish is saved as null so storage only holds a value when English is chosen.
            save(_language == Danish ? null! : _language);
        }
    }

    public bool IsEnglish => Language == English;

    /// <summary>
    /// Kundekvitteringens sprog, uafhængigt af kassens eget sprog.
    /// </summary>
    public string CustomerLanguage
    {
        // Without a customer loader the receipt language is always Danish.
        get => _customerLanguage ??= loadCustomer?.Invoke() == English ? English : Danish;
        set
        {
            _customerLanguage = value == English ? English : Danish;
            saveCustomer?.Invoke(_customerLanguage == Danish ? null : _customerLanguage);
        }
    }

    /// <summary>
    /// Kvitteringstekst — uden ord-til-ord-oversættelsen.
    /// </summary>
    public string Customer(string danish)
    {
        // Only the exact full text from the resource is used; untranslated receipt text stays
        // Danish with no word-by-word pass.
        return CustomerLanguage == English && EnglishTexts.Value.TryGetValue(danish, out var english)
            ? english
            : danish;
    }

    public string CustomerFormat(string danish, params object[] values) =>
        string.Format(CultureInfo.CurrentCulture, Customer(danish), values);

    public string this[string danish]
    {
        // An exact resource entry wins; otherwise the word map is applied, even when the UI
        // language is Danish.
        get => IsEnglish && EnglishTexts.Value.TryGetValue(danish, out var english) ? english : Own(danish);
    }

    /// <summary>
    /// Oversætter en formattekst og indsætter værdierne.
    /// </summary>
    public string Format(string danish, params object[] values) =>
        string.Format(CultureInfo.CurrentCulture, this[danish], values);

    /// <summary>
    /// Om layoutet er til computer frem for tablet — vælger mellem to tekster
    /// i Device og DeviceFormat.
    /// </summary>
    public static bool OnComputer { get; set; }

    /// <summary>
    /// The chosen text goes through the normal lookup, so each variant needs its own resource
    /// entry.
    /// </summary>
    public string Device(string tablet, string computer) =>
        this[OnComputer ? computer : tablet];

    /// <summary>
    /// Samme vej for formattekster — pladsholderne skal stå i begge tekster.
    /// </summary>
    public string DeviceFormat(string tablet, string computer, params object[] values) =>
        string.Format(CultureInfo.CurrentCulture, Device(tablet, computer), values);

    /// <summary>
    /// Appens aktive oversætter, sat med Use.
    /// </summary>
    public static Texts? Current { get; private set; }

    /// <summary>
    /// Sætter Current og returnerer Texts.
    /// </summary>
    public Texts Use()
    {
        // The app calls Use once, when it registers its Texts; every thread then translates with it
        // (the customer display's server and the company words read it off the render thread).
        Current = this;
        return this;
    }

    /// <summary>
    /// Oversætter en UI-tekst til det aktuelle sprog.
    /// </summary>
    public static string L(string danish) => Current?[danish] ?? danish;

    /// <summary>
    /// Markør uden oversættelse — returnerer teksten uændret.
    /// </summary>
    public static string K(string danish) => danish;

    public static string LC(string danish) => Current?.Customer(danish) ?? danish;

    /// <summary>
    /// Without a current Texts the Danish format string is still filled in, so placeholders must be
    /// valid.
    /// </summary>
    public static string LF(string danish, params object[] values) =>
        Current?.Format(danish, values) ?? string.Format(CultureInfo.CurrentCulture, danish, values);

    public static string LCF(string danish, params object[] values) =>
        Current?.CustomerFormat(danish, values) ?? string.Format(CultureInfo.CurrentCulture, danish, values);

    /// <summary>
    /// De engelske tekster fra den indlejrede resource.
    /// </summary>
    public static IReadOnlyDictionary<string, string> EnglishDictionary => EnglishTexts.Value;

    /// <summary>
    /// The resource is read once, on first use, for all instances.
    /// </summary>
    static readonly Lazy<IReadOnlyDictionary<string, string>> EnglishTexts = new(LoadEnglish);

    static IReadOnlyDictionary<string, string> LoadEnglish()
    {
        using var stream = typeof(Texts).Assembly.GetManifestResourceStream("Qualara.PointOfSale.OfflinePos.Store.Localization.en.json");
        // A missing resource gives an empty dictionary, so every text shows in Danish instead of
        // throwing.
        if (stream is null)
        {
            return new Dictionary<string, string>();
        }

        using var reader = new StreamReader(stream);
        return JsonSerializer.Deserialize<Dictionary<string, string>>(reader.ReadToEnd()) ?? new Dictionary<string, string>();
    }
}
