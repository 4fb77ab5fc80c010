/*
 * Public string identifiers for EAV field types; each constant uses nameof, so its value is
 * exactly its own name, for example Int is "Int" and NumberSeries is "NumberSeries".
 */
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Core.Contract.Api.EavFields.Entities;

[PublicModel]
public static class EavFieldTypeSystemNames
{
    public const string String = nameof(String);
    public const string Int = nameof(Int);
    public const string Boolean = nameof(Boolean);
    public const string DateTime = nameof(DateTime);
    public const string Decimal = nameof(Decimal);
    public const string Memo = nameof(Memo);
    /// <summary>
    /// Url and CatalogMultipleItems have no counterpart in EavFieldKind.
    /// </summary>
    public const string Url = nameof(Url);
    public const string Options = nameof(Options);
    public const string CatalogSingle = nameof(CatalogSingle);
    public const string CatalogMultiple = nameof(CatalogMultiple);
    public const string CatalogMultipleItems = nameof(CatalogMultipleItems);
    public const string NumberSeries = nameof(NumberSeries);
}
