/*
 * Result of MarkRepresentativeDefaultCommand that holds only a result kind value.
 */
namespace Qualara.Actors.Web.ServiceClients;

public class MarkRepresentativeDefaultResult
{
    public MarkRepresentativeDefaultResultKind ResultKind { get; set; }
}
