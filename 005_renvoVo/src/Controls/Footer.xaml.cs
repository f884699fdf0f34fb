using renvoVo.Base.Annotations;
using renvoVo.Localization;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace renvoVo.Controls
{
  public partial class Footer : INotifyPropertyChanged
  {
    private string mStatus__;

    public Footer()
    {
      InitializeComponent();
      // Makes the XAML bindings to Version and Status resolve against this control's own
      // properties.
      DataContext = this;
    }

    public string Version
    {
      get
      {
        try
        {
          return FileVersionInfo.GetVersionInfo(Process.GetCurrentProcess().MainModule.FileName).FileVersion;
        }
        catch
        {
          return "0.0.0.0";
        }
      }
    }

    public string Status
    {
      get { return mStatus__; }
      set
      {
        mStatus__ = value;
        // CallerMemberName fills in "Status" as the property name.
        FirePropertyChanged();
      }
    }

    public event PropertyChangedEventHandler PropertyChanged;
    [NotifyPropertyChangedInvocator]
    protected virtual void FirePropertyChanged([CallerMemberName]  string propertyName = null)
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
  }
}
