/*
 * Static WinForms helpers: clamping a NumericUpDown, greying the title-bar close button, locating
 * the focused control, pasting tab-separated clipboard text into a DataGridView, and changing
 * window styles through user32. The WMI readers all route through the callback overload of
 * sGetWindowsData, which runs a SELECT on one table and hands each ManagementObject to a delegate.
 * sGetDrives joins several of these readers through association tables to pair drive letters with
 * physical serial numbers, and sGetCommPorts matches serial port names to PnP entities. Three
 * renderer classes and a button column customise tool strips, menu text and grid buttons.
 */
using System.Runtime.InteropServices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Management;
using System.IO.Ports;
using System.Drawing;

namespace Lorletor.Utils
{
	public class Windows
	{
		private const int SC_CLOSE = 0xF060;
		private const int MF_GRAYED = 0x00000001;
		private const int MF_ENABLED = 0x00000000;
		private const int MF_DISABLED = 0x00000002;
		
		[DllImport("user32.dll")]
		private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);
		
		[DllImport("user32.dll")]
		private static extern int EnableMenuItem(IntPtr hMenu, int wIDEnableItem, int wEnable);
		
		[DllImport("user32.dll")]
		public static extern bool LockWindowUpdate(IntPtr hWndLock);
		
		private const int GWL_EXSTYLE = -20;
		private const int WS_EX_DLGMODALFRAME = 0x1;
		private const int SWP_NOSIZE = 0x1;
		private const int SWP_NOMOVE = 0x2;
		private const int SWP_NOZORDER = 0x4;
		private const int SWP_FRAMECHANGED = 0x0020;
		private const uint WM_SETICON = 0x0080;
		
		[DllImport("user32.dll")]
		private static extern int GetWindowLong(IntPtr hwnd, int index);
		
		[DllImport("user32.dll")]
		private static extern int SetWindowLong(IntPtr hwnd, int index, int newStyle);
		
		[DllImport("user32.dll")]
		private static extern bool SetWindowPos(IntPtr hwnd, IntPtr hwndInsertAfter, int x, int y, int width, int height, uint flags);
		
		[DllImport("user32.dll")]
		private static extern IntPtr SendMessage(IntPtr hwnd, uint msg, IntPtr wParam, IntPtr lParam);
		
		/// <summary>
		/// Assigning outside Minimum..Maximum throws, so the catch clamps: with range 0..10, 15
		/// gives 10 and -3 gives 0. Any other failure also falls to Minimum. Returns the value
		/// actually held.
		/// </summary>
		public static decimal SetValue(NumericUpDown ctrl,decimal value)
		{
			try
			{
				ctrl.Value=value;
			}
			catch
			{
				if(value>ctrl.Maximum)
					ctrl.Value=ctrl.Maximum;
				else
					ctrl.Value=ctrl.Minimum;
			}
			return ctrl.Value;
		}
		
		/// <summary>
		/// Greys or re-enables the Close item of the window's system menu, which also governs the
		/// title-bar X. Reading form.Handle creates the window if it does not exist yet.
		/// </summary>
		public static void EnableCross(Form form,bool enable)
		{
			if(enable)
				EnableMenuItem(GetSystemMenu(form.Handle,false),SC_CLOSE,MF_ENABLED);
			else
				EnableMenuItem(GetSystemMenu(form.Handle,false),SC_CLOSE,MF_GRAYED);
		}
		
		public static Control FindFocuedControl(Control control)
		{
			// Walks down through nested containers via ActiveControl. If a container has no active
			// control, control becomes null, the loop ends and null is returned.
			for(ContainerControl container=control as ContainerControl;container!=null;container=control as ContainerControl)
			{
				control=container.ActiveControl;
			}
			return control;
		}
		
