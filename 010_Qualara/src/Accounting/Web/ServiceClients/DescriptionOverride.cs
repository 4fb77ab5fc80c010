/*
 * Pairs a description with a flag saying whether to inherit it from the category.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class DescriptionOverride
{
    public string Description { get; set; }

    public bool InheritFromCategory { get; set; }
}
