/*
 * Holds parsed lines, each with a display name, an identifier and a quantity.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class YamahaXmlParsedResult
{
    public IList<YamahaXmlLine> Lines { get; set; }

    public YamahaXmlParsedResult()
    {
        // Lines starts as an empty list, so it is not null after construction.
        Lines = new List<YamahaXmlLine>();
    }
}

public class YamahaXmlLine
{
    public string DisplayName { get; set; }
    public string Identifier { get; set; }
    public int Quantity { get; set; }
}
