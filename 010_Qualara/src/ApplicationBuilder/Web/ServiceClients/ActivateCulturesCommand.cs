/*
 * Command that carries a list of culture names. Because it is an
 * ICommandWithResult<ActivateCulturesResult>, its outcome comes back as an ActivateCulturesResult.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

public class ActivateCulturesCommand : ICommandWithResult<ActivateCulturesResult>
{
    #region Public Properties

    /// <summary>
    /// Required, so every object initializer must set it. An empty list still satisfies that rule.
    /// </summary>
    public required IList<string> CultureNames { get; set; }

    #endregion
}
