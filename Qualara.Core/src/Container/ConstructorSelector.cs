/*
 * Makes LightInject use the first instance constructor of each type, public or non-public,
 * whatever its parameters.
 */
using System;
using System.Linq;
using System.Reflection;
using LightInject;

namespace Qualara.Core.Container 
{
	class ConstructorSelector : IConstructorSelector
	{
		public ConstructorInfo Execute(Type implementingType)
		{
			return implementingType.GetConstructors(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).First();	
		}
	}
}
