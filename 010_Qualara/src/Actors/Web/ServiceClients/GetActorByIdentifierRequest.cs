/*
 * Request model for finding an actor by a required Pattern string, with two optional lists that
 * narrow the lookup.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using Qualara.Core.Contract.Api;

namespace Qualara.Actors.Web.ServiceClients
{
    public class GetActorByIdentifierRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
    {
        public required string Pattern { get; set; }
        
        /// <summary>
        /// Role system names are held as an IList, while the excluded ids below use a concrete
        /// List&lt;int&gt;.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<System.Collections.Generic.IList<string>> RequiredRoleSystemNames { get; set; }
        
        public Qualara.Core.Contract.Api.Optional<System.Collections.Generic.List<int>> IdsToExclude { get; set; }
    }
}
