/*
 * Settings for a Memo field. AllowReturn is nullable, while IsHtml is a plain bool that defaults
 * to false.
 */
using Qualara.Core.Contract.Api.EavFields.Entities;
using Qualara.Core.Contract.Api.EavFields.Entities.Qualara.Core.Server.EavFields.Entities;
 
namespace Qualara.Core.Contract.Api.EavFields.Entities;

[EavTypeSystemName("Memo")]
public class EavMemoField : EavField
{
    public bool? AllowReturn { get; set; }
        
    public bool IsHtml { get; set; }
}
