/*
 * Edit model that holds a LocalizableCaption together with a list of its resources in one object.
 */
using Qualara.Core.Contract.Api.Attributes;
using System.Collections.Generic;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class LocalizableCaptionWithResourceEditModel
    {
        public LocalizableCaption Entity { get; set; }
        public List<LocalizableCaptionResource> EntityResources { get; set; }
        public int Id { get; set; }
        public LocalizableCaptionWithResourceEditModel()
        {
            // EntityResources starts empty, so it is never null right after construction.
            EntityResources = new List<LocalizableCaptionResource>();
        }
    }
}
