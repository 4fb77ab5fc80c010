/*
 * Pairs an ActorsMetadataRecord with an organizational unit id.
 */
namespace Qualara.Actors.Web.ServiceClients
{
  public class ActorMetadataRecordWithOuId
  {
    public ActorsMetadataRecord ActorMetadataRecord { get; set; }
    public int OuId { get; set; }
  }
}
