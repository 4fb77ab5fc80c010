/*
 * An update contract for Tag that sets a display name for the culture it names.
 */
namespace Qualara.Reports.Web.ServiceClients
{
    using Qualara.Core.Contract.Api.Commands;

    public class TagResourceModelUpdate : IModelUpdateContract<Tag>
    {
        public required string CultureName { get; set; }

        public required string DisplayName { get; set; }
    }
}
