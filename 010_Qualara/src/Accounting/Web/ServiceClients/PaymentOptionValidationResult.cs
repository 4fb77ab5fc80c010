/*
 * Validation outcome for payment options within one organizational unit, with an overall result
 * kind.
 */
using Qualara.Core.Contract.Api;
using System.Collections.Generic;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class PaymentOptionValidationResult
    {
        /// <summary>
        /// Entities are grouped into three lists: those with erroneous accounts, those with missing
        /// accounts, and those with wrong metadata.
        /// </summary>
        public IList<EntityToInvalidAccounts> EntitiesWithErrorAccounts { get; set; }
        public IList<EntityToInvalidAccounts> EntitiesWithMissingAccounts { get; set; }
        /// <summary>
        /// Wrong-metadata entries use the id variant, while the other two lists use
        /// EntityToInvalidAccounts.
        /// </summary>
        public IList<EntityToInvalidAccountIds> EntitiesWithWrongMetadataAccounts { get; set; }
        public EntityDescriptor OrganizationalUnit { get; set; }
        public PaymentOptionValidationResultKind ResultKind { get; set; }

        /// <summary>
        /// All three lists start empty; OrganizationalUnit stays null until set.
        /// </summary>
        public PaymentOptionValidationResult()
        {
            EntitiesWithErrorAccounts = new List<EntityToInvalidAccounts>();
            EntitiesWithMissingAccounts = new List<EntityToInvalidAccounts>();
            EntitiesWithWrongMetadataAccounts = new List<EntityToInvalidAccountIds>();
        }
    }
}
