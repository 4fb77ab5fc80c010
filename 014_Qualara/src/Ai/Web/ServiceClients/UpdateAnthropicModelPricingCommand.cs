/*
 * Command setting required per-million prices for a named Anthropic model from ValidFrom on; for
 * example, 3 per million is 0.000003 per unit.
 */
using System;

using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Ai.Web.ServiceClients;

public class UpdateAnthropicModelPricingCommand : ICommand
{
    public required decimal CacheReadPricePerMillion { get; set; }

    public required decimal CacheWritePricePerMillion { get; set; }

    public required decimal InputPricePerMillion { get; set; }

    public required string ModelName { get; set; }

    public required decimal OutputPricePerMillion { get; set; }

    public required DateTimeOffset ValidFrom { get; set; }
}
