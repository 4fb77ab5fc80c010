/*
 * Records what an import changed on a product instance. It extends the base modification info with
 * an optional new workflow type id and a set of modified attribute values.
 */
using Qualara.Core.Contract.Extensions;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Sync.BaseClasses;
using System;

namespace Qualara.SyncTool.Actions.ProductInstancesImportAction;

public class ProductInstanceModifications : BaseModificationInfo
{
    public int? NewCommunicationWorkFlowTypeId { get; set; }

    public HashSet<ProductInstanceAttributeValue> ModifiedAttributes = new HashSet<ProductInstanceAttributeValue>();

    /// <summary>
    /// Counts as modified when the base info reports a change or at least one attribute value is
    /// present. NewCommunicationWorkFlowTypeId is not part of this check.
    /// </summary>
    protected override bool CheckIfModified()
    {
        return base.CheckIfModified() || ModifiedAttributes.Any();
    }

    public override string ToString()
    {
        var baseMods = base.ToString();
        // Joins the system names of the modified attributes with commas, for example "Color,Size".
        // With no modified attributes the result is an empty string.
        var attrMods = string.Join(",", ModifiedAttributes.ToList(ma => ma.ProductAttribute.SystemName));
        // Puts the base text on its own line ahead of the attribute names only when the base text
        // is non-empty, so no blank leading line appears.
        if (!string.IsNullOrEmpty(baseMods))
        {
            return baseMods + Environment.NewLine + attrMods;
        }
        else
        {
            return attrMods;
        }
    }
}
