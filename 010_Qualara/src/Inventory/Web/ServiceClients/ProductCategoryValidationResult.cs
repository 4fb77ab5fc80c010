/*
 * Reports a product-category validation outcome as a ResultKind plus organizational units paired
 * with accounts that are in error or missing.
 */
using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class ProductCategoryValidationResult
    {
        public IList<OrganizationalUnitToInvalidAccounts> OrganizationalUnitsWithErrorAccounts { get; set; }

        public IList<OrganizationalUnitToInvalidAccounts> OrganizationalUnitsWithMissingAccounts { get; set; }

        public ProductCategoryValidationResultKind ResultKind { get; set; }

        /// <summary>
        /// Both lists start empty rather than null, so callers can add to them or enumerate them
        /// without a null check.
        /// </summary>
        public ProductCategoryValidationResult()
        {
            OrganizationalUnitsWithErrorAccounts = new List<OrganizationalUnitToInvalidAccounts>();
            OrganizationalUnitsWithMissingAccounts = new List<OrganizationalUnitToInvalidAccounts>();
        }
    }
}
