/*
 * Page that serves as the converter view for WorkspaceConverterViewModel and supplies the UI
 * actions it calls: picking a workspace folder, saving an exported file, asking for a password and
 * PIN, and showing messages. CreateViewModel builds the view model with this page and the main
 * view. Once the view model reports loaded, the page warns if the server is not installed or no
 * workspaces exist.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Ookii.Dialogs.Wpf;
using Zenmetix.Bms.Platform.WorkspaceConverter.View;
using Zenmetix.Bms.Platform.WorkspaceConverter.ViewModel;
using renvoVo;
using renvoVo.Localization;
using renvoVo.View;
using ZENMETIX.Toolbox.Data.Extensions;
using ZENMETIX.Toolbox.IO.Extensions;

namespace Zenmetix.Bms.Platform.WorkspaceConverter.Pages
{
	public partial class WorkspaceConverterPage : ZenmetixPage<WorkspaceConverterViewModel>, IWorkspaceConverterView
	{
		/// <summary>
		/// This constructor does not subscribe to ViewModelLoaded, so the load-time warnings appear
		/// only when the page is built with a main view.
		/// </summary>
		public WorkspaceConverterPage()
		{
			InitializeComponent();
		}

		public WorkspaceConverterPage(IMainView mainView) : base(mainView)
		{
			InitializeComponent();
			ViewModelLoaded += ViewModel_OnLoaded;
		}

		public string ShowDirectoryDialog()
		{
			var dialog = new VistaFolderBrowserDialog
			             {
							Description = ZenmetixLocalization.Instance.GetLanguage(nameof(Localization.Localization.GetWorkspace)),
							ShowNewFolderButton = false
			             };
			dialog.ShowDialog();
			// An empty selected path, as after cancelling, becomes null.
			return dialog.SelectedPath != "" ? dialog.SelectedPath : null;
		}

		public Boolean SaveFile(string path)
		{
			using (var saveFileDialog = new System.Windows.Forms.SaveFileDialog())
			{
				saveFileDialog.Filter = "Core Server Workspace |*.sew4";
				saveFileDialog.Title = "Save Exported Workspace";
				var canceled = false;
				// Loops until the user cancels or a copy succeeds: an OpenFile failure shows the
				// error and reopens the dialog, and results other than OK and Cancel also reopen
				// it.
				while (!canceled)
				{
					Stream fileStream;
					switch (saveFileDialog.ShowDialog())
					{
						case System.Windows.Forms.DialogResult.OK:
							try
							{
								fileStream = saveFileDialog.OpenFile();
							}
							catch (Exception ex)
							{
								ShowErrorMessage("File Error", ex.Message);
								continue;
							}

							if (saveFileDialog.FileName != "")
							{
                                // Copies the whole file at path into the chosen file and reports
                                // success; false is returned only after Cancel.
                                using (fileStream)
                                using (var file = File.OpenRead(path))
                                    fileStream.WriteData(file.GetBytes());
                                return true;
							}

							break;

						case System.Windows.Forms.DialogResult.Cancel:
							canceled = true;
							break;
					}
				}

				return false;
			}
		}

		void renvoVo.ViewBase.IView.ShowInfoMessage(string title, string message)
		{
			// Title and message are treated as localization keys and translated before display.
			ShowInfoMessage(ZenmetixLocalization.Instance.GetLanguage(title), ZenmetixLocalization.Instance.GetLanguage(message));
		}

		public (string Password, string Pin) GetVoyageServerProperties()
		{
			var dialog = new Dialogs.VoyageDialog.VoyageDialog();
			dialog.ShowDialog();
			// Returns whatever the dialog holds when closed, which may be null if a field was
			// never set.
			return (dialog.Password, dialog.Pin);
		}

		private void ViewModel_OnLoaded(Object sender, EventArgs eventArgs)
		{
			if (!ViewModel.IsBmsServerInstalled)
			{
				ShowInfoMessage(ZenmetixLocalization.Instance.GetLanguage(nameof(Localization.Localization.Warning)), ZenmetixLocalization.Instance.GetLanguage(nameof(Localization.Localization.Bms20NotInstalled)));
				return;
			}

			// The workspace check runs only when the server is installed, so at most one warning
			// is shown.
			if (!ViewModel.HasWorkspaces)
			{
				ShowInfoMessage(ZenmetixLocalization.Instance.GetLanguage(nameof(Localization.Localization.Warning)), ZenmetixLocalization.Instance.GetLanguage(nameof(Localization.Localization.NoWorkspacesFound)));
			}
		}

		protected override WorkspaceConverterViewModel CreateViewModel()
		{
			return new WorkspaceConverterViewModel(this, MainView);
		}
	}
}
