using System;
using System.Linq.Expressions;

namespace Qualara.Core.Data.Session
{
    /// <summary>
    /// Указывает, что свойство доменной модели этот атрибут содержит
    /// должно игнорироваться при включении объекта в <see cref="Expression"/> выборки из базы данных
    /// методом <see cref="IExpressionIncludeAll{IEntity}.IncludeAll{TProperty}(System.Linq.IQueryable{IEntity})"/>
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class IgnoreInIncludeAllAttribute : Attribute
    {
    }
}
