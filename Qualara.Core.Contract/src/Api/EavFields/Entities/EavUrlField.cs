/*
 * Url field type that adds no settings beyond those of EavField.
 */
using Qualara.Core.Contract.Api.EavFields.Entities;
using Qualara.Core.Contract.Api.EavFields.Entities.Qualara.Core.Server.EavFields.Entities;
 
namespace Qualara.Core.Contract.Api.EavFields.Entities;

[EavTypeSystemName("Url")]
public class EavUrlField : EavField
{
}
