/*
 * The localized resource of a Tag, holding its DisplayName, which Tag reads through its
 * localization base.
 */
namespace Qualara.Reports.Web.ServiceClients
{
    using Qualara.Core.Contract.Api;
    using Qualara.Core.Contract.Api.Localization;
    using Qualara.Core.Contract.Api.Requests;
    using System.Diagnostics;

    [DebuggerDisplay("TagResource Id={Id}")]
    public class TagResource : ResourceBase<TagResource>
    {
        public string DisplayName { get; set; }
    }
}
