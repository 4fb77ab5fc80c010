/*
 * Update contract for agent profile settings. Both fields are wrapped in Optional and neither is
 * required. CashRegisterId holds an int?, so a supplied value may itself be null.
 */
using System.Diagnostics.CodeAnalysis;

using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients;

[SuppressMessage("ReSharper", "InheritdocConsiderUsage")]
public class ChangeAgentProfileModelUpdate : IModelUpdateContract<ISettingChangeSet>
{
    public Optional<int?> CashRegisterId { get; set; }
    public Optional<bool> IsBarcodeReceivingAllowed { get; set; }
}
