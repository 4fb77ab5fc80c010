/*
 * LoyaltyProgram update carrying a required list of search tag ids.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
    public class AddLoyaltySearchTagsUpdate : IModelUpdateContract<LoyaltyProgram>
    {
        public required List<int> SearchTagsIds { get; set; }
    }
}
