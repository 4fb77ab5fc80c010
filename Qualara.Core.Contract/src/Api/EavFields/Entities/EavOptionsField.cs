/*
 * Field whose choices are held in a nullable list of EavFieldOption items.
 */
using Qualara.Core.Contract.Api.EavFields.Entities;
using Qualara.Core.Contract.Api.EavFields.Entities.Qualara.Core.Server.EavFields.Entities;
 
namespace Qualara.Core.Contract.Api.EavFields.Entities;

[EavTypeSystemName("Options")]
public class EavOptionsField : EavField
{
    public IList<EavFieldOption>? Options { get; set; }
}
