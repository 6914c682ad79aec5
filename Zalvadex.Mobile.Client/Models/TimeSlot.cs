/*
 * Bindable time slot holding the start time and the executives available for it, plus the
 * executive and per-service count records that ToOrderModelDto turns into sub-orders and tasks.
 */
using System;
using System.Collections.Generic;
using Zalvadex.Mobile.Client.ViewModel;

namespace Zalvadex.Mobile.Client.Models
{
	public class TimeSlot : BaseViewModel
	{
		private DateTime _time;
		private IEnumerable<ExecutiveSlotInfo> _executives;

		public DateTime Time
		{
			get { return _time; }
		    set
		    {
		        // No change notification when the value is equal.
		        if (Equals(_time, value))
		        {
		            return;
		        }

		        _time = value;

		        OnPropertyChanged("Time");
		    }
		}

        public IEnumerable<ExecutiveSlotInfo> Executives
        {
            get { return _executives; }
            set
            {
                // Sequences that don't override Equals compare by reference, so assigning a new
                // sequence with the same items still notifies.
                if (Equals(_executives, value))
                {
                    return;
                }

                _executives = value;

                OnPropertyChanged("Executives");
            }
        }
	}


    public class ExecutiveSlotInfo
    {
        public string Guid { get; set; }

        /// <summary>
        /// Copied into every task generated for this executive.
        /// </summary>
        public double ScheduledOnUnixMs { get; set; }

        public string Avatar { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public IEnumerable<ExecutiveSlotService> Services { get; set; }
    }

    public class ExecutiveSlotService
    {
        public string Guid { get; set; }
        /// <summary>
        /// Number of separate tasks generated for this service.
        /// </summary>
        public int Count { get; set; }
    }

}
