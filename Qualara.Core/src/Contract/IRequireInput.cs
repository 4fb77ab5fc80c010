namespace Qualara.Core.Contract
{
	/// <summary>
	/// Тому классу, который наследуется от данного интерфейса, через IOC контейнер будет передан нужный гейтвей.
	/// </summary>
	public interface IRequireInput<in T>
	{
		/// <summary>
		/// The container calls this to hand in the dependency after construction.
		/// </summary>
		void SetDependency(T dependency);
	}
}
