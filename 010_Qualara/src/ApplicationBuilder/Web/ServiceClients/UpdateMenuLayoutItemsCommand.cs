/*
 * Unit-result command carrying item layout models for the menu layout with MenuLayoutId; only that
 * id is required, and the Optional-wrapped models may be left unset.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

public class UpdateMenuLayoutItemsCommand : ICommandWithResult<Unit>, IMayDependOnInputCommand<int>
{
    public Optional<IList<MenuItemLayoutModel>> MenuItemLayoutModels { set; get; }
    public required int MenuLayoutId { set; get; }
}
