/*
 * Holds two billed amounts, own and total, each as an Optional decimal.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Ai.Web.ServiceClients;

public class AiBilledAmounts
{
    public Optional<decimal> Own { get; set; }
    public Optional<decimal> Total { get; set; }
}
