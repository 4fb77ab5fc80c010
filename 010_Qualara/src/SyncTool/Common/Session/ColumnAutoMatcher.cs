using System.Globalization;
using System.Text.RegularExpressions;
using Qualara.SyncTool.Properties;

namespace Qualara.SyncTool.Common.Session;

/// <summary>
/// Matches a source sheet's headers to a destination's column names by name, because a user
/// with a homemade spreadsheet will rename "OfflineProductOfflineProductNumber" to "Item No.",
/// and may be working through someone else's system under nothing but its Danish interface.
/// </summary>
/// <remarks>
/// <para>
/// Candidates, in order of how much is trusted: the two names as written; the destination's
/// translated label in each application language; then the shared and the action's synonyms;
/// and last the weak synonyms and near spellings.
/// </para>
/// <para>
/// Names are compared fully normalized and then stemmed, so that "Varenr" can match "VareNr"
/// and "Varenr." alike.
/// </para>
/// </remarks>
public static partial class ColumnAutoMatcher
{
    /// <summary>
    /// The cultures whose translated field labels are compared: Danish, then the invariant
    /// resources.
    /// </summary>
    private static readonly CultureInfo[] LabelCultures =
        [CultureInfo.GetCultureInfo("da-DK"), CultureInfo.InvariantCulture];

    /// <summary>The Danish plural and definite endings that <see cref="Stem"/> strips.</summary>
    private static readonly string[] Suffixes = ["erne", "ene", "er", "es", "e", "s"];

    /// <summary>Commercial qualifiers that may accompany a price or amount header, stemmed.</summary>
    private static readonly HashSet<string> Qualifiers =
        new[] { "inkl", "incl", "ekskl", "eksl", "excl", "ex", "moms", "vat", "kr", "dkk", "eur", "pr", "stk" }
            .Select(Stem)
            .ToHashSet(StringComparer.Ordinal);

    /// <summary>
    /// Words that, for a destination, pick one column out of several otherwise equal
    /// candidates: the sales price is the one including VAT, the cost price the one excluding it.
    /// </summary>
    private static readonly Dictionary<string, string[]> PreferredQualifiers = new(StringComparer.Ordinal)
    {
        ["SalesPrice"] = ["inkl", "incl"],
        ["VariantSalesPrice"] = ["inkl", "incl"],
        ["CostPrice"] = ["ekskl", "eksl", "excl", "ex"],
        ["VariantCostPrice"] = ["ekskl", "eksl", "excl", "ex"],
    };

