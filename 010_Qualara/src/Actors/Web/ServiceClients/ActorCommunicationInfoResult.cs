/*
 * Holds one actor's e-mail, phone and preferred communication kind, with a ResultKind value
 * describing the result.
 */
namespace Qualara.Actors.Web.ServiceClients;

public class ActorCommunicationInfoResult
{
  public int ActorId { get; set; }
  public string Email { get; set; }
  public Phone Phone { get; set; }
  public PreferredCommunicationKind PreferredCommunication { get; set; }
  public ActorCommunicationInfoResultKind ResultKind { get; set; }
}
