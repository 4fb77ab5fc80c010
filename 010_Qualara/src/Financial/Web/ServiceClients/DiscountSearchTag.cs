/*
 * Links a discount to one search tag by id, with a display value.
 */
using System.Diagnostics;

namespace Qualara.Financial.Web.ServiceClients;

[DebuggerDisplay("DiscountSearchTag Id={Id}")]
public class DiscountSearchTag
{
    public string DisplayValue { get; set; }
    public int Id { get; set; }
    public int SearchTagId { get; set; }
}