    /// <summary>
    /// Names a field is known by that no translated label and no stemming reaches, whatever
    /// the action.
    /// </summary>
    private static readonly Dictionary<string, string[]> SharedSynonyms = new(StringComparer.Ordinal)
    {
        ["DisplayName"] = ["navn", "name", "betegnelse"],
        ["Description"] = ["beskrivelse", "description", "tekst", "lang beskrivelse"],
        ["Email"] = ["email", "e-mail", "mail", "emailadresse", "e-mailadresse"],
        ["InvoiceEmail"] = ["faktura email", "faktura e-mail", "fakturamail", "invoice email"],
        ["Phone"] = ["telefon", "tlf", "tlf nr", "telefonnummer", "phone"],
        ["Mobile"] = ["mobil", "mobilnummer", "mobiltelefon", "mobile"],
        ["ZipCode"] = ["postnr", "postnummer", "zip", "zipcode", "postal code"],
        ["PostalCode"] = ["postnr", "postnummer", "zip", "zipcode", "postal code"],
        ["City"] = ["by", "bynavn", "city", "postdistrikt"],
        ["AddressLine"] = ["adresse", "address", "vej", "gade", "adresselinje"],
        ["Country"] = ["land", "country", "landekode"],
        ["CompanyTaxNumber"] = ["cvr", "cvrnr", "cvr nr", "cvr nummer", "se nr", "momsnr", "vat number"],
        ["OrganizationName"] = ["firmanavn", "firma", "virksomhed", "company", "company name"],
        ["FirstName"] = ["fornavn", "first name"],
        ["PersonFirstName"] = ["fornavn", "first name"],
        ["LastName"] = ["efternavn", "last name"],
        ["PersonLastName"] = ["efternavn", "last name"],
        ["Web"] = ["web", "hjemmeside", "website", "www"],
        ["PaymentTerm"] = ["betalingsbetingelse", "betalingsbetingelser", "betalingsvilkaar", "payment terms"],
        ["Supplier"] = ["leverandør", "leverandørnavn", "supplier"],
        ["Location"] = ["lokation", "placering", "lagerplads", "hylde", "location"],
        ["StockCount"] = ["antal", "lager", "beholdning", "lagerantal", "antal på lager", "optalt", "stock"],
        ["CostPrice"] = ["kostpris", "indkøbspris", "cost price", "cost"],
        ["SalesPrice"] = ["salgspris", "udsalgspris", "pris", "vejledende pris", "price", "sales price"],
        ["BarCode"] = ["stregkode", "ean", "ean nr", "gtin", "barcode"],
        ["SerialNumber"] = ["serienummer", "serienr", "serial number"],
        ["StockDate"] = ["dato", "optællingsdato", "lagerdato", "date"],
        ["CategoryName"] = ["kategori", "kategorinavn", "varegruppe", "category"],
        ["CategoryIdentifier"] = ["kategorinr", "kategori nr", "kategorinummer", "varegruppenr", "varegruppe nr"],
        ["SearchTag"] = ["søgemærke", "søgemærker", "søgeord", "tag", "tags"],
        ["IsEnabled"] = ["aktiv", "aktiveret", "active", "enabled"],
        ["IsPhasedOut"] = ["udgået", "udfaset", "phased out"],
        ["ProductKind"] = ["type", "varetype", "produkttype", "vareart"],
        ["WeightInGrams"] = ["vægt", "vægt g", "vægt gram", "weight"],
        ["Width"] = ["bredde", "width"],
        ["Length"] = ["længde", "length"],
        ["Height"] = ["højde", "height"],
        ["WebDisplayName"] = ["webnavn", "web navn"],
        ["WebShortDescription"] = ["kort beskrivelse", "kort webbeskrivelse"],
        ["WebLongDescription"] = ["webbeskrivelse", "lang webbeskrivelse"],
        ["VariantIdentifier"] = ["variantnr", "variantnummer", "variant"],
        ["VariantDisplayName"] = ["variantnavn"],
        ["PrimaryImageUrl"] = ["billede", "billed url", "billede url", "image", "image url"],
        ["ManageStock"] = ["lagerstyret", "lagerstyring"],
    };

