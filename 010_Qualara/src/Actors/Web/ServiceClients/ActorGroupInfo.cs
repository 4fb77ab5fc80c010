/*
 * Summarizes one group by its id, display name and actor count.
 */
namespace Qualara.Actors.Web.ServiceClients;

public class ActorGroupInfo
{
  public int ActorCount { get; set; }
  public string DisplayName { get; set; }
  public int GroupId { get; set; }
}
