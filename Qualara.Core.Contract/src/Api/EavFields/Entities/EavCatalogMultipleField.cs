/*
 * EAV field taking several catalog items, naming its catalog by system name along with a format
 * string.
 */
using System.Diagnostics;

namespace Qualara.Core.Contract.Api.EavFields.Entities;

[EavTypeSystemName("CatalogMultiple")]
[DebuggerDisplay("EavCatalogMultipleField Id={Id} SystemName={SystemName}")]
public class EavCatalogMultipleField : EavField, IEavCatalogField
{
    public string CatalogSystemName { get; set; }
    public string Format { get; set; }
}