    /// <summary>
    /// Names a field goes by under one action only, so the row is read under the action the
    /// screen holds rather than looked up without one.
    /// </summary>
    private static readonly Dictionary<string, Dictionary<string, string[]>> ActionSynonyms = new(StringComparer.Ordinal)
    {
        ["Products"] = new(StringComparer.Ordinal)
        {
            ["Identifier"] = ["varenr", "varenummer", "nummer", "nr", "sku", "itemno", "item number", "product number", "artikelnr", "produktnr"],
            ["DisplayName"] = ["varenavn", "varetekst", "produktnavn"],
        },

        ["Customers"] = new(StringComparer.Ordinal)
        {
            ["Identifier"] = ["kundenr", "kundenummer", "nummer", "nr", "debitornr", "customer number"],
            ["DisplayName"] = ["kundenavn"],
            ["Category"] = ["kategori", "kundegruppe", "kundekategori"],
            ["IsDisabled"] = ["deaktiveret", "inaktiv", "disabled"],
        },

        // A delivery address belongs to a customer it names by number.
        ["Customer delivery addresses"] = new(StringComparer.Ordinal)
        {
            ["CustomerIdentifier"] = ["kundenr", "kundenummer", "debitornr", "debitornummer", "customer number", "customer no"],
            ["Code"] = ["kode", "leveringskode", "leveringsadressekode", "ship-to code", "code"],
            ["Name"] = ["navn", "leveringsnavn", "name", "ship-to name"],
        },

        ["Customer contact persons"] = new(StringComparer.Ordinal)
        {
            ["CustomerIdentifier"] = ["kundenr", "kundenummer", "debitornr", "debitornummer", "customer number", "customer no"],
            ["ContactPersonIdentifier"] = ["kontaktnr", "kontaktnummer", "kontaktpersonnr", "contact no", "contact number"],
            ["Name"] = ["navn", "kontaktnavn", "kontaktperson", "name", "contact name"],
        },

        ["Suppliers"] = new(StringComparer.Ordinal)
        {
            ["Identifier"] = ["leverandørnr", "leverandørnummer", "kreditornr", "nummer", "nr", "supplier number"],
            ["DisplayName"] = ["leverandørnavn"],
            ["Category"] = ["kategori", "leverandørgruppe", "kreditorgruppe"],
        },

        ["Stock draft entries"] = new(StringComparer.Ordinal)
        {
            ["Identifier"] = ["varenr", "varenummer", "nummer", "produktnr"],
            ["BarCodeOrIdentifier"] = ["stregkode", "ean", "gtin", "stregkode eller varenr"],
        },

        ["Financial draft entries"] = new(StringComparer.Ordinal)
        {
            ["Id"] = ["id", "linje", "linjenr", "linjenummer", "løbenr", "løbenummer", "line", "line number"],
            ["FinancialDate"] = ["dato", "bogføringsdato", "posteringsdato", "date", "posting date"],
            ["DueDate"] = ["forfaldsdato", "forfald", "due date"],
            ["AppendixNo"] = ["bilag", "bilagsnr", "bilagsnummer", "voucher", "voucher number"],
            ["AltAppendixNo"] = ["alt bilagsnr", "alternativt bilagsnr", "eksternt bilagsnr", "external voucher"],
            ["Description"] = ["posteringstekst", "tekst", "text"],
            ["Amount"] = ["beløb", "amount"],
            ["Kind"] = ["art", "posteringsart", "kontoart"],
            ["AccountNumber"] = ["konto", "kontonr", "kontonummer", "finanskonto", "account", "account number"],
            ["ContraAccount"] = ["modkonto", "modkontonr", "modkontonummer", "contra account", "offset account"],
            ["ActorIdentifier"] = ["aktørnr", "debitornr", "kreditornr", "kundenr", "leverandørnr"],
            ["OrganizationalUnit"] = ["afdeling", "organisationsenhed", "ou"],
            ["VatType"] = ["momskode", "momstype", "vat code", "vat type"],
        },
    };

    /// <summary>
    /// Names an action gives a field that are not sure to name it, so a column matched by one
    /// of them counts only as a fuzzy match.
    /// </summary>
    private static readonly Dictionary<string, Dictionary<string, string[]>> WeakSynonyms = new(StringComparer.Ordinal)
    {
        ["Products"] = new(StringComparer.Ordinal)
        {
            ["CategoryIdentifier"] = ["kategori", "varegruppe", "category"],
            ["SupplierIdentifier"] = ["leverandør", "leverandørnr", "supplier"],
            ["SupplierProductIdentifier"] = ["leverandørs varenr", "lev varenr", "leverandørvarenr"],
            ["SearchTag1"] = ["søgemærke", "søgeord", "tag", "search tag"],
        },
    };