		/// <summary>
		/// Method to paste clibboard data to supplied datagridview
		/// </summary>
		/// <param name="dgv">DatagridView to paste to</param>
		public static void PasteClipBoardTo(DataGridView dgv)
		{
			//There is content in clipboard
			//And there is at least 1 selected cell to start pasting to
			if(dgv.SelectedCells.Count>0 && Clipboard.ContainsText())
			{
				// Pasting always anchors at the top-left selected cell, whatever the shape of the
				// selection.
				DataGridViewCell start=GetFirstSelected(dgv);
				List<DataGridViewCell> pastedto=new List<DataGridViewCell>();
				int r,c;
				// Clears the old selection so that only the pasted cells end up selected.
				foreach(DataGridViewCell cell in dgv.SelectedCells)
				{
					cell.Selected=false;
				}
				
				r=0;
				// Rows split on CRLF with blank lines dropped. Fields split on tab with empty
				// fields kept, so an empty field still advances one column. Rows past the grid's
				// end stop the paste.
				foreach(string line in Clipboard.GetText().Split(new string[] {"\r\n"},System.StringSplitOptions.RemoveEmptyEntries))
				{
					if(start.RowIndex+r>=dgv.Rows.Count)
						break;
					c=0;
					foreach(string val in line.Split(new string[] {"\x09"},StringSplitOptions.None))
					{
						//Need to skip invisible cells
						if(start.ColumnIndex+c>=dgv.Columns.Count)
							break;
						DataGridViewCell rip=dgv[start.ColumnIndex+c,start.RowIndex+r];
						// Hidden columns consume no clipboard field. Starting at column 1 with
						// column 2 hidden, the second value lands in column 3.
						while(!rip.Visible)
						{
							c++;
							if(start.ColumnIndex+c>=dgv.Columns.Count)
							{
								rip=null;
								break;
							}
							rip=dgv[start.ColumnIndex+c,start.RowIndex+r];
						}
						if(rip==null)
							break;
						
						// Read-only cells are recorded too, so they are reselected even though
						// their values are not changed.
						pastedto.Add(rip);
						
						//Editable cell
						if(!rip.ReadOnly)
						{
							// Setting CurrentCell first makes BeginEdit act on this cell.
							// Conversion failures, such as "abc" into an int column, are swallowed
							// and the cell keeps its old value.
							try
							{
								dgv.CurrentCell=rip;
								if(dgv.BeginEdit(false))
								{
									//Some sort of cast required for datatype
									rip.Value=Convert.ChangeType(val,rip.ValueType);
									dgv.EndEdit();
								}
							}
							catch{}
						}
						c++;
					}
					r++;
				}
				foreach(DataGridViewCell rip in pastedto)
				{
					rip.Selected=true;
				}
				dgv.Refresh();
			}
		}
			
		/// <summary>
		/// Gets first selected cell, starting at row 0, col 0
		/// </summary>
		/// <param name="dgv"></param>
		/// <returns></returns>
		public static DataGridViewCell GetFirstSelected(DataGridView dgv)
		{
			DataGridViewCell ret=null;
			foreach(DataGridViewCell cell in dgv.SelectedCells)
			{
				// Prefers the lowest row, then the lowest column within it. Returns null when
				// nothing is selected.
				if(ret==null||cell.RowIndex<ret.RowIndex||(cell.RowIndex==ret.RowIndex&&cell.ColumnIndex<ret.ColumnIndex))
					ret=cell;
			}
			return ret;
		}
		
		public static void RemoveIcon(IntPtr hwnd)
		{
			// Adds WS_EX_DLGMODALFRAME to the extended style. SetWindowPos with FRAMECHANGED then
			// makes Windows recompute the frame without moving, resizing or reordering the window.
			int extendedStyle=GetWindowLong(hwnd,GWL_EXSTYLE);
			
			SetWindowLong(hwnd,GWL_EXSTYLE,extendedStyle|WS_EX_DLGMODALFRAME);
			
			SetWindowPos(hwnd,IntPtr.Zero,0,0,0,0,SWP_FRAMECHANGED|SWP_NOMOVE|SWP_NOSIZE|SWP_NOZORDER);
		}
		
		public static string sGetDriveSerialNo(string driveLetter)
		{
			// Escapes backslash and quote for the WQL string literal and appends ':', so "C" is
			// matched against Name 'C:'. Returns null when no disk matches, or "NOCPUID" when the
			// query fails.
			string escaped=driveLetter?.Replace("\\","\\\\").Replace("'","\\'");
			return sGetWindowsData("VolumeSerialNumber","Win32_LogicalDisk","Name","'"+escaped+":'").FirstOrDefault();
		}
		
		public static string sGetDriveSerialNoFull(string driveLetter)
		{
			// Returns "physicalSerial::volumeSerial" when sGetDrives can link the letter, which it
			// holds without the colon. Otherwise it falls back to the volume serial alone.
			if(string.IsNullOrEmpty(driveLetter))
				return string.Empty;
				
			try
			{
				var drive=sGetDrives(true).FirstOrDefault(r=>driveLetter.EqualsI(r.DriveLetter));
				if(drive!=null)
					return drive.SerialNumber+"::"+drive.VolumeSerial;
			}
			catch{}
			return sGetDriveSerialNo(driveLetter);
		}
		
