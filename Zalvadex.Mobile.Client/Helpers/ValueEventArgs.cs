using Zalvadex.Mobile.Client.View.Controls;

namespace Zalvadex.Mobile.Client.Helpers
{
	/// <summary>
	/// Carries a rating control and its value; only this assembly can set them.
	/// </summary>
	public class ValueEventArgs
	{
		public RatingView Rating { get; internal set; }

		public double Value { get; internal set; }
	}
}
