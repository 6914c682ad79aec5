/*
 * Routing maps each PageState to an asynchronous action. The contract also has a Next command, a
 * settable OnMove flag and a read-only State.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Zalvadex.Mobile.Client.ViewModel.Order {
	public interface IOrderNavigationViewModel {
		ICommand Next { get; }
		bool OnMove { get; set; }
		Dictionary<PageState, Func<Task>> Routing { get; set; }
		PageState State { get; }
	}
}
