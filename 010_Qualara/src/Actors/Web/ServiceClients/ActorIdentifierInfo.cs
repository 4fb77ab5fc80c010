/*
 * Pairs an identifier string with a SystemName.
 */
namespace Qualara.Actors.Web.ServiceClients;

public class ActorIdentifierInfo
{
  public string Identifier { get; set; }
  public string SystemName { get; set; }
}
