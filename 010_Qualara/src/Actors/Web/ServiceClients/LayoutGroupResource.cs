/*
 * Holds the localized texts for a LayoutGroup, which reads Description and DisplayName from this
 * type through LocalizableBase<LayoutGroupResource>.
 */
using Qualara.Core.Contract.Api.Localization;
using System.Diagnostics;

namespace Qualara.Actors.Web.ServiceClients;

[DebuggerDisplay("LayoutGroupResource Id={Id}")]
public class LayoutGroupResource : ResourceBase<LayoutGroupResource>
{
    #region Properties

    public string Description { get; set; }

    public string DisplayName { get; set; }

    #endregion
}
