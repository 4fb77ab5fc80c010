using System;

namespace Qualara.Core.Data
{
    /// <summary>
    /// Ошибка проверки сущности
    /// </summary>
    public class EntityValidationException : Exception
    {
        /// <inheritdoc />
        public EntityValidationException(string message) : base(message)
        {
        }

        /// <inheritdoc />
        public EntityValidationException()
        {
        }

        /// <inheritdoc />
        public EntityValidationException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
