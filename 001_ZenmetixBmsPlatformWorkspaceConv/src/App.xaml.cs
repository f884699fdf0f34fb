/*
 * Sets up and launches the converter's single window. The constructor registers which classes back
 * the main and default views and aligns culture and localization with the UI culture. Startup then
 * sets the main window's defaults, creates it through the view factory, applies the theme and
 * shows it modally. The registrations must exist before OnStartup asks the factory for the view.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Zenmetix.Bms.Platform.WorkspaceConverter.Localization;
using renvoVo;
using renvoVo.Localization;
using renvoVo.View;
using Zenmetix.Bms.Platform.WorkspaceConverter.Pages;
using renvoVo.ViewBase;

namespace Zenmetix.Bms.Platform.WorkspaceConverter
{
	public partial class App : Application
	{
		public App()
		{
			ViewFactory.AddPage(typeof(IMainView), typeof(renvoVo.MainWindow));
			ViewFactory.AddPage(typeof(IDefaultView), typeof(WorkspaceConverterPage));

			// Copies the UI culture into CurrentCulture so number and date formatting follow the
			// display language.
			var currentUICulture = System.Globalization.CultureInfo.CurrentUICulture;
			System.Globalization.CultureInfo.CurrentCulture = currentUICulture;

			ZenmetixLocalization.Init(currentUICulture);
			ZenmetixLocalization.AddResourceManager(Localization.Localization.ResourceManager, currentUICulture);
		}

		protected override void OnStartup(StartupEventArgs e)
		{
			RenderOptions.ProcessRenderMode = System.Windows.Interop.RenderMode.SoftwareOnly;

			// These static defaults are set before CreateView so the window is built with them.
			renvoVo.MainWindow.DefaultToLoginVisible = Visibility.Hidden;
			renvoVo.MainWindow.DefaultWindowHeight      = 250;
			renvoVo.MainWindow.DefaultWindowWidth       = 400;
			renvoVo.MainWindow.DefaultResizeMode = ResizeMode.CanMinimize;
			renvoVo.MainWindow.DefaultShowHorizontalLine = false;
			renvoVo.MainWindow.DefaultShowTitle = false;
			renvoVo.MainWindow.DefaultShowHeader = false;

			var view = ViewFactory.CreateView<IMainView, renvoVo.MainWindow>();
			view.ShowIconOnTitleBar = false;
			view.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			// Passing h or headless as the first argument starts the window minimized and hidden;
			// any other argument is ignored.
			if (e.Args.Length > 0)
			{
				if (e.Args[0] == "h" || e.Args[0] == "headless")
				{
					view.WindowState = WindowState.Minimized;
					view.Visibility = Visibility.Hidden;
				}
			}

			MahApps.Metro.ThemeManager.AddAccent("CorePlatformStyle", new Uri("pack://application:,,,/renvoVo;component/Resources/CorePlatformStyle.xaml"));
			MahApps.Metro.ThemeManager.ChangeAppStyle(this, MahApps.Metro.ThemeManager.GetAccent("CorePlatformStyle"),
			                                          MahApps.Metro.ThemeManager.GetAppTheme("BaseLight"));
			// ShowDialog blocks until the window closes, so base.OnStartup runs only after that.
			view.ShowDialog();
			base.OnStartup(e);
		}
	}
}
