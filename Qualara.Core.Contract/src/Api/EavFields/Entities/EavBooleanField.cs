/*
 * Boolean EAV field, marked with the "Boolean" type system name, adding no members.
 */
namespace Qualara.Core.Contract.Api.EavFields.Entities;

[EavTypeSystemName("Boolean")]
public class EavBooleanField : EavField
{
}