    /// <summary>
    /// Matches <paramref name="sourceColumns"/> to <paramref name="destinationColumns"/>,
    /// and reports the destinations the sheet's columns match several ways as
    /// <see cref="ColumnMatchResult.Ambiguous"/> instead of deciding among them.
    /// </summary>
    /// <param name="actionName">The screen's action name, which selects
    /// <see cref="ActionSynonyms"/>; null consults only the shared names.</param>
    public static ColumnMatchResult Match(
        IEnumerable<string> destinationColumns,
        IEnumerable<string> sourceColumns,
        string? actionName)
    {
        // Blank headers are dropped, and headers repeated exactly are compared once. A match can
        // therefore never name an empty column, and a duplicate header never produces two
        // candidates.
        var sources = sourceColumns
            .Where(it => !string.IsNullOrWhiteSpace(it))
            .Distinct(StringComparer.Ordinal)
            .Select(it => (Name: it, Words: Words(it)))
            .ToList();

        var potential = new List<ColumnMatch>();

        foreach (var destination in destinationColumns.Distinct(StringComparer.Ordinal))
        {
            var normalized = Normalize(destination);
            // The list starts with the destination's own name, so a header that differs from it
            // only by stemming or word splits still counts as a label match.
            var names = NamesFor(destination, actionName).Select(Words).ToList();

            // Weak synonyms take part only in the fuzzy comparison.
            var weakNames = WeakNamesFor(destination, actionName).Select(Words).ToList();

            foreach (var (name, words) in sources)
            {
                ColumnMatchQuality? quality = null;
                // The exact test uses only Normalize, without stemming, so "Priser" is not an
                // exact match for "Pris". Plural and spelling variants reach the label or fuzzy
                // tests instead.
                if (Normalize(name) == normalized)
                {
                    quality = ColumnMatchQuality.Exact;
                }
                else if (names.Any(it => Joined(it) == Joined(words)))
                {
                    quality = ColumnMatchQuality.Label;
                }
                else if (names.Concat(weakNames).Any(it => Joined(it) == Joined(words) || IsNear(it, words)))
                {
                    quality = ColumnMatchQuality.Fuzzy;
                }

                if (quality is { } found)
                {
                    potential.Add(new ColumnMatch(destination, name, found));
                }
            }
        }

        // An exact header names a destination outright, whatever the languages say, so it
        // decides first and its column is taken off the table. The rounds run in order, rather
        // than in one pass by strength, so that a column with an exact header cannot be
        // claimed under a destination of its own by a weaker match.
        var usedSources = new HashSet<string>(StringComparer.Ordinal);
        var decided = new HashSet<string>(StringComparer.Ordinal);
        var matches = new List<ColumnMatch>();
        var ambiguous = new Dictionary<string, IReadOnlyList<string>>(StringComparer.Ordinal);

        foreach (var quality in new[] { ColumnMatchQuality.Exact, ColumnMatchQuality.Label, ColumnMatchQuality.Fuzzy })
        {
            var round = potential
                .Where(it => it.Quality == quality && !decided.Contains(it.DestinationColumn) && !usedSources.Contains(it.SourceColumn))
                .ToList();

            foreach (var perDestination in round.GroupBy(it => it.DestinationColumn))
            {
                // When several columns tie, a preferred qualifier picks one of them. For example,
                // "SalesPrice" facing "Pris inkl. moms" and "Pris ekskl. moms" keeps only the
                // first, because only it carries "inkl".
                var options = PreferByQualifier(
                    perDestination.Key,
                    perDestination.Select(it => it.SourceColumn).ToList());

                // A single option is taken outright in the exact round; in the later rounds only
                // when no other destination in the same round wants that column as well.
                var qualified = options.Count == 1 && round.Count(it =>
                    it.SourceColumn == options[0] && it.DestinationColumn != perDestination.Key) > 0;

                // A single option is taken outright in the exact round, even when another
                // destination in the same round wants the same column. In the label and fuzzy
                // rounds it is taken only when no other destination in that round lists it.
                // Everything else goes to the ambiguous list.
                if (options.Count == 1 && (!qualified || quality == ColumnMatchQuality.Exact))
                {
                    matches.Add(perDestination.First(it => it.SourceColumn == options[0]));
                    // Only later rounds see this column as used, because each round's candidates
                    // are filtered once, when the round is built.
                    usedSources.Add(options[0]);
                }
                else
                {
                    ambiguous[perDestination.Key] = options;
                }

                // A destination is marked decided whether it was matched or set aside as
                // ambiguous. Later, weaker rounds therefore never reconsider it, and an ambiguous
                // label match is not overridden by a single fuzzy one.
                decided.Add(perDestination.Key);
            }
        }

        // Candidates already taken by a match are dropped, so that the remaining lists are
        // what the destinations actually have left; a destination with nothing left is omitted.
        var leftover = ambiguous.Select(it => (
            DestinationColumn: it.Key,
            Sources: (IReadOnlyList<string>)it.Value.Where(option => !usedSources.Contains(option)).ToList()))
            .Where(it => it.Sources.Count > 0)
            .ToDictionary(it => it.DestinationColumn, it => it.Sources, StringComparer.Ordinal);

        // Leftover holds only ambiguous destinations that still have a free column, each
        // restricted to the columns that no match has taken.
        return new ColumnMatchResult(matches, leftover);
    }

