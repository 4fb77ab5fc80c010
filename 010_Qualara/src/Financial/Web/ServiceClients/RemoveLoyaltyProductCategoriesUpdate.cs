// Generated
#nullable disable

using System.Collections.Generic;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Removes the listed product categories from a loyalty program; the list is required.
/// </summary>
public class RemoveLoyaltyProductCategoriesUpdate : IModelUpdateContract<LoyaltyProgram>
{
    public required IList<int> ProductCategoryIds { get; set; }
}
