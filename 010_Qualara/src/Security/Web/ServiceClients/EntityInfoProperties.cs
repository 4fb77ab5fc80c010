using System;

namespace Qualara.Security.Web.ServiceClients;

/// <summary>
/// Which entity info properties are loaded.
/// </summary>
[Flags]
public enum EntityInfoProperties
{
    /// <summary>
    /// None of the entity info properties are loaded.
    /// </summary>
    None = 0,
    
    /// <summary>
    /// The entity has children entities.
    /// </summary>
    HasChildren = 1 << 0
}
