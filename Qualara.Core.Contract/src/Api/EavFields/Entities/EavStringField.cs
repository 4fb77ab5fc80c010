/*
 * Settings for a String field: optional length bounds, a regex rule and a default. IsSearchable is
 * a plain bool that defaults to false.
 */
using Qualara.Core.Contract.Api.EavFields.Entities;
using Qualara.Core.Contract.Api.EavFields.Entities.Qualara.Core.Server.EavFields.Entities;
 
namespace Qualara.Core.Contract.Api.EavFields.Entities;

[EavTypeSystemName("String")]
public class EavStringField : EavField
{
    public int? MinLength { get; set; }

    public int? MaxLength { get; set; }
        
    public string? RegExValidationRule { get; set; }

    public string? DefaultValue { get; set; }
        
    public bool IsSearchable { get; set; }
}
