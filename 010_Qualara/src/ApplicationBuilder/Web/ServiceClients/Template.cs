/*
 * Tenant template with an id, an optional name and description, a schema name and the features it
 * includes.
 */
using System.Diagnostics;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

///<summary>
/// Represents a tenant template.
///</summary>
[DebuggerDisplay("Template {Name}")]
public class Template
{
    public string? Description
    {
        get;
        set;
    }
    public IList<Feature> Features
    {
        get;
        set;
    }
    public int Id
    {
        get;
        set;
    }
    public string? Name
    {
        get;
        set;
    }
    public string SchemaName
    {
        get;
        set;
    }

    public Template()
    {
        // Starts empty so that a template without features still has a usable list.
        Features = new List<Feature>();
    }
}
