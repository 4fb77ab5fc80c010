/*
 * Holds the organizational unit ids that make up the defined levels, passed in through the
 * constructor.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Core.Contract.Api.OrganizationalUnits;

[PublicModel]
public class DefinedLevelsInfo
{
    public DefinedLevelsInfo(IList<int> organizationalUnitIds)
    {
        OrganizationalUnitIds = organizationalUnitIds;
    }

    public IList<int> OrganizationalUnitIds { get; set; }
}
