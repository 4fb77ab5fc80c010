// Generated
#nullable disable

using System.Collections.Generic;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Removes the listed products from a loyalty program; the list is required.
/// </summary>
public class RemoveLoyaltyProductsUpdate : IModelUpdateContract<LoyaltyProgram>
{
    public required IList<int> ProductIds { get; set; }
}