		public static string[] sGetCPUsIDs()
		{
			// Duplicates are removed and the rest sorted. On query failure this yields the single
			// item "NOCPUID".
			return sGetWindowsData("ProcessorId","Win32_Processor",null,null).Distinct().OrderBy(r=>r).ToArray();
		}
		
		
		
		/// <summary>
		/// Like the other typed readers, builds one object per WMI row. When supressErrors is true,
		/// the rows read before a failure are returned instead of the exception.
		/// </summary>
		public static USBDevice[] sGetUSBDevices(bool supressErrors)
		{
			List<USBDevice> rets=new List<USBDevice>();
			try
			{
				sGetWindowsData(null,"Win32_USBHub",null,null,r=>rets.Add(new USBDevice(xsReadString(r,"DeviceID"),xsReadString(r,"PNPDeviceID"),xsReadString(r,"Description"))));
			}
			catch
			{
				if(!supressErrors)
					throw;
			}
			return rets.ToArray();
		}
		
		private static string xsReadString(ManagementObject obj,string propName)
		{
			try
			{
				// Convert.ToString turns a null property value into an empty string. A missing
				// property throws and yields null.
				return Convert.ToString(obj.GetPropertyValue(propName));
			}
			catch
			{
				return null;
			}
		}
		
		public static PNPDeviceEntity[] sGetPNPDeviceEntities(bool supressErrors)
		{
			List<PNPDeviceEntity> rets=new List<PNPDeviceEntity>();
			try
			{
				sGetWindowsData(null,"Win32_PnPEntity",null,null,r=>rets.Add(new PNPDeviceEntity(xsReadString(r,"DeviceID"),xsReadString(r,"PNPDeviceID"),xsReadString(r,"Description"),xsReadString(r,"Name"),xsReadString(r,"PNPClass"))));
			}
			catch(Exception)
			{
				if(!supressErrors)
					throw;
			}
			return rets.ToArray();
		}
		
		public static PNPDiskPartition[] sGetDiskPartitions(bool supressErrors)
		{
			List<PNPDiskPartition> rets=new List<PNPDiskPartition>();
			try
			{
				sGetWindowsData(null,"Win32_DiskPartition",null,null,r=>rets.Add(new PNPDiskPartition(xsReadString(r,"DeviceID"),xsReadString(r,"Name"),xsReadString(r,"PNPDeviceID"))));
			}
			catch(Exception)
			{
				if(!supressErrors)
					throw;
			}
			return rets.ToArray();
		}
		
		public static PNPPhysicalDrive[] sGetPhysicalDrives(bool supressErrors)
		{
			List<PNPPhysicalDrive> rets=new List<PNPPhysicalDrive>();
			try
			{
				sGetWindowsData(null,"Win32_DiskDrive",null,null,r=>rets.Add(new PNPPhysicalDrive(xsReadString(r,"DeviceID"),xsReadString(r,"SerialNumber"),xsReadString(r,"PNPDeviceID"))));
			}
			catch(Exception)
			{
				if(!supressErrors)
					throw;
			}
			return rets.ToArray();
		}
		
		/// <summary>
		/// For each logical disk: find its partition through Win32_LogicalDiskToPartition, confirm
		/// that partition exists, find the physical disk through Win32_DiskDriveToDiskPartition,
		/// then that disk's record. A disk missing any link, such as one with no partition, is left
		/// out, and only the first match of each lookup is used.
		/// </summary>
		public static PNPFullDrive[] sGetDrives(bool supressErrors)
		{
			List<PNPFullDrive> rets=new List<PNPFullDrive>();
			var partitions=sGetDiskPartitions(supressErrors);
			var physicals=sGetPhysicalDrives(supressErrors);
			var logicals=sGetLogicalDrives(supressErrors);
			var phyTopart=sGetPhysicalToPartitionDisks(supressErrors).Select(r=>new {Physical=PNPRelationship.sParse(r.Antecedent),Partition=PNPRelationship.sParse(r.Dependent)}).ToArray();
			var logTopart=sGetLogicalToPartitionDisks(supressErrors).Select(r=>new {Logical=PNPRelationship.sParse(r.Dependent),Partition=PNPRelationship.sParse(r.Antecedent)}).ToArray();
			
			foreach(var logical in logicals)
			{
				string partitionId=logTopart.FirstOrDefault(r=>logical.DeviceID.EqualsI(r.Logical))?.Partition;
				if(partitionId!=null&&partitions.FirstOrDefault(r=>partitionId.EqualsI(r.DeviceID))!=null)
				{
					string physicalId=phyTopart.FirstOrDefault(r=>partitionId.EqualsI(r.Partition))?.Physical;
					if(physicalId!=null)
					{
						var physical=physicals.FirstOrDefault(r=>physicalId.EqualsI(r.DeviceID));
						if(physical!=null)
							rets.Add(new PNPFullDrive(logical.DriveLetter.Replace(":",string.Empty),logical.VolumeSerial,physical.SerialNumber));
					}
				}
			}
			
			return rets.ToArray();
		}
		
