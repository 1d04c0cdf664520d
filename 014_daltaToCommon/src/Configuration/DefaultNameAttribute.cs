/*
 * Attribute for classes that carries one name string, set once at construction.
 */
using System;

namespace daltaTo.Common.Configuration
{
	[AttributeUsage(AttributeTargets.Class)]
	public class DefaultNameAttribute : Attribute
	{
		public DefaultNameAttribute(string name)
		{
			this.Name = name;
		}

		public string Name { get; private set; }
	}
}
