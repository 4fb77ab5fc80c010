/*
 * Deletion command for a setting category: SettingCategoryId must be set in the initializer, and
 * the declared result type is DeleteResultCode.
 */
#nullable enable
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class DeleteSettingCategoryCommand : ICommandWithResult<DeleteResultCode>
    {
        public required int SettingCategoryId { get; set; }
    }
}
