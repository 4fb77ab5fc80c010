/*
 * Numeric kinds of EAV field, numbered 1 to 10; unlike the system-name list, this enum has no Url
 * or CatalogMultipleItems.
 */
namespace Qualara.Core.Contract.Api.EavFields.Entities;

// Use the public EavFieldTypeSystemNames instead!
public enum EavFieldKind
{
    String = 1,
    Int = 2,
    DateTime = 3,
    Decimal = 4,
    Boolean = 5,
    Memo = 6,
    Options = 7,
    CatalogMultiple = 8,
    CatalogSingle = 9,
    NumberSeries = 10,
}
