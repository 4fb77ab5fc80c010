using System;
using System.Collections.Generic;
using System.Reflection;
using Qualara.Core.Contract;
using Qualara.Core.Data.Session;

namespace Qualara.Core.Data
{
	/// <summary>
	/// Класс для мерджа сущностей. 
	/// Перед использованием нужно указать актуального родителя (используя <see cref="IScopedRepository{T}.SetParent"/>) 
	/// и типы, которые не должны подлежать мерджу.
	/// Мердж заключается в следующем: чтоб объект перешел в актуальное состояние, нужно присвоить его прoпертям (ToOne) реальные объекты, 
	/// а также связать реальной коллекцией свойства (ToMany) типа ICollection, IList, List, EntityCollection.
	/// В этом методе мы также сравниваем два типа объектов: объект из базы и объект из файла. 
	/// Для этого они сравниваются по ключу - свойству, помеченнному атрибутом <see cref="HasunkeyAttribute"/>, 
	/// и если какие-то свойства объекта будут отличаться, то эти свойства будут перезаписаны для объекта из базы актуальными значеними.
	/// </summary>
	public interface IEntityMerger : IWriteRepository<IDomainEntity>, IReadRepository<IDomainEntity>
	{
		/// <summary>
		/// Вызывает мердж объектов из файла.
		/// </summary>
		/// <typeparam name="TEntity">Тип объекта.</typeparam>
		/// <param name="entities">Список объектов (обычно это список сущностей, прочитанных из файла).</param>
		void Merge<TEntity>(IList<TEntity> entities) where TEntity : class, IDomainEntity;

		/// <summary>
		/// Добавляет типы, которые не должны участвовать в мердже.
		/// </summary>
		void AddNotMergingTypes(params Type[] types);

		/// <summary>
		/// Generic shortcut for adding a single type that is left out of merging.
		/// </summary>
		void AddNotMergingType<T>();

		/// <summary>
		/// Добавляет свойства, которые нужно обрабатывать как "колонки" родителя (когда входне сущности типа child прилетают не внутри типа parent).
		/// </summary>
		void AddReferenceToParent(PropertyInfo propertyInfo);

		/// <summary>
		/// Добавляет свойства, которые нужно обрабатывать как "колонки" родителя (когда входне сущности типа child прилетают не внутри типа parent).
		/// </summary>
		void AddParentIdProperty(PropertyInfo propertyInfo);

		/// <summary>
		/// Добавляет компаратор для типа объекта.
		/// </summary>
		void AddComparer<TEntity>(params Func<TEntity, object>[] keySelectors) where TEntity : IDomainEntity;

		/// <summary>
		/// Добавляет свойство, которое нужно перезаписывать невзирая на то, помечено ли оно <see cref="DontUpdateAttribute"/>.
		/// </summary>
		void AddPropertyToOverride<TEntity>(string propertyName) where TEntity : IDomainEntity;
	}
}
