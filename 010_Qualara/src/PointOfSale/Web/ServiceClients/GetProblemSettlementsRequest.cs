using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using ApiContract = Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

/// <summary>
/// Checks settlements, which are unfinished, inactive and optionally are from the 
/// requested cash register. If any settlements are found, we have a problem!
/// </summary>
public class GetProblemSettlementsRequest :
    IRequest,
    IPolymorphicModel
{
    /// <summary>
    /// Optional, so leaving it out means no single cash register is named.
    /// </summary>
    public ApiContract.Optional<int> CashRegisterId { get; set; }
    /// <summary>
    /// Settlements in this list are left out of the check.
    /// </summary>
    public ApiContract.Optional<IList<int>> SettlementIdsToExclude { get; set; }
    /* DO NOT add ToString! */
}
