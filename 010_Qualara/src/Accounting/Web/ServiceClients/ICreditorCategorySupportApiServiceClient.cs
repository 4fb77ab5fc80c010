/*
 * Declares one synchronous client call that takes a
 * MoveEuVatFromCreditorAccountToCategoriesCommand and returns a Response of Unit, which carries no
 * value.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients;

public interface ICreditorCategorySupportApiServiceClient
{
    [MustUseReturnValue]
    Response<Unit> MoveEuVatFromCreditorAccountToCategories(MoveEuVatFromCreditorAccountToCategoriesCommand command);
}
