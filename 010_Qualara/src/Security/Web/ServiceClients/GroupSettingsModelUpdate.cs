/*
 * Mirrors GroupSettings as an update contract for Group, with every member wrapped in Optional.
 * The three limits are Optional<int?>, so each can also be set to null.
 */
namespace Qualara.Security.Web.ServiceClients;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

public class GroupSettingsModelUpdate : IModelUpdateContract<Group>
{
	public Optional<int?> AccessTokenExpirationMinutes { get; set; }

	public Optional<int?> InactivityPeriodBeforeDisablingInDays { get; set; }

	public Optional<bool> IsBruteForceDefenseEnabled { get; set; }

	public Optional<int?> RefreshTokenExpirationMinutes { get; set; }
}
