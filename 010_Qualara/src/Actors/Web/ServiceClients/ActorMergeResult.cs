/*
 * Holds a merge outcome code with the From and To identifiers.
 */
namespace Qualara.Actors.Web.ServiceClients;

public class ActorMergeResult
{
  public string FromIdentifier { get; set; }
  public CustomerMergeCode ResultCode { get; set; }
  public string ToIdentifier { get; set; }
}