    /// <summary>
    /// The weaker synonyms the destination carries for the action the screen holds, or nothing.
    /// </summary>
    private static IEnumerable<string> WeakNamesFor(string destination, string? actionName)
        => actionName is not null
           && WeakSynonyms.TryGetValue(actionName, out var synonyms)
           && synonyms.TryGetValue(destination, out var names)
            ? names
            : [];

    /// <summary>
    /// The option naming a word the destination prefers, when there is exactly one such and
    /// <paramref name="destination"/> has any to prefer; otherwise the options are returned
    /// unchanged.
    /// </summary>
    private static List<string> PreferByQualifier(string destination, List<string> options)
    {
        // With fewer than two options, or no preferred words for this destination, there is
        // nothing to choose between.
        if (options.Count < 2 || !PreferredQualifiers.TryGetValue(destination, out var qualifiers))
        {
            return options;
        }

        // Qualifiers are stemmed the same way as the words of each option, so that the two can be
        // compared directly.
        var stems = qualifiers.Select(Stem).ToHashSet(StringComparer.Ordinal);
        var preferred = options.Where(it => Words(it).Any(stems.Contains)).ToList();
        // When none or several of the options carry a preferred word, the tie stands and all
        // options are returned.
        return preferred.Count == 1 ? preferred : options;
    }

    /// <summary>
    /// Every spelling of the destination worth comparing: its own name, its translated labels,
    /// then the shared and the action's synonyms.
    /// </summary>
    private static IEnumerable<string> NamesFor(string destination, string? actionName)
    {
        yield return destination;

        // Resource keys carry the action without spaces, for example
        // "Field_Customerdeliveryaddresses_Name". The synonym tables below are looked up by the
        // action name as it stands.
        var actionKey = actionName?.Replace(" ", "");

        foreach (var culture in LabelCultures)
        {
            if (!string.IsNullOrEmpty(actionKey))
            {
                // A label specific to the action and the general field label are both offered in
                // every culture. A missing resource comes back null or empty and is skipped.
                var actionLabel = Resource.ResourceManager.GetString($"Field_{actionKey}_{destination}", culture);
                if (!string.IsNullOrEmpty(actionLabel))
                {
                    yield return actionLabel;
                }
            }

            var label = Resource.ResourceManager.GetString($"Field_{destination}", culture);
            if (!string.IsNullOrEmpty(label))
            {
                yield return label;
            }
        }

        if (SharedSynonyms.TryGetValue(destination, out var shared))
        {
            foreach (var name in shared)
            {
                yield return name;
            }
        }

        // A null action skips the action table entirely, so only the destination, its labels and
        // the shared synonyms are compared.
        if (actionName is not null
            && ActionSynonyms.TryGetValue(actionName, out var synonyms)
            && synonyms.TryGetValue(destination, out var named))
        {
            foreach (var name in named)
            {
                yield return name;
            }
        }
    }

    private static string Joined(IReadOnlyList<string> words) => string.Concat(words);

