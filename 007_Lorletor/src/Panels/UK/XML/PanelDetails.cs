/*
 * Adds one element per PanelBase implementor under the given node, each named by the name
 * argument. Each element holds that model's type ID, class name, limits and capability flags as
 * child elements, and each child's text is the value's ToString, so booleans appear as True or
 * False.
 */
using System;
using System.Xml;
using System.Windows.Forms;

using Lorletor.Utils;
using Lorletor.Reports.XML;

namespace Lorletor.Panels.UK.XML
{
	public class PanelDetails : XmlReportSource
	{
		public void AddData(XmlNode node, string name, Object dataSource)
		{

            foreach (Type panel in Reflection.ImplementorsOf(new Type[] { typeof(PanelBase) }))
            {

				XmlNode panelnode = node.AppendChild(node.OwnerDocument.CreateElement(name));
			    // Every implementor must declare a byte constant named typeID: without it,
			    // GetField returns null, and a constant of another type fails the unboxing cast to
			    // byte.
			    byte pnlType = (byte) panel.GetField("typeID").GetRawConstantValue();

				PanelBase p = Reflection.CreateObjectFor<PanelBase, byte>("typeID", pnlType, null);
				addVal(panelnode, "PanelTypeID", p.TypeID);
				addVal(panelnode, "Name", p.TypeName);
				addVal(panelnode, "MaxLoops", p.MaxLoops);
				addVal(panelnode, "MaxZones", p.MaxZones);
                addVal(panelnode, "MaxDevices", p.MaxLoopDevices);
                addVal(panelnode, "MaxPanels", p.MaxNetworkSize);
				addVal(panelnode, "LightingPanel", (p is LightingPanel));
				addVal(panelnode, "RFPanel", p.IsRF);
				addVal(panelnode, "SupportsIFC", p.SupportIFC);
                addVal(panelnode, "Relays", 0);
                addVal(panelnode, "NACs", 0);
				addVal(panelnode, "PanelInputs", p.Inputs);

				// if it has a supported device, get the name ...
                if (p.SupportedDevices.Length > 0)
                    addVal(panelnode, "DeviceType", p.DeviceType.Name);

			}
		}

		private static void addVal(XmlNode nod, String fieldName, object val)
		{
			XmlNode n = nod.AppendChild(nod.OwnerDocument.CreateElement(fieldName));
			n.AppendChild(nod.OwnerDocument.CreateTextNode(val.ToString()));	
		}
	} 
}
