/*
 * Paged actor query by criteria: Count and Offset are required, SortInfo starts as an empty list,
 * and every member after SortInfo is wrapped in Optional, so callers set only the criteria they
 * need.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using Qualara.Core.Contract.Api;
using Newtonsoft.Json;

namespace Qualara.Actors.Web.ServiceClients
{
    public class GetActorsPageByCriteriaRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel, Qualara.Core.Contract.Api.Requests.IGetEntryPageRequestBase
    {
        public required int Count { get; set; }
        public bool? IncludeOverallEntryCount { get; set; }
        public required int Offset { get; set; }
        public Qualara.Core.Contract.Api.Optional<ActorProperties> PropertiesToLoad { get; set; }
        /// <summary>
        /// Initialized to an empty list, so SortInfo is non-null unless a caller assigns null.
        /// </summary>
        public System.Collections.Generic.IList<ActorSortInfo> SortInfo { get; set; } = new List<ActorSortInfo>();
        public Qualara.Core.Contract.Api.Optional<ActorsStatesToExclude> ActorStateToExclude { get; set; }
        /// <summary>
        /// EavFieldIdsFilter and EavFieldsFilter are separate members with different filter types.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<EavFieldItemsIntValueFilter> EavFieldIdsFilter { get; set; }
        public Qualara.Core.Contract.Api.Optional<EavFieldsFilter> EavFieldsFilter { get; set; }
        /// <summary>
        /// HasUserOptions uses the shared BoolFilterOptions type rather than a bool.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<Qualara.Core.Contract.Api.BoolFilterOptions> HasUserOptions { get; set; }
        public Qualara.Core.Contract.Api.Optional<System.Collections.Generic.IList<int>> OrganizationalUnitIdsFilter { get; set; }
        public Qualara.Core.Contract.Api.Optional<string> SearchPattern { get; set; }

        public Qualara.Core.Contract.Api.Optional<bool> IncludeDeletedUsers { get; set; }
        public Qualara.Core.Contract.Api.Optional<System.Collections.Generic.IList<int>> UserIdsToExclude { get; set; }

        /// <summary>
        /// Roles is a list of strings, unlike the integer id lists above.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<System.Collections.Generic.IList<string>> Roles { get; set; }
    }
}