		public static PNPLogicalDrive[] sGetLogicalDrives(bool supressErrors)
		{
			List<PNPLogicalDrive> rets=new List<PNPLogicalDrive>();
			try
			{
				sGetWindowsData(null,"Win32_LogicalDisk",null,null,r=>rets.Add(new PNPLogicalDrive(xsReadString(r,"DeviceID"),xsReadString(r,"Name"),xsReadString(r,"VolumeSerialNumber"),xsReadString(r,"PNPDeviceID"))));
			}
			catch(Exception)
			{
				if(!supressErrors)
					throw;
			}
			return rets.ToArray();
		}
		
		public static PNPRelationship[] sGetPhysicalToPartitionDisks(bool supressErrors)
		{
			List<PNPRelationship> rets=new List<PNPRelationship>();
			try
			{
				sGetWindowsData(null,"Win32_DiskDriveToDiskPartition",null,null,r=>rets.Add(new PNPRelationship(xsReadString(r,"Antecedent"),xsReadString(r,"Dependent"))));
			}
			catch(Exception)
			{
				if(!supressErrors)
					throw;
			}
			return rets.ToArray();
		}
		
		public static PNPRelationship[] sGetLogicalToPartitionDisks(bool supressErrors)
		{
			List<PNPRelationship> rets=new List<PNPRelationship>();
			try
			{
				sGetWindowsData(null,"Win32_LogicalDiskToPartition",null,null,r=>rets.Add(new PNPRelationship(xsReadString(r,"Antecedent"),xsReadString(r,"Dependent"))));
			}
			catch(Exception)
			{
				if(!supressErrors)
					throw;
			}
			return rets.ToArray();
		}
		
		/// <summary>
		/// Gets (native) comm ports using device entity data
		/// </summary>
		/// <param name="supressErrors"></param>
		/// <returns></returns>
		public static PNPCommPort[] sGetCommPorts(bool supressErrors)
		{
			List<PNPCommPort> rets=new List<PNPCommPort>();
			var entities=sGetPNPDeviceEntities(supressErrors).ToList();
			foreach(string port in SerialPort.GetPortNames())
			{
				var portEntities=entities.Where(r=>r.Name.ContainsI(port)).ToArray();
				if(portEntities.Length==1)
					rets.Add(new PNPCommPort(port,portEntities[0]));
				else
				{
					bool done=false;
					foreach(string filterName in new string[] {null,"("+port+")"})
					{
						// The "(port)" filter separates COM1 from "USB Serial (COM10)", which also
						// contains "COM1".
						var nportEntities=(filterName==null)?portEntities:portEntities.Where(r=>r.Name.ContainsI(filterName)).ToArray();
						if(nportEntities.Length==1)
						{
							rets.Add(new PNPCommPort(port,nportEntities[0]));
							done=true;
							break;
						}
						foreach(string filterKeyword in new string[] {"ports","port","communication","serial","serial port","communications","communication port","communications port"})
						{
							var finalPortaEntities=nportEntities.Where(r=>filterKeyword.EqualsI(r.Class)||filterKeyword.EqualsI(r.Name)||filterKeyword.EqualsI(r.Description)).ToArray();
							if(finalPortaEntities.Length==1)
							{
								rets.Add(new PNPCommPort(port,finalPortaEntities[0]));
								done=true;
								break;
							}
						}
						if(done)
							break;
					}
					if(!done)
						rets.Add(new PNPCommPort(port,null));
				}
			}
			return rets.ToArray();
		}
		
