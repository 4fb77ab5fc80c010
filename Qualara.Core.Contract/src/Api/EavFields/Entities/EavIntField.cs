/*
 * Settings for an Int field: optional bounds, a default value and a negative-value flag. Each is
 * nullable, so it may be unset.
 */
using Qualara.Core.Contract.Api.EavFields.Entities;
using Qualara.Core.Contract.Api.EavFields.Entities.Qualara.Core.Server.EavFields.Entities;
 
namespace Qualara.Core.Contract.Api.EavFields.Entities;

[EavTypeSystemName("Int")]
public class EavIntField : EavField
{
    public int? MinValue { get; set; }

    public int? MaxValue { get; set; }

    public int? DefaultValue { get; set; }
        
    public bool? AllowNegative { get; set; }
}
