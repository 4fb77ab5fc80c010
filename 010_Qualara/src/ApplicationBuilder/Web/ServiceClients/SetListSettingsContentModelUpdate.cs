/*
 * Model update on ListSettings that supplies a new Content string, which is required at
 * construction.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class SetListSettingsContentModelUpdate : IModelUpdateContract<ListSettings>
    {
        public required string Content { get; set; }
    }
}
