/*
 * Serializable value types that describe a set of named components, each with an argument array,
 * tagged by an id and a process id.
 */
using System;
using System.Collections.Generic;

namespace VELVIVEX.LOG.Foundation.Implementation.Private
{
	[Serializable]
	public struct CCC
	{
		public int Id;
		public int ProcessId;
		public List<CccComponent> components;

		public override string ToString() 
		{
			return Id.ToString();
		}
	}

	[Serializable]
	public struct CccComponent
	{
		public string Name;
		public string[] Args;

		public override string ToString() 
		{
			return Name;
		}
	}
}
