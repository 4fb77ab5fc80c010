/*
 * Checks small helpers of the contract library, each against a tiny local implementation of its
 * interface: search text splitting, fetching a result set page by page, culture fallback of
 * localized texts, unit conversion and validation, nesting of token scopes, typed reads from
 * key-value configuration, and C#-style type names. The local types (PageRequest, Page, Text,
 * Product, Keys) hold only what the helpers read and write. The localization test changes the
 * process-wide UI culture and restores it in a finally block, so a failure cannot leak the culture
 * into other tests.
 */
using System.Globalization;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Localization;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Search;
using Qualara.Core.Contract.Api.Time;
using Qualara.Core.Contract.Api.Units;
using Qualara.Core.Contract.Config;
using Qualara.Core.Contract.Paging.Util;
using Qualara.Core.Contract.Reflection;
using Qualara.Core.Contract.Tokens;

namespace Qualara.Core.Contract.Tests;

public class ContractTests
{
    [Fact]
    public void Search_patterns_split_on_spaces_and_commas_up_to_the_limit()
    {
        // Commas and spaces both split, and empty pieces between ",," and " " are dropped, so
        // three patterns remain.
        Assert.Equal(["a", "b", "c"], SearchFilter.SplitToSubPatterns("a,, b c", SubPatternsBehaviour.TakeAll));
        var twelve = string.Join(" ", Enumerable.Range(1, 12));
        // Twelve numbers exceed MaxSubPatterns, which the test needs to be below 12: TakeUpToLimit
        // cuts the list to the limit, while EnsureLimitNotReached throws instead.
        Assert.Equal(SearchFilter.MaxSubPatterns, SearchFilter.SplitToSubPatterns(twelve, SubPatternsBehaviour.TakeUpToLimit).Count);
        Assert.Throws<InvalidOperationException>(() => SearchFilter.SplitToSubPatterns(twelve, SubPatternsBehaviour.EnsureLimitNotReached));
        // With only Space as split character the comma is kept inside the single pattern.
        Assert.Equal(["a,b"], SearchFilter.SplitToSubPatterns("a,b", SubPatternsBehaviour.TakeAll, SubPatternSplitCharacter.Space));
    }

    private sealed class PageRequest : IGetEntryPageRequestBase
    {
        public int Offset { get; set; }
        public int Count { get; set; }
        public bool? IncludeOverallEntryCount { get; set; }
    }

    private sealed class Page : IPageResult<int>
    {
        public int? OverallEntryCount { get; set; }
        public IList<int> Entries { get; set; } = [];
    }

    [Fact]
    public void Paging_fetches_every_page_and_asks_for_the_count_once()
    {
        var requests = new List<PageRequest>();
        // The fake server holds 250 entries; the asserts show the retriever asks pages of 100 at
        // offsets 0, 100 and 200, and stops once the count of 250 is reached.
        var all = EntityByPageRetriever.GetByPages<PageRequest, int>(
            args => new PageRequest { Offset = args.Offset, Count = args.Count },
            request =>
            {
                requests.Add(request);
                return new Page
                {
                    OverallEntryCount = request.IncludeOverallEntryCount == true ? 250 : null,
                    Entries = Enumerable.Range(request.Offset, Math.Min(request.Count, 250 - request.Offset)).ToList()
                };
            });

        Assert.Equal(Enumerable.Range(0, 250), all);
        Assert.Equal([0, 100, 200], requests.Select(it => it.Offset));
        // The overall count is asked only on the first request and not again for later pages.
        Assert.Equal([true, false, false], requests.Select(it => it.IncludeOverallEntryCount));
    }

    private sealed class Text : ResourceBase<Text>
    {
        public string? Name { get; set; }
    }

    private sealed class Product : LocalizableBase<Text>
    {
        public Text Text => GetLocalizedOrDefault();
        public string Name => GetLocalizedPropertyOrDefault(it => it.Name!);
        /// <summary>
        /// The factory builds a new resource for a culture not yet stored; the update action
        /// changes the existing one, as the count of three resources at the end shows.
        /// </summary>
        public void SetName(string culture, string name) =>
            UpsertLocalized(culture, id => new Text { CultureName = id, Name = name }, it => it.Name = name);
    }

