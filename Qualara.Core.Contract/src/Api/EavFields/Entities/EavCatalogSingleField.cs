/*
 * EAV field taking one catalog item, naming its catalog by system name along with a format string.
 */
using System.Diagnostics;

namespace Qualara.Core.Contract.Api.EavFields.Entities;

[EavTypeSystemName("CatalogSingle")]
[DebuggerDisplay("EavCatalogSingleField Id={Id} SystemName={SystemName}")]
public class EavCatalogSingleField : EavField, IEavCatalogField
{
    public string CatalogSystemName { get; set; }
    public string Format { get; set; }
}
