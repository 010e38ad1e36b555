using System;
using System.Collections.ObjectModel;

namespace System.Windows.Input
{
	/// <summary>
	/// A list of command bindings.
	/// </summary>
	public class CommandBindingCollection : Collection<CommandBinding>
	{
		#region Public functions
		/// <summary>
		/// Adds every binding of another collection.
		/// </summary>
		public void AddRange(CommandBindingCollection bindings)
		{
			if (bindings == null)
				return;
			foreach (CommandBinding binding in bindings)
				Add(binding);
		}

		/// <summary>
		/// Finds the last added binding of a command, or null.
		/// </summary>
		public CommandBinding FindMatch(ICommand command)
		{
			for (int i = Count - 1; i >= 0; i--)
			{
				if (this[i].Command == command)
					return this[i];
			}
			return null;
		}
		#endregion
	}
}
