/*
 * Modal dialog that collects a password and PIN and acts as its own binding source; CloseCommand
 * closes it, and changing either value asks the command to re-check whether it can run.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using renvoVo.Base.Annotations;
using renvoVo.WPF;

namespace Zenmetix.Bms.Platform.WorkspaceConverter.Dialogs.VoyageDialog
{
	public partial class VoyageDialog : Window, INotifyPropertyChanged
	{
		private DelegateCommand mCloseCommand__;
		private String mPassword__;
		private String mPin__;

		public VoyageDialog()
		{
			// Set before InitializeComponent so bindings declared in the markup resolve against
			// this instance.
			DataContext = this;
			InitializeComponent();
			CloseCommand = new DelegateCommand(payload => Close());
		}

		public DelegateCommand CloseCommand
		{
			get => mCloseCommand__;
			set
			{
				mCloseCommand__ = value;
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Unlike CloseCommand, Password and Pin raise no PropertyChanged; they only call
		/// RaiseCanExecuteChanged.
		/// </summary>
		public String Password
		{
			get => mPassword__;
			set
			{
				mPassword__ = value;
				CloseCommand.RaiseCanExecuteChanged();
			}
		}
		public String Pin
		{
			get => mPin__;
			set
			{
				mPin__ = value;
				CloseCommand.RaiseCanExecuteChanged();
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged([CallerMemberName] String propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
