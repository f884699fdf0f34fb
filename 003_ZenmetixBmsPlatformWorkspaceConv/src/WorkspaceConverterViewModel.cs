/*
 * Backs a WPF page that picks a workspace, validates it, converts it, zips the result and hands
 * the zip to the view to save. Workspaces comes from the BMS server's workspaces directory or from
 * a folder dialog. The first entry of Workspaces is always the "<Choose Folder ...>" placeholder,
 * and selecting it opens the dialog instead of changing the selection. The SelectedWorkspace
 * setter records whether the choice is a server workspace. That flag decides both how validation
 * runs and how the converter is built. Failures are shown through the view and logged to
 * log/converter.log under the current directory.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Zenmetix.Bms.Platform.WorkspaceConverter.View;
using Zenmetix.Bms.Platform.WorkspaceConverter.ViewModel.WorkspaceConversion;
using renvoVo.Localization;
using renvoVo.View;
using renvoVo.ViewModelBase;
using renvoVo.WPF;
using ZENMETIX.Toolbox.BMS;
using ZENMETIX.Toolbox.Data.Extensions;
using ZENMETIX.Toolbox.IO.Logging;

namespace Zenmetix.Bms.Platform.WorkspaceConverter.ViewModel
{
    public class WorkspaceConverterViewModel : NotifyDataErrorInfoViewModelBase<IWorkspaceConverterView>
    {
        private readonly LoggerFile _logger;
        private readonly BmsInfoProvider mBmsInfoProvider__;
        private bool mIsBmsFolder__;
        private bool mIsConvertingInProgress__;
        private bool mIsCreatingZipFile__;
        private bool mIsValidWorkSpace__;
        private int mProcessedFiles__;
        private string mSelectedWorkspace__;
        private IList<string> mWorkspaces__;
        /// <summary>
        /// Holds the server workspace list without the placeholder; SelectedWorkspace checks
        /// membership here to set mIsBmsFolder__.
        /// </summary>
        private readonly IList<string> mBmsWorkspaces__;
        /// <summary>
        /// Starts at 1 until ConvertWorkSpace replaces it with the converter's file count.
        /// </summary>
        private int mFileCount__ = 1;

        public WorkspaceConverterViewModel(IWorkspaceConverterView view, IMainView mainView) : base(view)
        {
            // The same path is rebuilt when the log is opened after an unknown error, so both must
            // change together.
            _logger = new LoggerFile(Path.Combine(Directory.GetCurrentDirectory(), "log", "converter.log"),
                false);

            mainView.PageTitle = ZenmetixLocalization.Instance.GetLanguage("PageTitle");

            ConvertWorkSpaceCommand = new DelegateCommand(async _ => await ConvertWorkSpace());
            OpenDirectoryCommand = new DelegateCommand(_ => OpenDirectory());

            mBmsInfoProvider__ = new BmsInfoProvider(ServerRegistrySettings.BmsServerType.Bms2);
            // If the server's workspaces directory is missing, the list stays empty and Workspaces
            // holds only the placeholder.
            IsBmsServerInstalled = Directory.Exists(mBmsInfoProvider__.GetWorkspacesDirectory());
            mBmsWorkspaces__ = IsBmsServerInstalled ? mBmsInfoProvider__.GetWorkspaces(true) : new List<string>();
            Workspaces = mBmsWorkspaces__;
        }

        public bool IsBmsServerInstalled { get; }

        public string SelectedWorkspace
        {
            get => mSelectedWorkspace__;
            set
            {
                // Index 0 is the placeholder. A null value from the reset in ConvertWorkSpace does
                // not match it, so the value is stored.
                if (value == Workspaces.First())
                {
                    OpenDirectoryCommand.Execute(null);
                    return;
                }

                mSelectedWorkspace__ = value;
                mIsBmsFolder__ = mBmsWorkspaces__.Contains(value);
                OnPropertyChanged();
                OnPropertyChanged(nameof(IsWorkspaceSelected));
                ValidateSelectedWorkspace();
            }
        }

        public bool IsValidWorkSpace
        {
            get => mIsValidWorkSpace__;
            set
            {
                mIsValidWorkSpace__ = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Compares with 1 because the placeholder always occupies one entry.
        /// </summary>
        public bool HasWorkspaces => Workspaces.Count > 1;

        public IList<string> Workspaces
        {
            get => mWorkspaces__;
            private set
            {
                // Copies into a new ObservableCollection, so inserting the placeholder leaves
                // mBmsWorkspaces__ unchanged and later Add calls notify the view.
                mWorkspaces__ = new ObservableCollection<string>(value);
                mWorkspaces__.Insert(0, "<Choose Folder ...>");
                OnPropertyChanged();
            }
        }

        public ICommand OpenDirectoryCommand { get; }
        public ICommand ConvertWorkSpaceCommand { get; }

        public bool IsWorkspaceSelected => SelectedWorkspace != null && !SelectedWorkspace.IsNullOrEmpty();

        public bool IsCreatingZipFile
        {
            get => mIsCreatingZipFile__;
            set
            {
                mIsCreatingZipFile__ = value;
                OnPropertyChanged();
            }
        }

        public int FileCount
        {
            get => mFileCount__;
            set
            {
                mFileCount__ = value;
                OnPropertyChanged();
            }
        }

        public int ProcessedFiles
        {
            get => mProcessedFiles__;
            set
            {
                mProcessedFiles__ = value;
                OnPropertyChanged();
            }
        }

        public bool IsConvertingInProgress
        {
            get => mIsConvertingInProgress__;
            set
            {
                mIsConvertingInProgress__ = value;
                OnPropertyChanged();
            }
        }

        private async Task ConvertWorkSpace()
        {
            try
            {
                IsConvertingInProgress = true;

                // Progress<T> captures the context it is created on, so reports from the
                // background task update ProcessedFiles on the UI thread.
                var progressIndicator = new Progress<int>(i => { ProcessedFiles = i; });
                // Folders outside the server list are split into parent and name. For example,
                // C:\Data\WS1 becomes C:\Data and WS1. A drive root has no Parent, and the
                // resulting exception lands in the generic catch.
                var converter = mIsBmsFolder__
                    ? new WorkspaceConversion.WorkspaceConverter(mBmsInfoProvider__.GetWorkspacesDirectory(), SelectedWorkspace)
                    : new WorkspaceConversion.WorkspaceConverter(new DirectoryInfo(SelectedWorkspace).Parent.FullName,
                        new DirectoryInfo(SelectedWorkspace).Name);

                converter.ConversionMessage += (sender, message) =>
                    View.ShowInfoMessage("Information", message);

                FileCount = converter.FileCount;

                // Read on the UI thread before work moves to Task.Run.
                var voyageServerProperties = View.GetVoyageServerProperties();
                var saveFile = await Task.Run(async () =>
                {
                    await converter.ConvertAsync(voyageServerProperties, progressIndicator);
                    // Set only after ConvertAsync has finished, just before the zip is built.
                    IsCreatingZipFile = true;

                    return converter.CreateZipFile();
                });

                IsCreatingZipFile = false;
                // The success message appears only when the view reports the file as saved.
                if (View.SaveFile(saveFile))
                    View.ShowInfoMessage("Success", "ConversionSuccess");
            }
            catch (IOException ioe)
            {
                View.ShowErrorMessage("Converting Error",
                    $"The given workspace could not be converted. Please verify it is a BMS2.0 Workspace.\n {ioe.Message}");
               _logger.WriteLog(new LogEntryBag(LogLevel.Error, ioe.Message));
            }
            catch (Exception ex)
            {
                
                View.ShowErrorMessage("Converting Error",
                    "An unknown error occurred while converting the workspace. Check log [WorkspaceConverter/log] for details.");
                _logger.WriteLog(new LogEntryBag(LogLevel.Error, ex.Message));

                // Opens the log file only if the user answers Yes.
                if (View.ShowYesNoQuestionMessage("Open Log for",
                    "An unknown error occurred while converting the workspace. Open log for details?") ==
                    MessageBoxResult.Yes)
                    Process.Start(Path.Combine(Directory.GetCurrentDirectory(), "log", "converter.log"));
            }
            finally
            {
                // Goes through the setter, so validation runs again and clears the workspace
                // error.
                SelectedWorkspace = null;
                ProcessedFiles = 0;
                IsConvertingInProgress = false;
            }
        }

        private void OpenDirectory()
        {
            var path = View.ShowDirectoryDialog();
            // A null path means the dialog was cancelled, and the current selection is kept.
            if (path == null)
                return;
            // Skips paths already listed, so choosing the same folder twice adds one entry.
            if (!Workspaces.Contains(path))
                Workspaces.Add(path);
            SelectedWorkspace = path;
        }

        /// <summary>
        /// Needs no loading or unloading work and always reports success.
        /// </summary>
        protected override bool LoadViewModel()
        {
            return true;
        }

        protected override bool UnloadViewModel()
        {
            return true;
        }

        private void ValidateSelectedWorkspace()
        {
            try
            {
                // Server workspaces skip directory validation; only folders chosen through the
                // dialog are checked by ValidateDirectory.
                IsValidWorkSpace = SelectedWorkspace != null &&
                                   (mIsBmsFolder__ || WorkspaceConversion.WorkspaceConverter.ValidateDirectory(SelectedWorkspace));

                // Sets the error only for a selected but invalid workspace. Otherwise the same
                // message text is removed, including when the selection is cleared.
                if (IsWorkspaceSelected && !IsValidWorkSpace)
                    SetError("The selected directory is not a valid Workspace!", nameof(SelectedWorkspace));
                if (!IsWorkspaceSelected || (IsWorkspaceSelected && IsValidWorkSpace))
                    RemoveError("The selected directory is not a valid Workspace!", nameof(SelectedWorkspace));
            }
            catch (Exception ex)
            {
                // Any exception while reading the directory is logged and treated as an invalid
                // workspace.
                _logger.WriteLog(new LogEntryBag(LogLevel.Error, $"Problem reading the chosen directory: {ex.Message};"));
                IsValidWorkSpace = false;
                SetError("The selected directory is not a valid Workspace!", nameof(SelectedWorkspace));
            }
        }
    }
}
