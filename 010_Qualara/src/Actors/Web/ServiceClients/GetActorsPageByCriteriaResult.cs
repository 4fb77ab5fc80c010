/*
 * Page result of actors for the criteria query; Entries defaults to an empty list and
 * OverallEntryCount to null.
 */
using System.Text.Json.Serialization;

namespace Qualara.Actors.Web.ServiceClients
{
    public class GetActorsPageByCriteriaResult : Qualara.Core.Contract.Api.Response.Result.IPageResult<Actor>
    {
        public System.Collections.Generic.IList<Actor> Entries { get; set; } = new System.Collections.Generic.List<Actor>();
        public int? OverallEntryCount { get; set; }
    }
}
