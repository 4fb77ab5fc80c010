/*
 * Carries no parameters, so the request type alone selects debtor category defined levels.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetDebtorCategoryDefinedLevelsRequest : IRequest
    {
        
    }
}
