/*
 * Holds one e-mail address of an actor with its kind; Owner points back to the Actor, which can
 * form a cycle with Actor.Emails.
 */
using Qualara.Core.Contract.Api.Emails;
using System.Diagnostics;

namespace Qualara.Actors.Web.ServiceClients;

[DebuggerDisplay("ActorEmail Id={Id}")]
public class ActorEmail
{
  public Email Email { get; set; }
  public int Id { get; set; }
  public EmailKind Kind { get; set; }
  public Actor Owner { get; set; }
}