		public static string[] sGetWindowsData(string field,string table,string key,string keyMatch)
		{
			try
			{
				List<string> rets=new List<string>();
				// Any failure returns the single item "NOCPUID" instead of throwing, whatever
				// field or table was queried.
				sGetWindowsData(field,table,key,keyMatch,r=>rets.Add(Convert.ToString(r[field])));
				return rets.ToArray();
			}
			catch
			{
				return new string[] {"NOCPUID"};
			}
		}
		
		public static void sGetWindowsData(string field,string table,string key,string keyMatch,Action<ManagementObject> procEach)
		{
			// A WHERE clause is added only when both key and keyMatch are given. keyMatch is
			// inserted verbatim, so the caller must quote and escape it as sGetDriveSerialNo does.
			foreach(ManagementObject obj in new ManagementObjectSearcher((key!=null&&keyMatch!=null)?string.Format("SELECT * FROM {0} WHERE {1}={2}",table,key,keyMatch):string.Format("SELECT * FROM {0}",table)).Get().OfType<ManagementObject>().Where(r=>r!=null))
			{
				procEach(obj);
			}
		}
		
		private const int WS_EX_COMPOSITE = 0x02000000;
		public static void sEnableDoubleBuffering(Form form)
		{
			// WS_EX_COMPOSITE makes Windows paint the window and its descendants bottom-to-top
			// with double buffering.
			int extendedStyle=GetWindowLong(form.Handle,GWL_EXSTYLE);
			extendedStyle|=WS_EX_COMPOSITE;
			SetWindowLong(form.Handle,GWL_EXSTYLE,extendedStyle);
		}
		
	}
	
	/// <summary>
	/// Renderer that draws no tool strip border and draws vertical separators as a dark 1px line
	/// with a light line one pixel to the right and lower.
	/// </summary>
	public class BordlessToolStrip:ToolStripSystemRenderer
	{
		public Color SeperatorLight=Color.LightGray;
		public Color SeperatorDark=Color.DimGray;
		
		public BordlessToolStrip()
		{}
		
		public BordlessToolStrip(Color light,Color dark)
		{
			SeperatorDark=dark;
			SeperatorLight=light;
		}
		
		/// <summary>
		/// Left empty so no border is painted.
		/// </summary>
		protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
		{
		}
		
		protected override void OnRenderSeparator(ToolStripSeparatorRenderEventArgs e)
		{
			if(e.Vertical&&e.Item is ToolStripSeparator)
			{
				// Works in item coordinates: 3px is trimmed from the top and bottom, and a further
				// 2px from each end when at least 4px remain. An item 25 high gives Y=3, H=19,
				// then Y=5, H=15; the dark line runs 5..19 and the light one 6..20.
				Rectangle separatorBounds=new Rectangle(Point.Empty,e.Item.Size);

				separatorBounds.Y+=3;
                separatorBounds.Height=Math.Max(0,separatorBounds.Height-6);

                if(separatorBounds.Height>=4)
                    separatorBounds.Inflate(0,-2);

				Pen pen=new Pen(SeperatorDark);
				int x=separatorBounds.Width/2;
				e.Graphics.DrawLine(pen,x,separatorBounds.Top,x,separatorBounds.Bottom-1);
                pen.Dispose();
				pen=new Pen(SeperatorLight);
                e.Graphics.DrawLine(pen,x+1,separatorBounds.Top+1,x+1,separatorBounds.Bottom);
                pen.Dispose();
			}
			else
				base.OnRenderSeparator(e);
		}
	}
	
	/// <summary>
	/// Recolours only items directly in mApplyTo: black while selected or pressed, GhostWhite
	/// otherwise. Other items keep the professional renderer's colours.
	/// </summary>
	public class MenuStrip:ToolStripProfessionalRenderer
	{
		private ToolStripItemCollection mApplyTo;
		
		public MenuStrip(ToolStripItemCollection applyTo):base()
		{
			this.mApplyTo=applyTo;
		}
		
		protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
		{
			if(mApplyTo.Contains(e.Item))
			{
				e.TextColor=(e.Item.Selected||e.Item.Pressed)?Color.Black:Color.GhostWhite;
			}
			base.OnRenderItemText(e);
		}
	}
	
	public class DataGridViewDisableButtonColumn:DataGridViewButtonColumn
	{
	    public DataGridViewDisableButtonColumn():base()
	    {
	    	// New cells in this column are created from this template, so they are
	    	// DataGridViewDisableButtonCell instances.
	    	this.CellTemplate=new DataGridViewDisableButtonCell();
	    }
	}
}
