/*
 * Compares ListViewEntity objects by name alone, so entities sharing a name count as equal.
 */
using BranoVik;
using System.Collections.Generic;

namespace ObdModule
{
	internal class NameComparer : IEqualityComparer<ListViewEntity>
	{
		public bool Equals(ListViewEntity x, ListViewEntity y)
		{
			return x.name == y.name;
		}

		public int GetHashCode(ListViewEntity obj)
		{
			// Hashes only the name, matching Equals.
			return obj.name.GetHashCode();
		}
	}
}
