/*
 * Fills in the Addresses of actors that are already loaded by asking the actor API for just that
 * property. Actors are grouped by Id so duplicates share one lookup. The distinct ids are sent in
 * batches sized by IdsPerRequest, and each returned actor's addresses are copied onto every local
 * actor with the same Id.
 */
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Addresses;
using Qualara.Core.Contract.Extensions;

namespace Qualara.SyncTool.Actions.BaseActorImportAction
{
    public static class ActorAddressesWithTypes
    {
        private const int IdsPerRequest = 100;

        public static void Load(IActorApiServiceClient client, IEnumerable<Actor> actors)
        {
            var actorsByActorId = actors.GroupBy(it => it.Id).ToDictionary(it => it.Key, it => it.ToList());

            var actorIdBatches = actorsByActorId.Keys.ToList()
                                                     .Split(IdsPerRequest);

            foreach (var ctorIdBatch in actorIdBatches)
            {
                var actorsFromApi = client.GetActors(new GetActorsRequest()
                {
                    Ids = ctorIdBatch.ToList().ToOptionalIList(),
                    PropertiesToLoad = ActorProperties.Addresses
                });

                foreach (var actor in actorsFromApi.UnwrapValue())
                {
                    // The indexer throws KeyNotFoundException if the API returns an id that was
                    // not requested; local actors the API does not return keep their addresses
                    // unchanged.
                    actorsByActorId[actor.Id].Each(it => it.Addresses = actor.Addresses);
                }
            }
        }
    }
}