    /// <summary>Whether two names, their words joined, are spelled at most one mark apart.</summary>
    private static bool IsNear(IReadOnlyList<string> a, IReadOnlyList<string> b) => EditDistanceAtMostOne(Joined(a), Joined(b));

    /// <summary>Whether the two spellings differ in at most one inserted, dropped or changed mark.</summary>
    private static bool EditDistanceAtMostOne(string a, string b)
    {
        // From here on, a is the shorter name, so a skipped character is always skipped in b.
        if (a.Length > b.Length)
        {
            (a, b) = (b, a);
        }

        var i = 0;
        var j = 0;
        var edits = 0;

        while (i < a.Length && j < b.Length)
        {
            if (a[i] == b[j])
            {
                i++;
                j++;
                continue;
            }

            if (++edits > 1)
            {
                return false;
            }

            // With equal lengths only a substitution is possible, so both positions advance.
            // Otherwise only the longer name's position moves past the extra character.
            if (a.Length == b.Length)
            {
                i++; // changed in place
            }

            j++; // inserted into, or dropped from, the longer name
        }

        // Whatever is left unread in either name counts as further edits. For example, "pris"
        // against "priser" ends the loop with two characters of "priser" left, giving 2 and false.
        // "varnr" against "varenr" has one skip and no tail, giving 1 and true.
        return edits + (b.Length - j) + (a.Length - i) <= 1;
    }

    /// <summary>The words a name is split into, each of them stemmed, with the marks between discarded.</summary>
    /// <remarks>
    /// A lowercase letter followed by an uppercase one also starts a new word, so that
    /// "VareNr" splits into "vare" and "nr".
    /// </remarks>
    private static IReadOnlyList<string> Words(string text) => [.. Regex.Split(
            Regex.Replace(text, @"(?<=[a-zæøå])(?=[A-ZÆØÅ])", " "),
            @"[^\p{L}\p{N}]+")
        .Select(Stem)
        .Where(it => it.Length > 0)];

    /// <summary>
    /// Normalizes a word and strips its Danish plural and definite endings, one after another,
    /// as long as at least four characters remain.
    /// </summary>
    private static string Stem(string word)
    {
        var stem = Normalize(word);

        // Stripping repeats until no suffix applies, so stacked endings come off one after
        // another. Suffixes are tried longest first, so "erne" wins over "er".
        for (var stripping = true; stripping;)
        {
            stripping = false;

            foreach (var suffix in Suffixes)
            {
                // At least four characters must remain, so short words such as "pris" or "varenr"
                // are never cut. "priser" loses "er" and becomes "pris", and then stops.
                if (stem.Length - suffix.Length >= 4 && stem.EndsWith(suffix, StringComparison.Ordinal))
                {
                    stem = stem[..^suffix.Length];
                    stripping = true;
                    break;
                }
            }
        }

        return stem;
    }

    /// <summary>
    /// Lowercases the text and drops everything but letters and digits, after folding the
    /// Danish letters and the other accents away, so that "Varenr.", "VareNr" and
    /// "varenr" are the same name.
    /// </summary>
    /// <remarks>
    /// "æ", "ø" and "å" do not decompose, so they are written out as "ae", "oe" and "aa", and a
    /// header spelled either way is the same name.
    /// </remarks>
    public static string Normalize(string text)
    {
        // Lowercasing comes first so that "Æ", "Ø" and "Å" are also caught. The Danish letters
        // must be rewritten before decomposition, because FormD leaves them whole.
        var lower = text.ToLowerInvariant()
            .Replace("æ", "ae")
            .Replace("ø", "oe")
            .Replace("å", "aa");

        var kept = new System.Text.StringBuilder(lower.Length);
        // FormD splits an accented letter into its base letter and a combining mark. The mark is
        // not a letter or digit, so the loop below drops it, and "é" is kept as "e".
        var decomposed = lower.Normalize(System.Text.NormalizationForm.FormD);

        foreach (var character in decomposed)
        {
            if (char.IsLetterOrDigit(character))
            {
                kept.Append(character);
            }
        }

        return kept.ToString();
    }
}
