/*
 * Backs one extra-service tile whose state is a single count: zero means inactive, above zero
 * active. Constructors copy the service's display data and take the starting count from an
 * existing task, and the commands move the count within 0 to 99. The Count, Countable, Mode and
 * Icon setters also raise notifications for the derived properties that read them, so bound views
 * refresh when only the source value changes.
 */
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight.Ioc;
using Zalvadex.Mobile.Client.Extensions;
using Zalvadex.Mobile.Client.Services;
using Zalvadex.Mobile.Client.View.Order;
using Zalvadex.Mobile.Client.View.OrdersList;
using Zalvadex.Mobile.Client.ViewModel.OrdersList;
using Zalvadex.Mobile.Control.Resx;
using Zalvadex.Mobile.Contract.Dto;
using Zalvadex.Mobile.Utils;
using Xamarin.Forms;

namespace Zalvadex.Mobile.Client.ViewModel.Order
{
	public class ExtraServiceViewModel : BasePageViewModel
	{
		private ICommand decriment;
		private ICommand incriment;
		private ICommand toggleActive;
		private ServiceInfo serviceInfo;
		private decimal rate;
		private decimal minTime;
		private string unit;
		private string icon;
		private bool? countable;
		private long count;
		private string alias;
		private string description;
		private ExtraServiceMode mode;

		public ICommand Decriment
		{
			get { return decriment; }
			set
			{
				if (Equals(decriment, value))
				{
					return;
				}
				decriment = value;
				OnPropertyChanged();
			}
		}

		public ICommand Incriment
		{
			get { return incriment; }
			set
			{
				if (Equals(incriment, value))
				{
					return;
				}
				incriment = value;
				OnPropertyChanged();
			}
		}

		public ICommand ToggleActive
		{
			get { return toggleActive; }
			set
			{
				if (Equals(toggleActive, value))
				{
					return;
				}
				toggleActive = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Switches between off and a single unit: a count of 3 goes to 0, and 0 goes to 1.
		/// </summary>
		private void ToggleActiveCommand()
		{
			Count = IsActive ? 0 : 1;
		}

		/// <summary>
		/// The commands are created here so every other constructor, each chaining back to this
		/// one, has them.
		/// </summary>
		public ExtraServiceViewModel()
		{
			ToggleActive = new Command(ToggleActiveCommand);

			Decriment = new Command(() => 
			{
				// Decrement stops at 0 and increment stops at 99.
				if (Count > 0) Count--;
			});

			Incriment = new Command(() =>
			{
				if (Count < 99) Count++;
			});
		}

		public ExtraServiceViewModel(ServiceInfo service) : this() 
		{
			ServiceInfo = service;
			Countable = service.Countable;
			Alias = service.Alias;
			// Description is stored upper-cased.
			Description = service.Description.ToUpper();
			Unit = service.Unit;
			MinTime = service.MinTime;
			Rate = service.HourlyRate;
			Icon = service.Icon;
		}

		public ExtraServiceViewModel(ServiceInfo service, TaskInfo task) : this(service)
		{
			if (task != null)
			{
				// A missing amount counts as 0; with no task the count stays 0.
				Count = task.ServiceAmount ?? 0;
			}
		}

		public ExtraServiceViewModel(ServiceInfo service, TaskInfo task, ExtraServiceMode mode) : this(service, task)
		{
			Mode = mode;
		}

		public bool CounterVisible
		{
			get { return !ImageVisible; }
		}
		/// <summary>
		/// The image shows in View mode and for services not marked countable, including when
		/// Countable is null; a countable service otherwise shows the counter while active and the
		/// image while its count is 0.
		/// </summary>
		public bool ImageVisible
		{
			get
			{
				if (Mode == ExtraServiceMode.View)
				{
					return true;
				}
				if (Countable != true)
				{
					return true;
				}
				return !IsActive;
			}
		}
		public bool IsActive
		{
			get { return Count > 0; }
		}

		public Xamarin.Forms.ImageSource Image
		{
			get
			{
				// Icon holds base64 images that the helper splits; index 0 is used in View mode or
				// when inactive, index 1 when active, and a null or empty split gives no image.
				var images = Control.Helpers.ImageConvertor.SplitImageFromBase64(Icon);
				if (images == null || !images.Any())
				{
					return null;
				}
				if (Mode == ExtraServiceMode.View) 
				{
					return images[0];
				}
				if (!IsActive)
				{
					return images[0];
				}
				return images[1];
			}
		}

		public ServiceInfo ServiceInfo 
		{
			get { return serviceInfo; }
			set
			{
				if (Equals(serviceInfo, value))
				{
					return;
				}
				serviceInfo = value;
				OnPropertyChanged();
			}
		}

		public decimal Rate
		{
			get { return rate; }
			set
			{
				if (Equals(rate, value))
				{
					return;
				}
				rate = value;
				OnPropertyChanged();
			}
		}

		public decimal MinTime
		{
			get { return minTime; }
			set
			{
				if (Equals(minTime, value))
				{
					return;
				}
				minTime = value;
				OnPropertyChanged();
			}
		}

		public string Unit
		{
			get { return unit; }
			set
			{
				if (string.Equals(unit, value))
				{
					return;
				}
				unit = value;
				OnPropertyChanged();
			}
		}

		public string Icon
		{
			get { return icon; }
			set
			{
				if (string.Equals(icon, value))
				{
					return;
				}
				icon = value;
				// Image is derived from Icon, so its notification is raised too.
				OnPropertyChanged(nameof(Image));
				OnPropertyChanged();
			}
		}

		public bool? Countable
		{
			get { return countable; }
			set
			{
				if (Equals(countable, value))
				{
					return;
				}
				countable = value;
				OnPropertyChanged(nameof(ImageVisible));
				OnPropertyChanged(nameof(CounterVisible));
				OnPropertyChanged();
			}
		}

		public long Count
		{
			get { return count; }
			set
			{
				if (count == value)
				{
					return;
				}
				count = value;
				// Every property derived from Count is notified so bindings update together.
				OnPropertyChanged(nameof(IsActive));
				OnPropertyChanged(nameof(ImageVisible));
				OnPropertyChanged(nameof(CounterVisible));
				OnPropertyChanged(nameof(Image));

				OnPropertyChanged();
			}
		}

		public string Alias
		{
			get { return alias; }
			set
			{
				if (string.Equals(alias, value))
				{
					return;
				}
				alias = value;
				OnPropertyChanged();
			}
		}

		public string Description
		{
			get { return description; }
			set
			{
				if (string.Equals(description, value))
				{
					return;
				}
				description = value;
				OnPropertyChanged();
			}
		}

		public ExtraServiceMode Mode
		{
			get { return mode; }
			set
			{
				if(mode == value)
				{
					return;
				}
				mode = value;
				// Mode changes what ImageVisible, CounterVisible and Image return.
				OnPropertyChanged(nameof(ImageVisible));
				OnPropertyChanged(nameof(CounterVisible));
				OnPropertyChanged(nameof(Image));
				OnPropertyChanged();
			}
		}
	}

}
