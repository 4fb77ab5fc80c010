/*
 * Flattens an object into a URL query string. It walks the JSON-visible fields and properties
 * recursively, builds camelCase names joined by dots and brackets, and URL-encodes each leaf
 * value. Enums become their number; primitives, strings and Guids become their ToString text;
 * DateTimeOffset becomes its JSON date text without quotes. Collections of simple items repeat the
 * name with empty brackets, while complex items get indexed names.
 */
using System;
using System.Net;
using Qualara.Core.Contract.Extensions;
using Qualara.Core.Contract.Json;
using Qualara.Core.Contract.Reflection;
using ExhaustiveMatching;
using Newtonsoft.Json;

namespace Qualara.Core.Contract.WebClient.Http;

public class ParameterEncoder
{
    public string EncodeUriParameter(object value)
    {
        var parameters = new List<Tuple<string,string>>();
        // Starts with an empty name path, so top-level members become bare names such as page=2.
        EncodeParameter(parameters, Array.Empty<Part>(), value);
        // Names are joined without escaping, e.g. filter.ids[]=1&filter.ids[]=2.
        return string.Join("&", parameters.Select(i => i.Item1 + "=" + i.Item2));
    }

    private void EncodeParameter(ICollection<Tuple<string, string>> parameters, IList<Part> names, object? value)
    {
        if (value == null)
            return;

        foreach (var member in value.GetType().GetJsonVisibleFieldsAndProperties())
        {
            GetModelMemberValueAndType(value, member, out var memberType, out var memberValue);
            // A nullable member is unwrapped only when it holds a value. A null int? keeps its
            // Nullable type, fails the enum and primitive tests, and falls through to the
            // recursive call, which drops it.
            if (memberValue != null)
                memberType = Nullable.GetUnderlyingType(memberType) ?? memberType;
            // Each member extends its own copy of the path, so sibling members never share parts.
            var nextNames = new List<Part>(names) { new Part(PartKind.Property, member.Name.ToCamelCase()) };
            
            if (memberType.IsEnum)
            {
                // An enum member whose value is 1 gives, for example, status=1.
                parameters.Add(Tuple.Create(FormatParameterName(nextNames), WebUtility.UrlEncode(((int)memberValue!).ToString())));
            }
            else if (memberType.IsPrimitive || memberType == typeof(string) || memberType == typeof(Guid))
            {
                // A null string arrives here and gives an empty value such as name=, whereas null
                // objects are left out.
                parameters.Add(Tuple.Create(FormatParameterName(nextNames), WebUtility.UrlEncode(memberValue?.ToString())));
            }
            else if (memberType == typeof(DateTimeOffset) || memberType == typeof(DateTimeOffset?))
            {
                // The date is formatted with the shared JSON date settings, and its surrounding
                // quotes are removed before URL encoding.
                var encoded = JsonConvert.SerializeObject(memberValue, new JsonConverter[] { JsonService.GetDateTimeSettings() })
                    .Replace("\"", string.Empty);
                parameters.Add(Tuple.Create(FormatParameterName(nextNames), WebUtility.UrlEncode(encoded)));
            }
            else if (memberValue is System.Collections.IEnumerable memberEnumerable)
            {
                var index = 0;
                foreach (var item in memberEnumerable)
                {
                    // A null item is skipped before index is increased, so it takes no index.
                    if (item == null) continue;
                    var itemNames = nextNames.ToList();
                    var valueType = item.GetType();
                    // Primitive and string items repeat the name with empty brackets, e.g.
                    // ids[]=1&ids[]=2.
                    if (valueType.IsPrimitive || valueType == typeof(string))
                    {
                        itemNames.Add(new Part(PartKind.Index, string.Empty));
                        var itemValue = item.ToString();
                        parameters.Add(Tuple.Create(FormatParameterName(itemNames), WebUtility.UrlEncode(itemValue)));
                    }
                    else
                    {
                        // Complex items take their position in the path, e.g. items[0].name.
                        itemNames.Add(new Part(PartKind.Index, index.ToString()));
                        EncodeParameter(parameters, itemNames, item);
                    }
                    index++;
                }
            }
            else
            {
                // A nested object recurses with its name as a prefix, e.g. address.city; a null
                // value stops there and adds nothing.
                EncodeParameter(parameters, nextNames, memberValue);
            }
        }
    }

    /// <summary>
    /// Reads the declared type and the current value of a property or field by reflection; any
    /// other member kind throws NotSupportedException.
    /// </summary>
    private static void GetModelMemberValueAndType(object value, System.Reflection.MemberInfo modelMember, out Type memberType, out object? memberValue)
    {
        if (modelMember is System.Reflection.PropertyInfo propertyInfo)
        {
            memberType = propertyInfo.PropertyType;
            memberValue = propertyInfo.GetValue(value);
            return;
        }

        if (modelMember is System.Reflection.FieldInfo fieldInfo)
        {
            memberType = fieldInfo.FieldType;
            memberValue = fieldInfo.GetValue(value);
            return;
        }

        throw new NotSupportedException($"Type of {modelMember} is not supported");
    }

    private string FormatParameterName(List<Part> parts)
    {
        // Every caller passes at least one part, so an empty path never reaches here.
        if(parts.IsNullOrEmpty())
            throw new InvalidOperationException(nameof(parts));

        // The first part is written bare and each later part gets a dot or brackets, e.g. filter,
        // ids and an empty index give filter.ids[].
        var formatted = new System.Text.StringBuilder(parts[0].PartName);
        for (var i = 1; i < parts.Count; i++)
        {
            var next = parts[i];
            formatted.Append(next.Kind switch
            {
                PartKind.Index => $"[{next.PartName}]",
                PartKind.Property => $".{next.PartName}",
                _ => throw ExhaustiveMatch.Failed(next.Kind)
            });
        }
        return formatted.ToString();
    }
}

/// <summary>
/// One step of a parameter path: a property name, or a collection index where an empty name means
/// brackets with no index.
/// </summary>
internal record Part(PartKind Kind, string PartName);
