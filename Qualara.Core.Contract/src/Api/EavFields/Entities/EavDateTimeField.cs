/*
 * DateTime EAV field whose Kind starts as Date unless set otherwise.
 */
namespace Qualara.Core.Contract.Api.EavFields.Entities;

[EavTypeSystemName("DateTime")]
public class EavDateTimeField : EavField
{
    public EavDateTimeField()
    {
        Kind = DateTimeFieldKind.Date;
    }

    public DateTimeFieldKind Kind { get; set; }
}
