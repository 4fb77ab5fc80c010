/*
 * Marker attribute with no members, applicable only to classes.
 */
namespace Qualara.Core.Contract.Audit;

using System;

[AttributeUsage(AttributeTargets.Class)]
public class AuditHostTypeAttribute : Attribute;
