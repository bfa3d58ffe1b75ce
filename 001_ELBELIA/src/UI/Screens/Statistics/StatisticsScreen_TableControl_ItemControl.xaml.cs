/*
 * WPF code-behind that hands a left click on the player name element, with the clicked element
 * itself, to the model bound as DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ELBELIA.UI
{
  public partial class StatisticsScreen_TableControl_ItemControl : UserControl
  {
    /// <summary>
    /// Yields null when DataContext is unset or of another type, so the click handler below needs
    /// the model bound first.
    /// </summary>
    public StatisticsScreen_TableControl_ItemControlModel Model => DataContext as StatisticsScreen_TableControl_ItemControlModel;

    public StatisticsScreen_TableControl_ItemControl()
    {
      InitializeComponent();
    }

    private void PlayerSurnameAndNameLink_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      Model.PlayerSurnameAndNameLinkClickAction(sender);
    }
  }
}
