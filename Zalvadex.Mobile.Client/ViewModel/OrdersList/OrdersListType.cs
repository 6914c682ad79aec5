/*
 * Selects which orders list is meant: the Current orders or the Finished ones.
 */
using Zalvadex.Mobile.Client.Messages;
using Zalvadex.Mobile.Client.View;
using Zalvadex.Mobile.Contract.Dto;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace Zalvadex.Mobile.Client.ViewModel.OrdersList
{
	public enum OrdersListType
	{
		Current,
		Finished,
	}
}
