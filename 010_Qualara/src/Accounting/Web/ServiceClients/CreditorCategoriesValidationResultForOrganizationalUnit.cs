/*
 * Holds, for one organizational unit, the actor ids and category names that take VAT or accounts
 * from other metadata; the constructor creates all three lists empty.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.OrganizationalUnits;

namespace Qualara.Accounting.Web.ServiceClients;

public class CreditorCategoriesValidationResultForOrganizationalUnit
{
    #region Properties

    public List<int> ActorIdsWithVatFromOtherMetadata { get; set; }

    public List<string> CategoriesWithAccountFromOtherMetadata { get; set; }

    public List<string> CategoriesWithVatFromOtherMetadata { get; set; }

    /// <summary>
    /// The constructor leaves this null; it has to be set by whoever fills the result.
    /// </summary>
    public IOrganizationalUnit OrganizationalUnit { get; set; }

    #endregion

    #region Constructors

    public CreditorCategoriesValidationResultForOrganizationalUnit()
    {
        ActorIdsWithVatFromOtherMetadata = new List<int>();
        CategoriesWithAccountFromOtherMetadata = new List<string>();
        CategoriesWithVatFromOtherMetadata = new List<string>();
    }

    #endregion
}
