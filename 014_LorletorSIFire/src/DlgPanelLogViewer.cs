/*
 * Loads an HTML table report of the unit's event log or device values, either from a file picked
 * by the user or from a download written to disk first, and shows it in a filterable grid.
 * xLoadFile walks the html/head/table/caption/thead/tbody elements with an XPathNavigator, picks a
 * MODE from the header column count, and stores each body row as a list of DataValue in mContents.
 * xRefreshContents then maps each stored row to grid columns through xProcessAVRow or
 * xProcessLogRow, and xAddRow drops rows that fail any enabled filter. Every filter control shares
 * something_Changed, which re-filters from mContents without re-reading the file. The mLoading
 * flag keeps that handler quiet while values are being set programmatically.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Xml.XPath;
using Lorletor.Devices.Common;
using Lorletor.SI.Common;
using Lorletor.Utils;


namespace Lorletor.SI.Fire
{
   public partial class DlgPanelLogViewer : Form
   {
      /// <summary>
      /// One parsed table cell: Text is the cell's text, and Value is its data-int attribute when
      /// that parses as an integer, otherwise null.
      /// </summary>
      private class DataValue
      {
         public int?   Value;
         public string Text;
      }
      /// <summary>
      /// Item for the filter combo boxes and the device type grid cell; ToString returns Text, so
      /// both controls display Text while filtering compares Location.
      /// </summary>
      private class LocationEntry
      {
         public int    Location;
         public string Text;
         public LocationEntry (int location, string text)
         {
            Location = location;
            Text     = text;
         }
         public override string ToString ()
         {
            return Text;
         }
      }
      /// <summary>
      /// None holds before any report is loaded and after xReset; ForAVs and ForLogs are chosen
      /// from the header column count in xLoadFile.
      /// </summary>
      private enum MODE
      {
         None,
         ForAVs,
         ForLogs
      }
      /// <summary>
      /// Location of the leading "any" entry in each filter combo; an entry with this location
      /// disables that part of the filter.
      /// </summary>
      private const int                             ANY = -1;
      /// <summary>
      /// Raw rows from the last loaded report, kept so that filter changes can rebuild the grid
      /// without parsing the file again.
      /// </summary>
      private List<List<DataValue>>                 mContents = new List<List<DataValue>> ();
      private MODE                                  mMode;
      /// <summary>
      /// Set when loading: for value reports when the caption contains "ring", for logs when the
      /// header has exactly 9 columns; it selects the zone-address labels and hides the loop column
      /// for logs.
      /// </summary>
      private bool                                  mGermanMode;
      /// <summary>
      /// While true, something_Changed returns at once, so programmatic changes to controls do not
      /// rebuild the grid.
      /// </summary>
      private bool                                  mLoading;
      private readonly Unit                         mUnit;
      /// <summary>
      /// Device objects by type id, filled on demand by xGetDevice and used only for their type
      /// names.
      /// </summary>
      private Dictionary<int, Devices.Common.Device> mDeviceCache = new Dictionary<int, Devices.Common.Device> ();

      public DlgPanelLogViewer (Lorletor.SI.Common.Unit unit)
      {
         mUnit = unit;
         InitializeComponent ();
         // The picker ValueChanged events are wired to something_Changed; the flag stops them from
         // refreshing during setup.
         mLoading = true;
         try
         {
            numAVLow.Value  = 0;
            numAVHigh.Value = 255;
            // End is midnight at the start of tomorrow and start is seven days before it, so a run
            // at 10:00 on day D covers day D-6 00:00 to day D+1 00:00.
            dtpEnd.Value    = DateTime.Now.AddDays (1).Date;
            dtpStart.Value  = dtpEnd.Value.AddDays (-7);
         }
         finally
         {
            mLoading = false;
         }
         // With mMode still None this disables every filter and hides all columns until a report
         // is loaded.
         xDoDisables ();
         colPanel.HeaderText = Lorletor.Utils.Translations.Format (colPanel.HeaderText);
      }
      /// <summary>
      /// Derives every Enabled and Visible state from mMode, mGermanMode and the check boxes; call
      /// it after any of them change.
      /// </summary>
      private void xDoDisables ()
      {
         chkDeviceType.Enabled               = mMode != MODE .None;
         cboDeviceType.Enabled               = chkDeviceType .Enabled && chkDeviceType  .Checked;

         chkDeviceState.Enabled              = mMode != MODE .None;
         // Chained assignment: both radio buttons get the same state, on only when the device
         // state filter is enabled and checked.
         radAVByVals   .Enabled              = radAVByState  .Enabled = chkDeviceState.Enabled  && chkDeviceState.Checked;
         // The value range controls and their label are active only while the by-values radio
         // button is itself enabled and checked.
         numAVLow      .Enabled              = lblAndDeviceState.Enabled              = 
         numAVHigh     .Enabled              = radAVByVals   .Enabled && radAVByVals   .Checked;
         txtAVState    .Enabled              = radAVByState  .Enabled && radAVByState  .Checked;

         // Time and event type filters apply only to logs, because value rows are added with a
         // null time and a null event type.
         chkTimes      .Enabled              = mMode == MODE .ForLogs;
         pnlTimes      .Enabled              = chkTimes      .Enabled && chkTimes      .Checked;

         chkEventType  .Enabled              = mMode == MODE .ForLogs;
         txtEventType  .Enabled              = chkEventType  .Enabled && chkEventType  .Checked;

         chkDeviceLocation.Enabled           = mMode != MODE .None;
         pnlDeviceLocation.Enabled           = chkDeviceLocation .Enabled && chkDeviceLocation.Checked;

         dgvEntries    .Enabled              = dgvEntries    .Rows.Count   > 0;

         colTime       .Visible              = mMode == MODE .ForLogs;
         colEventType  .Visible              = mMode == MODE .ForLogs;
         colPanel      .Visible              = mMode != MODE .None;
         // Log rows in the 9 or 11 value layout carry no loop number, so the loop column is hidden
         // for logs in German mode.
         colLoop       .Visible              = mMode == MODE .ForAVs || (!mGermanMode && mMode == MODE .ForLogs);
         colZone       .Visible              = mMode != MODE .None;
         colAddress    .Visible              = mMode != MODE .None;
         colType       .Visible              = mMode != MODE .None;
         colAV         .Visible              = mMode != MODE .None;
         colDeviceState.Visible              = mMode == MODE .ForAVs;
         colText       .Visible              = mMode == MODE .ForLogs;
      }
      /// <summary>
      /// Clears parsed data, the grid and the sort glyph, sets the mode back to None and unchecks
      /// every filter before a new load.
      /// </summary>
      private void xReset ()
      {
         mContents.Clear ();
         mGermanMode                         = false;
         dgvEntries.Rows.Clear ();
         if (dgvEntries.SortedColumn != null)
         {
            dgvEntries.SortedColumn.HeaderCell.SortGlyphDirection = SortOrder.None;
         }
         mMode                               = MODE.None;

         chkDeviceType  .Checked             = false;
         chkDeviceState .Checked             = false;
         chkTimes       .Checked             = false;
         chkEventType   .Checked             = false;
         chkDeviceLocation.Checked           = false;
      }
      /// <summary>
      /// Starts with code page 1252 and lets the file's meta charset switch the encoding.
      /// </summary>
      public   void   xLoadFile (string path)
      {
         xLoadFile (path, Encoding .GetEncoding (1252), true);
      }
      /// <summary>
      /// When checkEncoding is true and the first meta element under head names another charset,
      /// the file is loaded again with that encoding and checkEncoding false, so that reload
      /// happens only once. Any missing expected element returns early, leaving the grid empty and
      /// the mode None or as far as it was set.
      /// </summary>
      public void xLoadFile (string path, Encoding encoding, bool checkEncoding)
      {
         xReset ();
         mLoading = true;
         try
         {
            HtmlAgilityPack.HtmlDocument doc = new HtmlAgilityPack.HtmlDocument ();
            doc.Load (path, encoding);
            XPathNavigator xp = doc.CreateNavigator ();
            int numCols = 0;
            int? val0 = null;
            int? val1 = null;
            xp.MoveToChild (XPathNodeType.Element);
            // xProgressToSibling tests the current node first and then its following siblings, so
            // leading nodes before html are skipped.
            if (!xProgressToSibling (xp, "html"))
            {
               return;
            }
            xp.MoveToChild (XPathNodeType.Element);

            if (checkEncoding)
            {
               if (xProgressToSibling (xp, "head"))
               {
                  xp.MoveToChild (XPathNodeType.Element);
                  if (xProgressToSibling (xp, "meta"))
                  {
                     Encoding e = xReadEncoding (xp);
                     if (e != null && !e.WebName.Equals (encoding.WebName, StringComparison .InvariantCultureIgnoreCase))
                     {
                        xLoadFile (path, e, false);
                        return;
                     }
                  }
                  // Back on the head element, so the search for table continues over the siblings
                  // after head.
                  xp.MoveToParent ();
               }
               else
               {
                  // No head was found and the navigator sits on the last sibling; going up and
                  // down again restarts the table search at html's first child.
                  xp.MoveToParent ();
                  xp.MoveToChild (XPathNodeType.Element);
               }
            }
            if (!xProgressToSibling (xp, "table"))
            {
               return;
            }
            xp.MoveToChild (XPathNodeType.Element);
            if (!xProgressToSibling (xp, "caption"))
            {
               return;
            }
            // The caption's data-int0 and data-int1 attributes are read before its text; both are
            // used only by value reports.
            xReadData (xp, ref val0, ref val1);
            string title = xp.Value;
            if (!xProgressToSibling (xp, "thead"))
            {
               return;
            }
            xp.MoveToChild (XPathNodeType.Element);
            if (!xProgressToSibling (xp, "tr"))
            {
               return;
            }
            // The header cell count decides the layout: fewer than 9 means a value report and 9 or
            // more means a log, with exactly 9 marking German mode.
            numCols = xp.SelectChildren (XPathNodeType.Element).Count;
            if (numCols == 0)
            {
               return;
            }
            if (numCols < 9)
            {
               mMode        = MODE.ForAVs;
               mGermanMode  = title != null && title .IndexOf ("ring", StringComparison.InvariantCultureIgnoreCase) >= 0;
            }
            else
            {
               mMode        = MODE.ForLogs;
               mGermanMode  = numCols == 9;
            }
            xp.MoveToParent ();

            if (!xProgressToSibling (xp, "tbody"))
            {
               return;
            }
            // Each element under tbody is a row and each element child of a row is a cell; rows
            // with no element children are skipped.
            xp.MoveToChild (XPathNodeType.Element);
            do
            {
               if (xp.MoveToChild (XPathNodeType.Element))
               {
                  List<DataValue> l = new List<DataValue> ();
                  // For value reports with both caption numbers present, they are put in front of
                  // the row's cells, so a four-cell row becomes the six-value layout that
                  // xProcessAVRow reads.
                  if (mMode == MODE.ForAVs && val0 != null && val1 != null)
                  {
                     l.Add (new DataValue () { Text = null, Value = new int? (val0.Value) });
                     l.Add (new DataValue () { Text = null, Value = new int? (val1.Value) });
                  }
                  do
                  {
                     DataValue dv = xReadData (xp);
                     if (dv != null)
                     {
                        l.Add (dv);
                     }
                  }
                  while (xp.MoveToNext (XPathNodeType.Element));
                  mContents.Add (l);
                  xp.MoveToParent ();
               }
            }
            while (xp.MoveToNext (XPathNodeType.Element));
            // The filters were unchecked by xReset, so the grid gets every row that maps, and
            // xRefreshFilters fills the combo lists from those rows.
            xRefreshContents ();
            xRefreshFilters ();
         }
         finally
         {
            mLoading = false;
         }
      }
      /// <summary>
      /// Compares names without regard to case and steps with MoveToNext over siblings of any node
      /// type; on false the navigator is left on the last sibling.
      /// </summary>
      private bool xProgressToSibling (XPathNavigator xp, string sibling)
      {
         while (!xp.Name.Equals (sibling, StringComparison.InvariantCultureIgnoreCase))
         {
            if (!xp.MoveToNext ())
            {
               return false;
            }
         }
         return true;
      }
      /// <summary>
      /// Rebuilds each location combo with the "any" entry at index 0 and then one entry per
      /// distinct value found in the grid rows. It is called only at the end of a load, so later
      /// filtering does not shrink the lists.
      /// </summary>
      private void xRefreshFilters ()
      {
         cboDeviceType.Items.Clear ();
         cboPanel     .Items.Clear ();
         cboLoop      .Items.Clear ();
         cboZone      .Items.Clear ();
         cboAddress   .Items.Clear ();

         cboDeviceType.Items.Add (new LocationEntry (ANY, Properties.Resources.AnyDevice));
         cboDeviceType.SelectedIndex = 0;

         cboPanel.Items.Add (new LocationEntry (ANY, Lorletor.Utils.Translations.Format (Properties.Resources.AnyPanel)));
         cboPanel.SelectedIndex = 0;

         cboLoop.Items.Add (new LocationEntry (ANY, Properties.Resources.AnyLoop));
         cboLoop.SelectedIndex = 0;

         cboZone.Items.Add (new LocationEntry (ANY, Properties.Resources.AnyZone));
         cboZone.SelectedIndex = 0;

         if (mGermanMode)
         {
            cboAddress.Items.Add (new LocationEntry (ANY, Properties.Resources.AnyZoneAddress));
            cboAddress.SelectedIndex = 0;
         }
         else
         {
            cboAddress.Items.Add (new LocationEntry (ANY, Properties.Resources.AnyAddress));
            cboAddress.SelectedIndex = 0;
         }

         // SortedList keys remove duplicates and keep the numbers in ascending order; the stored
         // values are unused.
         SortedList<int, object> devices = new SortedList<int, object> ();
         SortedList<int, object> panels  = new SortedList<int, object> ();
         SortedList<int, object> loops   = new SortedList<int, object> ();
         SortedList<int, object> zones   = new SortedList<int, object> ();
         SortedList<int, object> addr    = new SortedList<int, object> ();
         foreach (DataGridViewRow row in dgvEntries.Rows)
         {
            // The type cell holds a LocationEntry, while the other location cells hold boxed
            // numbers converted below.
            LocationEntry e = row.Cells [colType    .Index].Value as LocationEntry;
            if (e != null)
            {
               devices [e.Location]    = null;
            }
            object o;
            o = row.Cells [colPanel   .Index]   .Value;
            if (o != null)
            {
               panels  [Convert.ToInt32 (o)]    = null;
            }
            o = row.Cells [colLoop    .Index]   .Value;
            if (o != null)
            {
               loops   [Convert.ToInt32 (o)]    = null;
            }
            o = row.Cells [colZone    .Index]   .Value;
            if (o != null)
            {
               zones   [Convert.ToInt32 (o)]    = null;
            }
            o = row.Cells [colAddress .Index]   .Value;
            if (o != null)
            {
               addr    [Convert.ToInt32 (o)]    = null;
            }
         }
         foreach (int location in devices.Keys)
         {
            cboDeviceType .Items.Add (new LocationEntry (location, xGetDevice (location).DeviceTypeName));
         }
         foreach (int location in panels .Keys)
         {
            cboPanel      .Items.Add (new LocationEntry (location, string.Format (Lorletor.Utils.Translations.Format (Properties.Resources .PanelNumber), location)));
         }
         foreach (int location in loops  .Keys)
         {
            cboLoop       .Items.Add (new LocationEntry (location, string.Format (Properties.Resources .LoopNumber,  location)));
         }
         foreach (int location in zones  .Keys)
         {
            cboZone       .Items.Add (new LocationEntry (location, string.Format (Properties.Resources .ZoneNumber,   location)));
         }
         string format;
         if (mGermanMode)
         {
            format = Properties.Resources .ZoneAddressNumber;
         }
         else
         {
            format = Properties.Resources .AddressNumber;
         }
         foreach (int location in addr   .Keys)
         {
            cboAddress    .Items.Add (new LocationEntry (location, string.Format (format,   location)));
         }
      }
      /// <summary>
      /// Creates one device per type id through Device.sCreate and returns the same object on later
      /// calls.
      /// </summary>
      private Lorletor.Devices.Common.Device xGetDevice (int id)
      {
         if (!mDeviceCache.ContainsKey (id))
         {
            mDeviceCache [id] = Devices.Common.Device.sCreate (typeof (Devices.Fire.FireDevice), id, Device.FAILACTION.UNKNOWN);
         }
         return mDeviceCache [id];
      }
      /// <summary>
      /// Clears the grid and adds back every stored row that passes the current filters. Adding
      /// rows does not re-sort an unbound grid, so the column and direction of the last sort are
      /// applied again.
      /// </summary>
      private void xRefreshContents ()
      {
         dgvEntries.Rows.Clear ();
         if (mMode == MODE.ForAVs)
         {
            foreach (List<DataValue> l in mContents)
            {
               xProcessAVRow  (l);
            }
         }
         else
         {
            foreach (List<DataValue> l in mContents)
            {
               xProcessLogRow (l);
            }
         }
         // In German mode the address column holds a zone address instead of a device address.
         colAddress .HeaderText = 
            mGermanMode 
         ? Properties.Resources.ZoneAddress 
         : Properties.Resources.Address;
         if (dgvEntries .SortedColumn != null)
         {
            if (dgvEntries .SortOrder == SortOrder .Ascending)
            {
               dgvEntries.Sort (dgvEntries .SortedColumn, ListSortDirection.Ascending);
            }
            else
            if (dgvEntries .SortOrder == SortOrder .Descending)
            {
               dgvEntries.Sort (dgvEntries .SortedColumn, ListSortDirection.Descending);
            }
         }
         dgvEntries.ClearSelection ();
      }
      /// <summary>
      /// Text is the concatenated text of the cell; a missing data-int attribute comes back as an
      /// empty string, which does not parse, so Value stays null.
      /// </summary>
      private DataValue xReadData (XPathNavigator xp)
      {
         DataValue dv = new DataValue () { Text = xp.Value };
         string data = xp .GetAttribute ("data-int", "");
         int iData;
         if (   data != null 
             && int .TryParse (data, out iData)
            )
         {
            dv.Value = new int? (iData);
         }
         return dv;
      }
      /// <summary>
      /// Reads the charset from the meta element's CONTENT attribute, so "text/html; charset=utf-8"
      /// gives the encoding named "utf-8". It returns null when there is no charset or nothing
      /// follows it, which keeps the current encoding, and UTF8 when the name is unknown.
      /// </summary>
      private Encoding xReadEncoding (XPathNavigator xp)
      {
         string content = xp .GetAttribute ("CONTENT", "");
         if (content == null)
         {
            return null;
         }
         int iCharSet = content .IndexOf ("charset=", StringComparison.InvariantCultureIgnoreCase);
         // The 8 is the length of "charset="; when the text ends right after it, no name is left
         // to read.
         if (iCharSet < 0 || iCharSet + 8 >= content.Length)
         {
            return null;
         }
         try
         {
            return Encoding .GetEncoding (content .Substring (iCharSet + 8));
         }
         catch
         {
            return Encoding .UTF8;
         }
      }
      /// <summary>
      /// Both outputs are reset first, so a caption without a parsable attribute leaves that value
      /// null.
      /// </summary>
      private void xReadData (XPathNavigator xp, ref int? val0, ref int? val1)
      {
         val0 = null;
         val1 = null;
         string data = xp .GetAttribute ("data-int0", "");
         int iData;
         if (   data != null 
             && int .TryParse (data, out iData)
            )
         {
            val0 = new int? (iData);
         }
         data = xp .GetAttribute ("data-int1", "");
         if (   data != null 
             && int .TryParse (data, out iData)
            )
         {
            val1 = new int? (iData);
         }
      }
      /// <summary>
      /// Only rows with exactly 3 or 6 values map; any other count, or a device address that
      /// neither the data-int attribute nor the text gives as a number, drops the row.
      /// </summary>
      private void xProcessAVRow (List<DataValue> values)
      {
         if (values.Count != 3 && values.Count != 6)
         {
            return;
         }
         int? val = null;
         if (values.Count == 3)            // no device id
         {
            val      = xGetValue (values [0]);
         }
         else // (values.Count == 6)
         {
            val      = xGetValue (values [2]);
         }
         if (val == null)
         {
            return;
         }
         if (values.Count == 3)            // no device id
         {
            // Three-value layout: address, device type, analogue value; the third cell's number is
            // the value and its text is the device state.
            xAddRow (null, null, null, null, null,                         val, values [1] .Value, values [2] .Value, values [2] .Text, null);
         }
         else // (values.Count == 6)
         {
            // Six-value layout: panel, loop, address, zone, device type, analogue value. The type
            // and the value are taken from data-int only, with no text fallback.
            xAddRow (null, null, xGetValue (values [0]), xGetValue (values [1]), xGetValue (values [3]), val, values [4] .Value, values [5] .Value, values [5] .Text, null);
         }
      }
      /// <summary>
      /// Rows with 9 to 11 values map. 10 values carry a loop number; 9 and 11 share the layout
      /// without loop, where anything after the ninth value is ignored.
      /// </summary>
      private void xProcessLogRow (List<DataValue> values)
      {
         if (values.Count < 9 || values.Count > 11)
         {
            return;
         }
         DateTime? time = null;
         DateTime  dt;
         // Date and time come from the first two cells joined by a space and parsed with the
         // current culture; if that fails, time stays null and the row never passes an active time
         // filter.
         if (values [0].Text != null 
             && values [1].Text != null
             && DateTime .TryParse (values [0].Text + " " + values [1].Text, out dt)
            )
         {
            time = dt;
         }

         if (values.Count == 10)
         {
            // Ten-value layout: date, time, event, panel, loop, address, zone, type, value, text;
            // address and zone are read in swapped positions to match xAddRow's parameters.
            xAddRow (time, values [2].Text, xGetValue (values [3]), xGetValue (values [4]), xGetValue (values [6]), xGetValue (values [5]), values [7].Value,               xGetValue (values [8]), null,                values [9].Text);
         }
         else
         {
            xAddRow (time, values [2].Text, xGetValue (values [3]), null,                   xGetValue (values [5]), xGetValue (values [4]), values [6].Value,               xGetValue (values [7]), null,                values [8].Text);
         }
      }
      /// <summary>
      /// Applies each enabled filter in turn and returns at the first one that fails, so a row is
      /// added only when all pass. A null field fails any filter that is active and not set to
      /// "any".
      /// </summary>
      private void xAddRow (DateTime? time, string eventType, int? panelNo, int? loopNo, int? zoneNo, int? deviceAddress, int? deviceType, int? av, string deviceState, string text)
      {
         if (chkDeviceType.Enabled && chkDeviceType.Checked)
         {
            LocationEntry le = cboDeviceType .SelectedItem as LocationEntry;
            if (le != null && le.Location != ANY)
            {
               if (deviceType == null || deviceType .Value != le.Location)
               {
                  return;
               }
            }
         }
         if (chkDeviceState.Enabled && chkDeviceState.Checked)
         {
            if (radAVByVals.Checked)
            {
               // Low and high are ordered here, so low 200 and high 50 still match values from 50
               // to 200 inclusive.
               decimal avL = Math.Min (numAVLow.Value, numAVHigh.Value);
               decimal avH = Math.Max (numAVLow.Value, numAVHigh.Value);
               if (av == null || av.Value < avL || av.Value > avH)
               {
                  return;
               }
            }
            else
            {
               // An empty state text lets every row through; otherwise the device state must
               // contain the text, without regard to case.
               if (txtAVState.Text .Length > 0)
               {
                  if (   deviceState == null
                      || deviceState .IndexOf (txtAVState.Text, StringComparison .InvariantCultureIgnoreCase) < 0
                     )
                  {
                     return;
                  }
               }
            }
         }
         if (chkDeviceLocation.Enabled && chkDeviceLocation.Checked)
         {
            
            LocationEntry lePanel = cboPanel .SelectedItem as LocationEntry;
            if (lePanel != null && lePanel.Location != ANY)
            {
               if (panelNo == null || lePanel.Location != panelNo.Value)
               {
                  return;
               }
            }
            LocationEntry leLoop = cboLoop .SelectedItem as LocationEntry;
            if (leLoop != null && leLoop.Location != ANY)
            {
               if (loopNo == null || leLoop.Location != loopNo.Value)
               {
                  return;
               }
            }
            LocationEntry leZone = cboZone .SelectedItem as LocationEntry;
            if (leZone != null && leZone.Location != ANY)
            {
               if (zoneNo == null || leZone.Location != zoneNo.Value)
               {
                  return;
               }
            }
            LocationEntry leAddr = cboAddress .SelectedItem as LocationEntry;
            if (leAddr != null && leAddr.Location != ANY)
            {
               if (deviceAddress == null || leAddr.Location != deviceAddress.Value)
               {
                  return;
               }
            }
         }
         if (chkTimes.Enabled && chkTimes.Checked)
         {
            DateTime startTime = dtpStart.Value;
            DateTime endTime   = dtpEnd  .Value;
            // As with the value range, a reversed start and end are swapped so the range still
            // works; both ends are inclusive.
            if (startTime > endTime)
            {
               startTime = dtpEnd  .Value;
               endTime   = dtpStart.Value;
            }
            if (time == null || time.Value < startTime || time.Value > endTime)
            {
               return;
            }
         }
         if (chkEventType.Enabled && chkEventType.Checked)
         {
            if (txtEventType.Text.Length > 0)
            {
               if (eventType == null || eventType .IndexOf (txtEventType.Text, StringComparison .InvariantCultureIgnoreCase) < 0)
               {
                  return;
               }
            }
         }
         DataGridViewRow row = dgvEntries .Rows [dgvEntries.Rows.Add (1)];
         row.Cells [colTime       .Index].Value = time;
         row.Cells [colEventType  .Index].Value = eventType;
         row.Cells [colPanel      .Index].Value = panelNo;
         row.Cells [colLoop       .Index].Value = loopNo;
         row.Cells [colZone       .Index].Value = zoneNo;
         row.Cells [colAddress    .Index].Value = deviceAddress;
         // The type goes in as a LocationEntry, so the cell shows the type name while
         // xRefreshFilters can read the type id.
         row.Cells [colType       .Index].Value = deviceType == null ? null : new LocationEntry (deviceType .Value, xGetDevice (deviceType.Value).DeviceTypeName);
         row.Cells [colAV         .Index].Value = av;
         row.Cells [colDeviceState.Index].Value = deviceState;
         row.Cells [colText       .Index].Value = text;
      }
      /// <summary>
      /// Prefers the data-int value and falls back to parsing the cell text, so Text "12" gives 12
      /// and Text "Z3" gives null.
      /// </summary>
      private int? xGetValue (DataValue dv)
      {
         int? val = dv.Value;
         if (val == null)
         {
            int valX;
            if (int .TryParse (dv.Text, out valX))
            {
               val = valX;
            }
         }
         return val;
      }
      /// <summary>
      /// Asks for the target file first and only then requests the log transfer from the unit.
      /// Bytes are written to disk only when the transfer call returns true and its success result
      /// is a received file; then that file is loaded like an opened one.
      /// </summary>
      private void btDownload_Click (object sender, EventArgs e)
      {
         try
         {
            using (SaveFileDialog dialog = new SaveFileDialog ())
            {
               dialog.Filter        = Properties.Resources.HtmlReportFilter;
               dialog.Title         = Properties.Resources.SaveLogAs;
               if (dialog .ShowDialog (this) == DialogResult.OK)
               {
                  using (Lorletor.Utils.XModem xmt = new Lorletor.Utils.XModem (Properties.Resources.RetrieveEventLog))
                  {
                     if (mUnit.TransferSendRequired (xmt))
                     {
                        XModem.RecvFile file = xmt .Result .SuccessResult as XModem .RecvFile;
                        if (file != null)
                        {
                           using (FileStream fs = new FileStream(dialog .FileName, FileMode.Create))
                           {
                              fs.Write (file .Data .ToArray (), 0, file .Data .Count);
                              fs.Flush ();
                              fs.Close ();
                           }
                           xLoadFile (dialog .FileName);
                        }
                     }
                  }
               }
            }
         }
         catch (Exception ex)
         {
            // Errors from the dialog, the transfer, the write or the load are all shown here
            // instead of reaching the caller.
            MessageBox .Show (ex .Message, Properties.Resources.LogDownload, MessageBoxButtons.OK, MessageBoxIcon.Error);
         }
         finally
         {
            // Runs on success and on failure, so the enabled states and column visibility match
            // whatever mode the load reached.
            xDoDisables ();
         }
      }
      private void btOpen_Click (object sender, EventArgs e)
      {
         try
         {
            using (OpenFileDialog dialog = new OpenFileDialog ())
            {
               dialog.Filter        = Properties.Resources.HtmlReportFilter;
               dialog.Title         = Properties.Resources.OpenLog;
               dialog.Multiselect   = false;
               if (dialog .ShowDialog (this) == DialogResult.OK)
               {
                  xLoadFile (dialog .FileName);
               }
            }
         }
         catch (Exception ex)
         {
            MessageBox .Show (ex .Message, Properties.Resources.OpenLog, MessageBoxButtons.OK, MessageBoxIcon.Error);
         }
         finally
         {
            xDoDisables ();
         }
      }
      /// <summary>
      /// Shared handler for every filter control; it re-filters from mContents and then updates
      /// enabled states for the new check box values.
      /// </summary>
      private void something_Changed (object sender, EventArgs e)
      {
         if (mLoading)
         {
            return;
         }
         xRefreshContents ();
         xDoDisables ();
      }
   }
}
