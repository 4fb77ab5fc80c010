/*
 * Groups an actor's e-mails with name parts; FullName is required, FirstName and LastName are
 * optional, and Kind describes the result.
 */
namespace Qualara.Actors.Web.ServiceClients;

public class ActorEmails
{
  public int ActorId { get; set; }
  public IReadOnlyList<EmailAndKind> Emails { get; set; }
  public string FirstName { get; set; }
  public required string FullName { get; set; }
  public ActorEmailResultKind Kind { get; set; }
  public string LastName { get; set; }
}
