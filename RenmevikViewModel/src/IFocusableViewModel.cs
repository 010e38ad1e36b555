/*
 * Holds a focus target name; ViewModelBase raises PropertyChanged on each set.
 */
using System.ComponentModel;

namespace Renmevik.ViewModel
{
	public interface IFocusableViewModel : INotifyPropertyChanged
	{
		string FocusProperty { get; set; }
	}
}
