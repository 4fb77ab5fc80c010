/*
 * Exception for a missing entity. Its messages name the type's full name and the Id or SystemName
 * that matched nothing, and EnsureSuccess also throws it with the display text of NotExists
 * errors.
 */
using System;

namespace Qualara.Core.Contract.Api.Response.Exceptions;

public class EntityNotExistsException : Exception
{
    public EntityNotExistsException(int entityId, Type entityType)
        : this($"There is no [{entityType.FullName}] with Id = [{entityId}]")
    {
    }

    public EntityNotExistsException(string message)
        : base(message)
    {
    }

    public static EntityNotExistsException Create<T>(string systemName)
        => new EntityNotExistsException($"There is no [{typeof(T).FullName}] with SystemName = [{systemName}]");

    public static EntityNotExistsException Create<T>(int entityId)
        => new EntityNotExistsException(entityId, typeof(T));
}