    [Fact]
    public void Localized_texts_fall_back_to_english_then_to_the_first()
    {
        var culture = CultureInfo.CurrentUICulture;
        try
        {
            var product = new Product();
            product.SetName("de", "Stuhl");
            CultureInfo.CurrentUICulture = new CultureInfo("da-DK");
            // No Danish or English text exists yet, so the first stored resource, the German one,
            // is used.
            Assert.Equal("Stuhl", product.Name);

            product.SetName("en-GB", "Chair");
            // An English text now wins over the first one.
            Assert.Equal("Chair", product.Name);

            // The Danish resource is picked for da-DK through its neutral culture, but its empty
            // Name is passed over and the English name is used.
            product.SetName("da", "");
            Assert.Equal("da", product.Text.CultureName);
            Assert.Equal("Chair", product.Name);

            product.SetName("da", "Stol");
            Assert.Equal("Stol", product.Name);
            Assert.Equal(3, product.Resources.Count);
        }
        finally
        {
            CultureInfo.CurrentUICulture = culture;
        }
    }

    /// <summary>
    /// Conversions are exact decimals: 1500 g equals 1.5 kg and 25 mm equals 2.5 cm.
    /// </summary>
    [Fact]
    public void Units_convert_and_validate()
    {
        Assert.Equal(Weight.Kg(1.5m), Weight.Gram(1500).GetConverted(WeightUnit.Kg));
        Assert.Equal(Weight.Gram(250), Weight.Kg(0.25m).GetConverted(WeightUnit.Gram));
        Assert.Equal(Length.Centimeters(2.5m), Length.Millimeters(25).GetInCm());
        Assert.Equal(Length.Centimeters(120), Length.Meters(1.2m).GetInCm());
        // A negative weight, the hour 24, and a range whose end lies before its start are each
        // rejected with ArgumentException.
        Assert.Throws<ArgumentException>(() => new Weight(WeightUnit.Kg, -1).Validate());
        Assert.Throws<ArgumentException>(() => TimeOfDayValidator.ValidateTimeOfDay(new TimeOfDay(24, 0)));
        Assert.Throws<ArgumentException>(() => TimeOfDayValidator.ValidateRange(new TimeOfDay(10, 0), new TimeOfDay(9, 59)));
    }

    [Fact]
    public void Token_scopes_nest_and_restore()
    {
        // Outside any scope the current token is an empty string; leaving each scope brings back
        // the one around it.
        Assert.Equal("", TokenContext.Current.GetCurrentToken());
        using (TokenContext.BeginScope("outer"))
        {
            using (TokenContext.BeginScope("inner"))
            {
                Assert.Equal("inner", TokenContext.Current.GetCurrentToken());
            }

            Assert.Equal("outer", TokenContext.Current.GetCurrentToken());
        }

        Assert.Equal("", TokenContext.Current.GetCurrentToken());
    }

    private sealed class Keys(Dictionary<string, string> values) : IKeyValueConfiguration
    {
        public IReadOnlyDictionary<string, string> Dictionary => values;
    }

    [Fact]
    public void Key_value_configuration_reads_typed_values_with_defaults()
    {
        // The trace: "12" reads as 12; "x" cannot parse, so the default 5 is used; "TRUE" reads as
        // true; "12" is no boolean, so false; an empty string counts as absent and gives "d"; a
        // missing key throws ArgumentException, while a value that will not parse throws
        // InvalidOperationException.
        var keys = new Keys(new() { ["n"] = "12", ["bad"] = "x", ["on"] = "TRUE", ["empty"] = "" });
        Assert.Equal(12, keys.GetIntValue("n"));
        Assert.Equal(5, keys.GetIntValueOrDefault("bad", 5));
        Assert.True(keys.GetBoolValueOrDefault("on"));
        Assert.False(keys.GetBoolValueOrDefault("n"));
        Assert.Equal("d", keys.GetStringValueOrDefault("empty", "d"));
        Assert.Throws<ArgumentException>(() => keys.GetStringValue("missing"));
        Assert.Throws<InvalidOperationException>(() => keys.GetIntValue("bad"));
    }

    [Fact]
    public void Type_names_are_formatted_like_csharp()
    {
        // Generic arguments are written in angle brackets with the short names of the types.
        Assert.Equal("Dictionary<String, List<Int32>>", typeof(Dictionary<string, List<int>>).FormatType());
        Assert.True(typeof(Qualara.Core.Contract.Api.Commands.ICommand).Assembly.IsQualaraAssembly());
    }
}
