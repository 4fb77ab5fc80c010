/*
 * Field bound to a number series through a nullable id and navigation object. The debugger shows
 * its Id and SystemName.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.EavFields.Entities;
using Qualara.Core.Contract.Api.EavFields.Entities.Qualara.Core.Server.EavFields.Entities;
using Newtonsoft.Json;
 
namespace Qualara.Core.Contract.Api.EavFields.Entities;

[DebuggerDisplay($"{nameof(EavNumberSeriesField)} {nameof(Id)}={{{nameof(Id)}}} {nameof(SystemName)}={{{nameof(SystemName)}}}")]
[EavTypeSystemName("NumberSeries")]
public class EavNumberSeriesField : EavField
{
    /// <summary>
    /// The key is kept out of JSON, so serialized data carries only the NumberSeriesEntity object.
    /// </summary>
    [JsonIgnore]
    public int? NumberSeriesEntityId { get; set; }

    public NumberSeriesEntity? NumberSeriesEntity { get; set; }
}
