/*
 * Names a type by FormatType, the key the registry also uses.
 */
using System;
using Qualara.Core.Contract.Reflection;

namespace Qualara.Core.Contract.Json;

internal class ModelTypeProvider : IModelTypeProvider
{
    public string GetModelType(Type type) => type.FormatType();
}
