/*
 * Backs a date-picking popup whose date starts at tomorrow; ValiderCommand passes the chosen date
 * to the caller's callback, then closes the topmost Mopups popup.
 */
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Mopups.Services;
using MvvmCross.Commands;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.PopUp
{
	public class CalendarPopupViewModel : BaseViewModel
	{
		private Action<DateTime> Action;

		public CalendarPopupViewModel(Action<DateTime> action)
		{
			IsPopUpVisible = true;
			DateClicked = DateTime.Today.AddDays(1);
			Action = action;
		}


		private DateTime? _DateClicked;
		/// <summary>
		/// DateClicked
		/// </summary>
		public DateTime? DateClicked
		{
			get { return _DateClicked; }
			set
			{
				if (_DateClicked != value)
				{
					// Any change of date, including clearing it to null, sets IsPopUpVisible to
					// false before the date notification is raised.
					IsPopUpVisible = false;
					SetProperty(ref _DateClicked, value);
				}
			}
		}

		private bool _IsPopUpVisible;
		/// <summary>
		/// IsPopUpVisible
		/// </summary>
		public bool IsPopUpVisible
		{
			get { return _IsPopUpVisible; }
			set
			{
				if (_IsPopUpVisible != value)
				{
					SetProperty(ref _IsPopUpVisible, value);
				}
			}
		}

		public IMvxCommand ValiderCommand
		{
			get { return new MvxAsyncCommand(ValiderAsync); }
		}

		private Task ValiderAsync()
		{
			return SafeExecuteAsync(async () =>
			{
				// With no date the callback is skipped, but the popup still closes.
				if (DateClicked.HasValue)
				{
					Action(DateClicked.Value);
				}
				await MopupService.Instance.PopAsync();
			}, nameof(ValiderAsync));
		}
	}
}
