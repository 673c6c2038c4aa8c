/*
 * Gives UI Automation clients a peer for the dock control. The peer reports itself as a custom
 * control, takes its class name from the control's runtime type, and uses the control's Name when
 * it is set or the type name otherwise. Pattern requests go straight to the base peer.
 */
using Infragistics.Controls;
using System.Windows;
using System.Windows.Automation.Peers;

namespace Infragistics.AutomationPeers
{
	/// <summary>
	/// Exposes <see cref="XamDock"/> to UI Automation infrastructure.
	/// </summary>
	public class XamDockAutomationPeer : FrameworkElementAutomationPeer
	{
		/// <summary>
		/// Instantiates an instance of <see cref="XamDockAutomationPeer"/>.
		/// </summary>
		/// <param name="dock"><see cref="XamDock"/></param>
		public XamDockAutomationPeer(XamDock dock) : base(dock)
		{
			this.Dock = dock;
		}

		public XamDock Dock { get; set; }
		
		/// <param name="patternInterface">Specifies the pattern interface.</param>
		public override object GetPattern(System.Windows.Automation.Peers.PatternInterface patternInterface)
		{
			return base.GetPattern(patternInterface);
		}

		/// <summary>
		/// Returns the control type.
		/// </summary>
		protected override System.Windows.Automation.Peers.AutomationControlType GetAutomationControlTypeCore()
		{
			return AutomationControlType.Custom;
		}
		
		/// <summary>
		/// Returns the class name.
		/// </summary>
		protected override string GetClassNameCore()
		{
			// Uses the runtime type, so a subclass of the control reports its own class name.
			return this.Dock.GetType().Name;
		}
		
		/// <summary>
		/// Returns the control name.
		/// </summary>
		protected override string GetNameCore()
		{
			// A null or an empty Name both fall back to the type name, so the peer always reports
			// a non-empty name.
			if (string.IsNullOrEmpty(this.Dock.Name))
				return this.Dock.GetType().Name;
			return this.Dock.Name;
		}
	}
}
