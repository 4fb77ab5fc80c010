/*
 * Page result of actors with Entries defaulting to an empty list and a nullable OverallEntryCount
 * that starts as null.
 */
using System.Text.Json.Serialization;

namespace Qualara.Actors.Web.ServiceClients
{
    public class GetActorsPageResult : Qualara.Core.Contract.Api.Response.Result.IPageResult<Actor>
    {
        public System.Collections.Generic.IList<Actor> Entries { get; set; } = new System.Collections.Generic.List<Actor>();
        public int? OverallEntryCount { get; set; }
    }
}
