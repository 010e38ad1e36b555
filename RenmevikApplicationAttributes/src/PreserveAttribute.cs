using System;

namespace Renmevik.Application.Attributes
{
	/// <summary>
	/// Marks a type whose members are reached only by reflection (a preference fragment made from
	/// its class name), so that a linker keeps them.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Constructor)]
	public sealed class PreserveAttribute : Attribute
	{
		/// <summary>Keeps all members of the type.</summary>
		public bool AllMembers { get; set; }
	}
}
