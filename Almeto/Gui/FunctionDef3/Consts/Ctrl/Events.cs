/*
 * Declares event-name strings, each equal to its member's name. They hide the same-named members
 * of the base Events class, so code that reads them through this class gets these values.
 */
namespace Almeto.Gui.FunctionDef3.Consts.Ctrl 
{
	/// <summary>
	/// This class holds the consts for the control events.
	/// </summary>
	public class Events : Almeto.Gui.FunctionDefBase.Consts.Ctrl.Events 
	{
        public new const string ItemDropped             = "ItemDropped";
        public new const string ItemSelectionChanged    = "ItemSelectionChanged";
        public new const string LayoutCreated           = "LayoutCreated";
        public new const string LayoutResized           = "LayoutResized";
        public new const string Pinpoint                = "Pinpoint";
        public new const string MouseHover              = "MouseHover";
        public new const string MouseLeave              = "MouseLeave";
	}
}
