/*
 * Imports customer or supplier actors for one role, matching source rows to existing actors
 * through a configurable identifier field. Source rows come from the OLE DB retriever and are
 * keyed by identifier after duplicates are dropped. On the destination side, a map from
 * upper-cased identifier value to actor id is built once from every actor in the role. That map
 * then drives page-by-page fetches of full actors, limited to the identifiers the caller asks for.
 * Each fetched actor is wrapped for the base class to compare and update.
 */
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Enums;
using Qualara.Core.Contract.Extensions;
using Qualara.Core.Contract.Paging.Util;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.DataProviders;

namespace Qualara.SyncTool.Actions.BaseActorImportAction
{
    public class ActorsImport : BaseCustomersOrSuppliersImport<ExternalCustomerOrSupplierBase, ExtendedCustomerOrSupplierActor, ModificationInfo, BaseActorImportOptions>
    {
        /// <summary>
        /// Rows read by the most recent GetSourceList call, before duplicates are removed.
        /// </summary>
        private List<ExternalCustomerOrSupplierBase> _sourceList;
        /// <summary>
        /// Maps an upper-cased identifier field value to an actor id; filled once by
        /// InitializeActorIdentifierIdMapIfNeeded and reused across batches.
        /// </summary>
        private Dictionary<string, int> _identifierToActorId = new Dictionary<string, int>();

        public ActorsImport(ModelController modelController, BaseActorImportOptions importOptions) : base(modelController, importOptions.IdentifierField, importOptions.Role, importOptions)
        {
        }

        protected override HashSet<Role> GetSourceRoles(ExternalCustomerOrSupplierBase source)
        {
            // Picks the role entry whose key equals the configured role, so the result never
            // depends on the source row; with no matching key the set holds the default value, and
            // SingleOrDefault throws if more than one entry matches.
            var role = _roles.SingleOrDefault(role => role.Key == _importOptions.Role).Value;
            return new[] {role}.ToHashSet();
        }

        protected override Dictionary<string, ExternalCustomerOrSupplierBase> GetSourceList(out bool moreRows, HashSet<string> allIdentifiersInSource)
        {
            _sourceList = _oleDbDataRetriever.Process(GetSourceData, out moreRows);
            // ToDictionary throws on a repeated key, so duplicates must be gone before rows are
            // keyed by GetSourceIdentifier.
            return RemoveDuplicates(_sourceList, allIdentifiersInSource).ToDictionary(GetSourceIdentifier, src => src);
        }

        protected override IList<ExtendedCustomerOrSupplierActor> GetDestinationList(HashSet<string> identifiersToFetch)
        {
            InitializeActorIdentifierIdMapIfNeeded();

            // Map keys are already upper-case, so matching needs identifiersToFetch in upper case
            // too; for example, a requested "c-10" finds nothing while "C-10" does.
            var actorIds = _identifierToActorId.Where(kvp => identifiersToFetch.Contains(kvp.Key.ToUpper()))
                                               .ToList(kvp => kvp.Value);

            // No known actor matched, so the paged API calls are skipped entirely.
            if (!actorIds.Any())
                return new List<ExtendedCustomerOrSupplierActor>();

            // Pages through the API with the offsets and counts that EntityByPageRetriever
            // supplies, restricted to the matched ids and the role, and loads all actor properties
            // so the later comparison sees every field.
            var actors = EntityByPageRetriever.GetByPages(pageArgs => new GetActorsPageRequest()
                                                           {
                                                               ActorIds = actorIds.ToOptionalIList(),
                                                               PropertiesToLoad = ActorProperties.All,

                                                               Offset = pageArgs.Offset,
                                                               Count = pageArgs.Count,
                                                               RoleSystemName = _role.ToOptional()
                                                           },
                                                           request => _actorClientServiceClient.GetActorsPage(request).UnwrapValue())
                                               .ToList();

            return actors.ToList(actor => new ExtendedCustomerOrSupplierActor()
            {
                Actor = actor
            });
        }

        private void InitializeActorIdentifierIdMapIfNeeded()
        {
            // The map is built once per instance; if no actor had a usable identifier it stays
            // empty, and the full scan repeats on the next call.
            if (_identifierToActorId.Any())
                return;

            // Loads every actor in the role with only its fields, which is enough to read the
            // identifier value and the id.
            var actorsFromTableDestination = EntityByPageRetriever.GetByPages(pageArgs => new GetActorsPageRequest()
                                                                  {
                                                                      PropertiesToLoad = ActorProperties.Fields,
                                                                      Offset = pageArgs.Offset,
                                                                      Count = pageArgs.Count,
                                                                      RoleSystemName = _role.ToOptional()
                                                                  },
                                       request => _actorClientServiceClient.GetActorsPage(request).UnwrapValue());

            foreach (var actor in actorsFromTableDestination.ToList())
            {
                // SingleOrDefault throws if an actor carries the identifier field twice; an actor
                // without the field gives null and is skipped below.
                var fieldValue = actor.EavFields.SingleOrDefault(eavField => eavField.EavFieldValue.Field.SystemName == _importOptions.IdentifierField)?.EavFieldValue?.StringValue;

                // Blank or whitespace values are not mapped, so such actors can never be matched
                // to a source row.
                if (!string.IsNullOrWhiteSpace(fieldValue))
                {
                    // Two actors whose values differ only by case collide after upper-casing; the
                    // first one read is kept.
                    _identifierToActorId.TryAdd(fieldValue.ToUpper(), actor.Id);
                }
            }
        }
    }
}
