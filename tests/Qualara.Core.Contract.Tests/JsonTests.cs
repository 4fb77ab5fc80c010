/*
 * Checks the JSON service that Loopback.Json wires up as the contract module does. A batch of
 * commands is serialized with a modelType name on each polymorphic sequence and read back to the
 * same concrete types; an unknown modelType fails with the raw JSON attached; Optional values and
 * filters are written as objects with a value member, or as null.
 */
using Newtonsoft.Json.Linq;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Batching.CommandSequences;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Json;

namespace Qualara.Core.Contract.Tests;

/// <summary>
/// Used as the dependent command of a batch, with At checking the date format and Filter checking
/// Optional serialization.
/// </summary>
public class TagItemCommand : IMayDependOnInputCommand<GetResult<Item>>
{
    public DateTimeOffset At { get; set; }
    public StringFilter? Filter { get; set; }
}

public class JsonTests
{
    private readonly JsonService _json = Loopback.Json();

    [Fact]
    public void A_batch_of_polymorphic_commands_round_trips_with_its_model_types()
    {
        var at = new DateTimeOffset(2024, 3, 5, 14, 7, 9, 120, TimeSpan.FromHours(2));
        var batch = new BatchCommand();
        batch.AddSingle(new GetItemCommand { Id = 4 });
        // The dependent pair becomes a DependentCommandSequence, the single command a
        // SingleCommandSequence.
        batch.AddCommandAndDependent(new GetItemCommand { Id = 5 }, [new TagItemCommand { At = at }]);

        var text = _json.Serialize(batch);
        var sequences = (JArray)JObject.Parse(text)["commandSequences"]!;
        Assert.Equal(["SingleCommandSequence", "DependentCommandSequence"], sequences.Select(it => (string)it["modelType"]!));
        // Property names are camel-cased and the date keeps its offset and three digits of
        // milliseconds.
        Assert.Contains("\"at\":\"2024-03-05T14:07:09.120+02:00\"", text);

        var back = _json.Deserialize<BatchCommand>(text);
        var single = Assert.IsType<SingleCommandSequence>(back.CommandSequences[0]);
        Assert.Equal(4, Assert.IsType<GetItemCommand>(single.Command).Id);
        var dependent = Assert.IsType<DependentCommandSequence>(back.CommandSequences[1]);
        Assert.Equal(5, Assert.IsType<GetItemCommand>(dependent.PrimaryCommand).Id);
        Assert.Equal(at, Assert.IsType<TagItemCommand>(Assert.Single(dependent.DependentCommands)).At);
    }

    [Fact]
    public void An_abstract_model_without_a_known_model_type_fails_with_its_json()
    {
        var error = Assert.Throws<JsonDeserializationException>(() =>
            _json.Deserialize<BatchCommand>("""{"commandSequences":[{"modelType":"NoSuchSequence"}]}"""));
        // The exception carries the JSON it failed on.
        Assert.Contains("NoSuchSequence", error.JsonData);
    }

    [Fact]
    public void Optional_values_and_filters_travel_as_value_objects_or_null()
    {
        var text = _json.Serialize(new TagItemCommand { Filter = new StringFilter { Kind = StringFilterKind.HasValue, Pattern = Optional.New("ab") } });
        var filter = JObject.Parse(text)["filter"]!;
        Assert.Equal((int)StringFilterKind.HasValue, (int)filter["kind"]!);
        // An Optional is written as an object whose value member holds the content.
        Assert.Equal("ab", (string?)filter["pattern"]!["value"]);

        var back = _json.Deserialize<TagItemCommand>("""{"filter":{"kind":0,"pattern":null}}""");
        Assert.Null(back.Filter!.Pattern);
        // An empty sequence yields no Optional at all, that is null.
        Assert.Null(Array.Empty<int>().ToOptionalIfAny());
        Assert.Equal([1, 2], Optional.NewList(1, 2).Value);
    }
}
