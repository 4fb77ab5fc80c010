/*
 * Model update contract for VatType that declares no members of its own.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class ClearEuVatTypeUsedDetailsModelUpdate : IModelUpdateContract<VatType>
    {
       
    }
}
