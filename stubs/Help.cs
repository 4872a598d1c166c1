// Stand-in for the host program's help viewer De.Selmerex.Help (not available here): instead of
// opening the host's help it shows a message box that says so.
using System.Windows.Forms;

namespace De.Selmerex.Help
{
  /// <summary>
  /// The host's help settings; the stand-in needs none.
  /// </summary>
  public class HelpSettings
  {
  }

  public class CHM
  {
    /// <summary>
    /// Tells over aOwner that the host's help would open for that window.
    /// </summary>
    public void Show(HelpSettings aHelpSettings, IWin32Window aOwner)
    {
      Control myControl = aOwner as Control;
      string myText = (myControl != null) ? myControl.Text : "";
      MessageBox.Show(aOwner, string.Format("The host program's help would open here for the window \"{0}\".", myText), "Help");
    }
  }
}
