/*
 * A start time with an optional end; EndTime is nullable, so a range may have no end.
 */
using System;

namespace Zalvadex.Mobile.Client.Models
{
	public class OrderTimeRange
	{
		public DateTime StartTime { get; set; }
		public DateTime? EndTime { get; set; }
	}
}
