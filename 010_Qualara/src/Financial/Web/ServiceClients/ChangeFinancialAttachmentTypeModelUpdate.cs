/*
 * Update contract for a financial attachment type; its only field is an Optional, nullable display
 * name.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class ChangeFinancialAttachmentTypeModelUpdate : IModelUpdateContract<FinancialAttachmentType>
{
    public Optional<string?> DisplayName { get; set; }
}
