/*
 * Stores one value of an Eav field. The base class holds one nullable slot per kind of value, plus
 * catalog item values and an item id. CopyAsNew builds an unsaved duplicate with Id left at 0.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.EavFields.Entities.Qualara.Core.Server.EavFields.Entities;
using Qualara.Core.Contract.Audit;
using Qualara.Core.Contract.Extensions;

namespace Qualara.Core.Contract.Api.EavFields.Entities;

[PublicModel]
public class EavFieldValue :
    EavFieldValueBase,
    IDomainEntity,
    IAuditableEntityChildWithoutReference,
    IAuditableEntity
{
    public int Id { get; set; }

    public EavField Field { get; set; }

    public int FieldId { get; set; }

    /// <summary>
    /// The new value shares the same Field object rather than a copy of it. ItemValues stays null
    /// when the source's is null; otherwise each item is duplicated through its own CopyAsNew.
    /// </summary>
    public EavFieldValue CopyAsNew() => new()
    {
        Field = Field,
        FieldId = FieldId,
        StringValue = StringValue,
        IntValue = IntValue,
        DecimalValue = DecimalValue,
        MemoValue = MemoValue,
        DateValue = DateValue,
        BooleanValue = BooleanValue,
        ItemValues = ItemValues?.ToList(i => i.CopyAsNew()),
        ItemId = ItemId
    };
}

[PublicModel]
public class EavFieldValueBase
{
    public string? StringValue { get; set; }
        
    public int? IntValue { get; set; }
        
    public decimal? DecimalValue { get; set; }
        
    public string? MemoValue { get; set; }
        
    public DateTimeOffset? DateValue { get; set; }
        
    public bool? BooleanValue { get; set; }
        
    public IList<EavItemField>? ItemValues { get; set; }
    public int? ItemId { get; set; }
}
