using System.ComponentModel.Composition;
using Caliburn.Micro;
using Obrivel.FolleDashboard.ViewModels;
using Obrivel.Model;
using NLog;

namespace Obrivel.FolleDashboard.ViewModels
{
	/// <summary>
	/// Shared MEF export, so every import of IShell gets this one conductor instance and its active
	/// screen.
	/// </summary>
	[Export(typeof(IShell))]
	[PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.Shared)]
	public class MainWindowViewModel : Conductor<object>, IShell
	{
		[Log]
		protected override void OnActivate()
		{
			base.OnActivate();

			// Runs after base activation so the conductor is active when the calibration screen is
			// activated as its first item.
			ShowCustomScreen(Caliburn.Micro.IoC.Get<Kano3DeviceCalibrationViewModel>());
		}



		[Log]
		public void ShowCustomScreen(object screen)
		{
			// Conductor<object> holds one active item; activating a new screen deactivates the
			// previous one.
			this.ActivateItem(screen);
		}

		[Log]
		public void ShowWelcomeScreen()
		{
			ShowCustomScreen(Caliburn.Micro.IoC.Get<WelcomeViewModel>());
		}

		[Log]
		public void ShowDeviceCalibrationScreen()
		{
			return;
		}

	}






}
