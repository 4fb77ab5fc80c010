/*
 * Declares an internal, data-free marker attribute that may be applied only to classes.
 */
namespace Microsoft.Extensions.Validation.Embedded;

[AttributeUsage(AttributeTargets.Class)]
internal sealed class ValidatableTypeAttribute : Attribute
{
}
