/*
 * Collects one PaymentOptionValidationResult per organizational unit; the list starts empty, so
 * having no units gives an empty list, not null.
 */
using Qualara.Core.Contract.Api;
using System.Collections.Generic;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class PaymentOptionsValidationResult
    {
        public IList<PaymentOptionValidationResult> ValidationResultsPerOrganizationalUnit { get; set; }

        public PaymentOptionsValidationResult()
        {
            ValidationResultsPerOrganizationalUnit = new List<PaymentOptionValidationResult>();
        }
    }
}
