/*
 * Unit-result command applying model updates to the Template with EntityId; ModelUpdates is not
 * required and starts as an empty list.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

public class UpdateTemplateCommand : ICommandWithResult<Unit>
  {
    public required int EntityId { set; get; }
    public List<IModelUpdateContract<Template>> ModelUpdates { set; get; } = [];
  }
