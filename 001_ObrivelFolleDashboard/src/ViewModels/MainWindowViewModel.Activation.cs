/*
 * On activation, shows the Kano3DeviceCalibrationViewModel, resolved from the Caliburn.Micro IoC
 * container, as the custom screen.
 */
using Caliburn.Micro;

namespace Obrivel.FolleDashboard.ViewModels
{
	public partial class MainWindowViewModel
	{
		[TraceWithNLog]
		protected override void OnActivate()
		{
			base.OnActivate();

			ShowCustomScreen(IoC.Get<Kano3DeviceCalibrationViewModel>());
		}
	}






}
