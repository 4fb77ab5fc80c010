/*
 * Item value inside an Eav field value, holding an int and an optional string. Its link to its
 * owning value is kept out of JSON.
 */
using Qualara.Core.Contract.Api.EavFields.Entities;
using Newtonsoft.Json;

namespace Qualara.Core.Contract.Api.EavFields.Entities.Qualara.Core.Server.EavFields.Entities;

[EavTypeSystemName("CatalogMultiple")]
public class EavItemField : IDomainEntity
{
    public int Id { get; set; }
    public int IntValue { get; set; }
    public string? StringValue { get; set; }

    [JsonIgnore]
    public int EavFieldValueId { get; set; }

    /// <summary>
    /// The copy leaves Id at 0 but keeps EavFieldValueId, so it still points at the source's owning
    /// value.
    /// </summary>
    public EavItemField CopyAsNew() => new()
    {
        StringValue = StringValue,
        IntValue = IntValue,
        EavFieldValueId = EavFieldValueId
    };
}
