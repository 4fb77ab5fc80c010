/*
 * Holds a compact actor view: text, culture, a single EmailAddress beside an Emails list, and a
 * consent flag. Identifiers starts as an empty list, while Emails starts as null.
 */
namespace Qualara.Actors.Web.ServiceClients;

public class ActorInfo
{
  public string ActorText { get; set; }
  public string CultureName { get; set; }
  public string EmailAddress { get; set; }
  public IReadOnlyList<ActorEmail> Emails { get; set; }
  public int Id { get; set; }
  public IList<ActorIdentifierInfo> Identifiers { get; set; } = new List<ActorIdentifierInfo>();
  public bool IsCommunicationConsentReceived { get; set; }
}
