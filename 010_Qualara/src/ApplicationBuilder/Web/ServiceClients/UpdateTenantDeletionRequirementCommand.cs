/*
 * No-result command reporting whether a tenant deletion requirement of the given kind is met; both
 * values are required.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

public class UpdateTenantDeletionRequirementCommand : ICommand
  {
    public required TenantDeletionRequirementKind RequirementKind { set; get; }
    public required bool RequirementMet { set; get; }
  }
