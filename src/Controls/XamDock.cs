using System.Windows.Automation.Peers;
using System.Windows.Controls;
using Infragistics.AutomationPeers;

namespace Infragistics.Controls
{
    /// <summary>
    /// The dock control; UI Automation sees it through a XamDockAutomationPeer.
    /// </summary>
    public class XamDock : ContentControl
    {
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new XamDockAutomationPeer(this);
        }
    }
}
