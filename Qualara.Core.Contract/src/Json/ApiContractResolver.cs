using System.Reflection;
using Qualara.Core.Contract.Api.Attributes;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Qualara.Core.Contract.Json;

public class ApiContractResolver : CamelCasePropertyNamesContractResolver
{
    protected override JsonProperty CreateProperty(
        System.Reflection.MemberInfo member,
        MemberSerialization memberSerialization)
    {
        // Keeps camel-case naming from the base resolver and adjusts only writability.
        var property = base.CreateProperty(member, memberSerialization);

        if (member is System.Reflection.PropertyInfo pi)
        {
            // Lets Newtonsoft populate a property through a non-public setter, which it otherwise
            // leaves unwritable.
            if (!property.Writable)
            {
                property.Writable = pi.CanWrite;
            }
            else
            {
                if (pi.GetCustomAttribute<LocalizableApiAttribute>() != null)
                {
                    // Do not write bilingual "string texts", when they are not read only.
                    // When writing back a translation object, would expect to send back in the same format.
                    property.Writable = false;
                }
            }
        }

        return property;
    }
}
