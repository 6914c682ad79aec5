/*
 * Distinguishes a default counter from the Rooms and Baths counters.
 */
using GalaSoft.MvvmLight;
using Zalvadex.Mobile.Contract.Dto;

namespace Zalvadex.Mobile.Client.View {
	public enum CounterType {
		Default,
		Rooms,
		Baths,
	}
}
