/*
 * Contract for an order's address and contact form, with property-change notification. Each field
 * is an IsDirtyFieldViewModel<string> rather than a bare string. The fields are the name parts,
 * city, street, house, housing, entrance, floor, flat and comment.
 */
using Zalvadex.Mobile.Client.ViewModel.Controls;
using Zalvadex.Mobile.Contract.Dto;
using GalaSoft.MvvmLight.Command;
using System.ComponentModel;
namespace Zalvadex.Mobile.Client.ViewModel {
	public interface IOrderAddress : INotifyPropertyChanged {
		IsDirtyFieldViewModel<string> LastName { get; set; }
		IsDirtyFieldViewModel<string> FirstName { get; set; }
		IsDirtyFieldViewModel<string> City { get; set; }
		IsDirtyFieldViewModel<string> Street { get; set; }
		IsDirtyFieldViewModel<string> House { get; set; }
		IsDirtyFieldViewModel<string> Housing { get; set; }
		IsDirtyFieldViewModel<string> Entrance { get; set; }
		IsDirtyFieldViewModel<string> Floor { get; set; }
		IsDirtyFieldViewModel<string> Flat { get; set; }
		IsDirtyFieldViewModel<string> Comment { get; set; }
	}
}
