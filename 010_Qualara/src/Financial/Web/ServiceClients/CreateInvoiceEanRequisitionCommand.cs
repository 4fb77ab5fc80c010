/*
 * Command carrying a single invoice id, typed through ICommandWithResult so its handler's answer
 * comes back as a CreateInvoiceEanRequisitionResult.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    using Qualara.Core.Contract.Api.Batching;
    using Qualara.Core.Contract.Api.Commands;

    #region source file itself
    public class CreateInvoiceEanRequisitionCommand : ICommandWithResult<CreateInvoiceEanRequisitionResult>
    {
        public required int InvoiceId
        {
            get;
            set;
        }
    }
    #endregion
}
