/*
 * WPF code-behind whose three left-click handlers each call a matching action on the model in
 * DataContext, passing no arguments, so what each link does is decided by the model.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ELBELIA.UI
{
  public partial class StatisticsScreen_TopControl : UserControl
  {
    /// <summary>
    /// Read from DataContext on every access, so the handlers follow any rebinding and get null if
    /// DataContext is not this model type.
    /// </summary>
    public StatisticsScreen_TopControlModel Model => DataContext as StatisticsScreen_TopControlModel;

    public StatisticsScreen_TopControl()
    {
      InitializeComponent();
    }

    private void PlayerLink_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      Model.PlayerLinkClickAction();
    }

    private void PlayerWikiLink_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      Model.PlayerWikiLinkClickAction();
    }

    private void PlayerEliteProspectsLink_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      Model.PlayerEliteProspectsLinkClickAction();
    }
  }
}
