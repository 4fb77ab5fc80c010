using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using ApiContract = Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

/// <summary>
/// Finds all products (managed via PointOfSale.Model / ProductCatalog.Model) whose shortcuts overlap with 
/// the given shortcuts.
/// </summary>
/// <remarks>
/// Feature (#60051): Only products are considered for shortcut conflicts, not product dashboard tabs.
/// The agent resolves shortcuts purely via barcode search (SearchOrderArticleInInputAsync), which does
/// not query product dashboard tabs.
/// </remarks>
public class GetUsedProductShortcutsRequest :
    IRequest,
    IPolymorphicModel
{
    /// <summary>
    /// Required unit inside which shortcut conflicts are searched.
    /// </summary>
    public required int OrganizationalUnitId { get; set; }

    /// <summary>
    /// Exclude additional dashboard tabs from the search. The POS-client always provides the TAB through which the
    /// dashboard tab is edited, because that tab should be excluded from search.
    /// </summary>
#pragma warning disable CS0618 // Obsolete
    public ApiContract.Optional<List<int>> ProductDashboardTabIdsToExclude { get; set; }
#pragma warning restore CS0618

    /// <summary>
    /// The list of shortcuts to search for.
    /// </summary>
    public required List<string> Shortcuts { get; set; }
    /* DO NOT add ToString! */
}
