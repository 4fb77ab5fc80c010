/*
 * Default value source for an EAV field, holding an optional nullable boolean.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients;

public class EavFieldDefaultValuesSource
{
    public Optional<bool?> BooleanValue { get; set; }
}
