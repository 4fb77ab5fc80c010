/*
 * A LocalizableCaption model update that carries only a required Id, so it can go into a command's
 * LocalizableCaption update list.
 */
#nullable enable
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class DeleteLocalizableCaptionResourceModelUpdate : IModelUpdateContract<LocalizableCaption>
    {
        public required int Id { get; set; }
    }
}
