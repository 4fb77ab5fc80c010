using System.Diagnostics;

using Qualara.Core.Contract.Api;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

///<summary>
/// Represents a tenant.
///</summary>
[DebuggerDisplay("Tenant {Name}")]
public class Tenant
{
    /// <summary>
    /// Set when the tenant has been deleted, which is then a soft delete.
    /// </summary>
    public NullableTraceInfo Deleted
    {
        get;
        set;
    }
    /// <summary>
    /// The domain name is what TenantsSelection and TenantAndLevel use to address a tenant.
    /// </summary>
    public string DomainName
    {
        get;
        set;
    }
    public IList<Feature> Features
    {
        get;
        set;
    }
    ///<summary>
    /// Gets the globally identifier. Only set during OnSave to a non existent generated value.
    ///</summary>
    public int Id
    {
        get;
        set;
    }
    public bool IsDemo
    {
        get;
        set;
    }
    public string Name
    {
        get;
        set;
    }
    /// <summary>
    /// Null until the tenant has been given its own schema.
    /// </summary>
    public string? SchemaName
    {
        get;
        set;
    }
    ///<summary>
    /// Gets the template of this tenant if this tenant has a template and wasn't checked out yet.
    ///</summary>
    public string? TemplateName
    {
        get;
        set;
    }
    ///<summary>
    /// Gets the template of this tenant if this tenant has a template and wasn't checked out yet.
    ///</summary>
    public string? TemplateSchemaName
    {
        get;
        set;
    }

    public Tenant()
    {
        Features = new List<Feature>();
    }
}
