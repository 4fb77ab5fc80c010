/*
 * Pairs one culture name with the ActivateCultureResultCode reported for it;
 * ActivateCulturesResult collects these in its Results list.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response.Result;
using ExhaustiveMatching;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

public class ActivateCultureResult
{
    #region Public Properties

    public string? CultureName { get; set; }
    public ActivateCultureResultCode ResultCode { get; set; }

    #endregion
}
