/*
 * Resolves the effective category properties for one organizational unit by following inheritance
 * records. It starts from the record whose OrganizationalUnitId matches the unit. From there it
 * follows ParentId links through the same OverridableProperties list until it reaches a record
 * that defines its own value, and returns that record's Item.
 */
using Qualara.Inventory.Web.ServiceClients;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Qualara.SyncTool.Actions.ProductCategoriesImportAction
{
  /// <summary>
  /// Product category extensions
  /// </summary>
  public static class ProductCategoryExtensions
  {
    /// <summary>
    /// Get the properties record that are relevant for the passed ou
    /// </summary>
    /// <param name="productCategory"></param>
    /// <param name="organizationalUnitId"></param>
    /// <returns></returns>
    public static ProductCategoryProps GetPropertiesRecordForOu(this ProductCategory productCategory, int organizationalUnitId)
    {
      // First throws InvalidOperationException when no record carries the requested unit id, so
      // every unit queried needs its own record, even one that only inherits.
      return DoGetPropertiesRecordByOu(productCategory.OverridableProperties, productCategory.OverridableProperties.First(it => it.OrganizationalUnitId == organizationalUnitId));
    }

    private static ProductCategoryProps DoGetPropertiesRecordByOu(List<ProductCategoryPropsRecord> properties, ProductCategoryPropsRecord record)
    {
      // A record that defines its value ends the walk, whatever its ParentId holds.
      if (record.RecordKind == Qualara.Core.Contract.Api.OrganizationalUnits.InheritanceRecordKind.DefinesValue)
        return record.Item;
      // A record that only inherits but has no parent cannot be resolved.
      if (!record.ParentId.HasValue)
        throw new InvalidOperationException("ParentId is not defined for product category properties record");
      // Looks up the parent by Id in the same list. A ParentId that matches no record makes First
      // throw.
      return DoGetPropertiesRecordByOu(properties, properties.First(it => it.Id == record.ParentId.Value));
    }
  }
}
