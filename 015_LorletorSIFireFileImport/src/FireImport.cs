/*
 * Imports a fire-system configuration database file into a new SISettings.FireSite. Import copies
 * the chosen file to a temporary path, opens that copy into mDB and fills mSite: first the site
 * details, then each panel row, and for each panel the tables keyed by its PanelID. Loops lead to
 * zones, zones to devices, and devices to their inputs, output stages, fan-controller, repeater
 * and hybrid data. Every reader method uses the mDB connection opened by xOpenDB, so xOpenDB must
 * run before any of them. The connection is closed and the temporary copy deleted in a finally
 * block, even when a read throws.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using Lorletor.Devices.Common;
using Lorletor.Devices.Fire;
using Lorletor.SI.Config;
using Lorletor.SI.FireFileImport.Properties;
using Lorletor.Utils;
using Lorletor.Utils.XML;
using SISettings = Lorletor.SI.Config.SISettings;

namespace Lorletor.SI.FireFileImport
{
	// The older device classes Lorletor.Device/Lorletor.FireDevice (005/006, through 007) would
	// otherwise be found first from inside namespace Lorletor.
	using Device = Lorletor.Devices.Common.Device;
	using FireDevice = Lorletor.Devices.Fire.FireDevice;

	/// <summary>
	/// One importer instance is built for a given company and product; Import can be called on it
	/// once per file, and each call replaces mSite with a new site.
	/// </summary>
	public class FireImport : FileImport
	{
		/// <summary>
		/// Connection to the temporary copy of the imported file; it is set by xOpenDB and shared
		/// by every reader method until Import closes it and sets it back to null.
		/// </summary>
		IDbConnection mDB;
		/// <summary>
		/// Site under construction; xReadSiteDetails and xReadPanels write into it, and Import
		/// returns it.
		/// </summary>
		SISettings.FireSite mSite;

		/// <summary>
		/// Display name built from the resource format string and the company and product passed to
		/// the constructor.
		/// </summary>
		public override string Name
		{
			get
			{
				return string.Format( Resources.ImportNameCompanyProduct, mCompany, mProduct );
			}
		}

		/// <summary>
		/// Open-file dialog filter built the same way from the company and product passed to the
		/// constructor.
		/// </summary>
		public override string FileFilter
		{
			get
			{
				return string.Format( Resources.ImportFileFilterCompanyProduct, mCompany, mProduct );
			}
		}

		/// <summary>
		/// The company and product are handed straight to the base class, which supplies the
		/// mCompany and mProduct values used by Name and FileFilter.
		/// </summary>
		public FireImport( string company, string product ) : base( company, product )
		{
		}

		/// <summary>
		/// Reads the file at path and returns the populated FireSite; exceptions from copying,
		/// opening or reading propagate to the caller after cleanup.
		/// </summary>
		public override SISettings.Site Import( string path )
		{
			FileInfo fi = new FileInfo( path );

			// The database is opened from a temporary copy rather than from path, so the user's
			// file is not held open by the connection; the copy keeps the source's extension,
			// since ChangeExtension swaps in fi.Extension.
			string tempPath = Path.Combine( Path.GetTempPath(), Path.GetTempFileName() );
			tempPath = Path.ChangeExtension( tempPath, fi.Extension );
			// File.Copy without overwrite throws if tempPath already exists.
			File.Copy( path, tempPath );

			try
			{
				// The connection must be open before any reader runs, because every query below
				// uses mDB.
				xOpenDB( tempPath );
				// A fresh site is created on each call, so panels from a previous Import are not
				// carried over.
				mSite = new Lorletor.SI.Config.SISettings.FireSite();
				xReadSiteDetails();
				// Panels are read after the site details; each panel row pulls in its whole
				// subtree before the next panel row is read.
				xReadPanels();
			}
			finally
			{
				// The connection is closed only if it was opened and is not already closed; after
				// this mDB is null, ready for another Import call.
				if ( mDB != null && mDB.State != ConnectionState.Closed )
				{
					mDB.Close();
					mDB.Dispose();
					mDB = null;
				}

				if ( tempPath != null )
				{
					// The temporary copy is deleted whether the import succeeded or threw.
					File.Delete( tempPath );
				}
			}

			// On success this is the fully populated site; an exception skips this return.
			return mSite;
		}

		#region Private

		void xOpenDB( string path )
		{
			// Opens the existing database at path through the config-transfer Database helper and
			// keeps the resulting connection in mDB for every later query.
			mDB = Lorletor.Panel.ConfigTransfer.UK.Database.OpenExisting( path, true, true );
		}

		/// <summary>
		/// Copies the address and contact columns of tblSite into mSite.
		/// </summary>
		void xReadSiteDetails()
		{
			using ( IDbCommand cmd = Utils.Database.CreateCommand( "SELECT * FROM tblSite", mDB ) )
			{
				using ( IDataReader r = cmd.ExecuteReader() )
				{
					// Each row overwrites the same fields, so with several rows the last one wins,
					// and with no rows the site keeps its constructor defaults.
					while ( r.Read() )
					{
						mSite.Address1 = xReadString( r, "Address1" );
						mSite.Address2 = xReadString( r, "Address2" );
						mSite.Address3 = xReadString( r, "Address3" );
						mSite.Comments = xReadString( r, "Comments" );
						// Country has no source column here and is always set to empty.
						mSite.Country = string.Empty;
						mSite.Email = xReadString( r, "EMail" );
						mSite.Fax = xReadString( r, "Fax" );
						mSite.Name = xReadString( r, "Name" );
						mSite.PostCode = xReadString( r, "PostCode" );
						mSite.Telephone = xReadString( r, "Tel" );
					}
				}
			}
		}

		/// <summary>
		/// Builds a FirePanel for each row of tblPanel, fills its children using the row's PanelID,
		/// and adds it to mSite.Panels in reader order.
		/// </summary>
		void xReadPanels()
		{
			using ( IDbCommand cmd = Utils.Database.CreateCommand( "SELECT * FROM tblPanel", mDB ) )
			{
				using ( IDataReader r = cmd.ExecuteReader() )
				{
					while ( r.Read() )
					{
						SISettings.FirePanel p = new SISettings.FirePanel();

						// PanelID is used only as the key for the child-table queries below; it is
						// not stored on the panel.
						int id = xReadInt32( r, "PanelID" );

						p.TypeID = xReadInt32( r, "PanelTypeID" );
						p.Address = xReadInt32( r, "Address" );
						// Only the time-of-day part of the stored date-time is kept, so a stored
						// value of 08:30 on any date becomes 08:30:00.
						p.DayStart = Convert.ToDateTime( r[ "DayStart" ] ).TimeOfDay;
						p.NightStart = Convert.ToDateTime( r[ "NightStart" ] ).TimeOfDay;
						p.Text = xReadString( r, "Name" );

						// The RF fields are assigned only when the column is not null, so a null
						// column leaves the FirePanel's constructor value in place rather than
						// writing 0.
						if ( !r.IsDBNull( r.GetOrdinal( "RFSerialNo" ) ) ) p.RFSerial = xReadInt32( r, "RFSerialNo" );
						if ( !r.IsDBNull( r.GetOrdinal( "RFSystemID" ) ) ) p.RFSystemID = xReadInt32( r, "RFSystemID" );
						if ( !r.IsDBNull( r.GetOrdinal( "RFFreqCh" ) ) ) p.RFSystemFreq = xReadInt32( r, "RFFreqCh" );
						if ( !r.IsDBNull( r.GetOrdinal( "RFFreqCalibOff" ) ) ) p.RFOffsetCalibrationFreq = xReadInt32( r, "RFFreqCalibOff" );
						if ( !r.IsDBNull( r.GetOrdinal( "RFRSSICalibOff" ) ) ) p.RFOffsetCalibrationRSSI = xReadInt32( r, "RFRSSICalibOff" );

						p.DataMode = xReadInt32( r, "SendPanelData" );
						p.ZoneBaseAddress = xReadInt32( r, "ZoneBaseAddress" );


						p.LCProductCode = xReadString( r, "ProductCode" );
						// Passing the panel's current value as the default keeps the constructor
						// default when the column is null.
						p.LCBatteryIdleTime = xReadInt32( r, "BatteryIdleTime", p.LCBatteryIdleTime );
						p.LCBatteryAlarmTime = xReadInt32( r, "BatteryAlarmTime", p.LCBatteryAlarmTime );
						p.LCBatteryCap = xReadInt32( r, "BatteryCap", p.LCBatteryCap );
						p.LCCalculationMode = xReadInt32( r, "CalculationMode", p.LCCalculationMode );

						// The order of the child reads below matters: xReadZoneGroups replaces
						// panel.ZoneGroups with a new object, and xReadLoops adds zones to
						// panel.Zones as loop zones are found.
						xReadLCConvSounderProds( p, id );
						xReadLCAuxBoardProds( p, id );
						xReadLCAccessoryProds( p, id );
						xReadPanelData( p, id );
						xReadPanelInputs( p, id );
						xReadPanelOutputs( p, id );
						xReadZoneGroups( p, id );
						xReadLoops( p, id );

						// The panel is added only after its whole subtree has been read.
						mSite.Panels.Add( p );
					}
				}
			}
		}

		/// <summary>
		/// Adds one FireLCAddable per tblConvSounderProds row for this panel, holding its product
		/// code and amount; the single "?" placeholder is bound by AddParameter. The AuxBoard and
		/// Accessory readers below work the same way on their own tables and lists.
		/// </summary>
		void xReadLCConvSounderProds( SISettings.FirePanel panel, int panelID )
		{
			using ( IDbCommand cmd = Utils.Database.CreateCommand( "SELECT * FROM tblConvSounderProds WHERE PanelID = ?", mDB ) )
			{
				Utils.Database.AddParameter( cmd, "PanelID", panelID );

				using ( IDataReader r = cmd.ExecuteReader() )
				{
					while ( r.Read() )
					{
						SISettings.FireLCAddable addable = new SISettings.FireLCAddable();
						addable.ProductCode = xReadString( r, "ProductCode" );
						addable.Amount = xReadInt32( r, "Amount" );
						panel.LCConvSounderProds.Add( addable );
					}
				}
			}
		}

		void xReadLCAuxBoardProds( SISettings.FirePanel panel, int panelID )
		{
			using ( IDbCommand cmd = Utils.Database.CreateCommand( "SELECT * FROM tblAuxBoardProds WHERE PanelID = ?", mDB ) )
			{
				Utils.Database.AddParameter( cmd, "PanelID", panelID );

				using ( IDataReader r = cmd.ExecuteReader() )
				{
					while ( r.Read() )
					{
						SISettings.FireLCAddable addable = new SISettings.FireLCAddable();
						addable.ProductCode = xReadString( r, "ProductCode" );
						addable.Amount = xReadInt32( r, "Amount" );
						panel.LCAuxBoardProds.Add( addable );
					}
				}
			}
		}

		void xReadLCAccessoryProds( SISettings.FirePanel panel, int panelID )
		{
			using ( IDbCommand cmd = Utils.Database.CreateCommand( "SELECT * FROM tblAccessoryProds WHERE PanelID = ?", mDB ) )
			{
				Utils.Database.AddParameter( cmd, "PanelID", panelID );

				using ( IDataReader r = cmd.ExecuteReader() )
				{
					while ( r.Read() )
					{
						SISettings.FireLCAddable addable = new SISettings.FireLCAddable();
						addable.ProductCode = xReadString( r, "ProductCode" );
						addable.Amount = xReadInt32( r, "Amount" );
						panel.LCAccessoryProds.Add( addable );
					}
				}
			}
		}

		/// <summary>
		/// Replaces panel.Data with a new list of context ID, packet ID and raw byte data for each
		/// tblPanelData row of this panel.
		/// </summary>
		void xReadPanelData( SISettings.FirePanel panel, int panelID )
		{
			panel.Data = new SettingsList<SISettings.FirePanelData>();

			using ( IDbCommand cmd = Utils.Database.CreateCommand( "SELECT * FROM tblPanelData WHERE PanelID = ?", mDB ) )
			{
				Utils.Database.AddParameter( cmd, "PanelID", panelID );

				using ( IDataReader r = cmd.ExecuteReader() )
				{
					while ( r.Read() )
					{
						SISettings.FirePanelData data = new SISettings.FirePanelData();

						data.ContextID = xReadInt32( r, "ContextID" );
						data.PacketID = xReadInt32( r, "PacketID" );
						// A null Data column gives an empty byte list, because xReadByteArray
						// returns a zero-length array.
						data.Data = new SettingsStructList<byte>( xReadByteArray( r, "Data" ) );

						panel.Data.Add( data );
					}
				}
			}

			// Runs on whatever ZoneGroups the panel holds at this point; xReadZoneGroups later
			// assigns a new FireZoneGroups and calls CreateMissingGroups again.
			panel.ZoneGroups.CreateMissingGroups();
		}

		/// <summary>
		/// Replaces panel.Inputs with one FirePanelInput per tblPanelInputs row of this panel.
		/// </summary>
		void xReadPanelInputs( SISettings.FirePanel panel, int panelID )
		{
			panel.Inputs = new SettingsList<SISettings.FirePanelInput>();

			using ( IDbCommand cmd = Utils.Database.CreateCommand( "SELECT * FROM tblPanelInputs WHERE PanelID = ?", mDB ) )
			{
				Utils.Database.AddParameter( cmd, "PanelID", panelID );

				using ( IDataReader r = cmd.ExecuteReader() )
				{
					while ( r.Read() )
					{
						SISettings.FirePanelInput input = new SISettings.FirePanelInput();

						input.Type = xReadInt32( r, "PanelInputTypeID" );
						input.DayNight = xReadBool( r, "DayNight" );

						// The flags are tested in this fixed order and the first true one sets
						// Trigger, so Fault and Reset both true gives 1; with no flag set, Trigger
						// keeps the FirePanelInput constructor value.
						if ( xReadBool( r, "Fire" ) ) input.Trigger = 0;
						else if ( xReadBool( r, "Fault" ) ) input.Trigger = 1;
						else if ( xReadBool( r, "Reset" ) ) input.Trigger = 2;
						else if ( xReadBool( r, "Silence" ) ) input.Trigger = 3;
						else if ( xReadBool( r, "PreAlarm" ) ) input.Trigger = 6;
						else if ( xReadBool( r, "Evacuate" ) ) input.Trigger = 7;
						else if ( xReadBool( r, "Isolate" ) ) input.Trigger = 4;

						panel.Inputs.Add( input );
					}
				}
			}

			panel.ZoneGroups.CreateMissingGroups();
		}

		/// <summary>
		/// Replaces panel.Outputs and fills it from three tables in turn: tblPanelOutputs rows in
		/// reader order, then tblPanelNAC rows and then tblPanelRelays rows, each of those two
		/// sorted by Number.
		/// </summary>
		void xReadPanelOutputs( SISettings.FirePanel panel, int panelID )
		{
			panel.Outputs = new SettingsList<SISettings.FirePanelOutput>();

			using ( IDbCommand cmd = Utils.Database.CreateCommand( "SELECT * FROM tblPanelOutputs WHERE PanelID = ?", mDB ) )
			{
				Utils.Database.AddParameter( cmd, "PanelID", panelID );

				using ( IDataReader r = cmd.ExecuteReader() )
				{
					while ( r.Read() )
					{
						SISettings.FirePanelOutput output = new SISettings.FirePanelOutput();

						// PanelOutputID keys the allocated-zone list read for this output; it is
						// not stored on the output.
						int id = xReadInt32( r, "PanelOutputID" );

						output.Continuous = xReadBool( r, "Continuous" );
						output.Delay = xReadInt32( r, "DelayValue" );
						output.DependencyTypeC = xReadBool( r, "Coincidence" );
						output.DoubleKnock = xReadBool( r, "DoubleKnock" );
						output.MCPOverride = xReadBool( r, "Delay" );
						output.Type = xReadInt32( r, "PanelOutputTypeID" );

						// byZone true gives Trigger 1 and anything else, including null, gives 8.
						if ( xReadBool( r, "byZone" ) ) output.Trigger = 1;
						else output.Trigger = 8;

						xReadPanelOutputsAllocated( output, id );

						panel.Outputs.Add( output );
					}
				}
			}

			// NAC rows become FirePanelOutputs with the fixed Type 0xFFFF00 and their UL fields
			// filled from the row.
			using ( IDbCommand cmd = Utils.Database.CreateCommand( "SELECT * FROM tblPanelNAC WHERE PanelID = ?", mDB ) )
			{
				Utils.Database.AddParameter( cmd, "PanelID", panelID );

				using ( IDataReader r = cmd.ExecuteReader() )
				{
					// Keyed by Number so the NAC outputs are appended in ascending Number order
					// and a repeated Number keeps only the last row read; rows numbered 3, 1, 3
					// give two outputs, 1 and then the later 3.
					SortedList<int,SISettings.FirePanelOutput> temp = new SortedList<int, SISettings.FirePanelOutput>();

					while ( r.Read() )
					{
						SISettings.FirePanelOutput output = new SISettings.FirePanelOutput();

						output.Type = 0xFFFF00;
						output.ULNumber = xReadInt32( r, "Number" );
						output.ULSilence = xReadBool( r, "Silence" );
						output.ULFire = xReadBool( r, "Fire" );
						output.ULAux = xReadBool( r, "Aux" );
						output.ULSupervisory = xReadBool( r, "Supervisory" );
						output.ULCadence = xReadInt32( r, "Cadence" );

						temp[output.ULNumber] = output;
					}

					foreach ( SISettings.FirePanelOutput output in temp.Values )
					{
						panel.Outputs.Add( output );
					}
				}
			}

			// Relay rows go through the same sorted, last-row-wins collection, with Type 0xFFFF01
			// and a Trouble flag where NAC rows have Aux and Cadence.
			using ( IDbCommand cmd = Utils.Database.CreateCommand( "SELECT * FROM tblPanelRelays WHERE PanelID = ?", mDB ) )
			{
				Utils.Database.AddParameter( cmd, "PanelID", panelID );

				using ( IDataReader r = cmd.ExecuteReader() )
				{
					SortedList<int, SISettings.FirePanelOutput> temp = new SortedList<int, SISettings.FirePanelOutput>();

					while ( r.Read() )
					{
						SISettings.FirePanelOutput output = new SISettings.FirePanelOutput();

						output.Type = 0xFFFF01;
						output.ULNumber = xReadInt32( r, "Number" );
						output.ULSilence = xReadBool( r, "Silence" );
						output.ULFire = xReadBool( r, "Fire" );
						output.ULSupervisory = xReadBool( r, "Supervisory" );
						output.ULTrouble = xReadBool( r, "Trouble" );

						temp[output.ULNumber] = output;
					}

					foreach ( SISettings.FirePanelOutput output in temp.Values )
					{
						panel.Outputs.Add( output );
					}
				}
			}
		}

		/// <summary>
		/// Adds one AllocatedEntry per tblAllocatedPanelOutputList row, with its AddressZone column
		/// stored as the entry's Zone.
		/// </summary>
		void xReadPanelOutputsAllocated( SISettings.FirePanelOutput output, int panelOutputID )
		{
			using ( IDbCommand cmd = Utils.Database.CreateCommand(
				@"SELECT * FROM tblAllocatedPanelOutputList
                                                             WHERE PanelOutputID = ?", mDB ) )
			{
				Utils.Database.AddParameter( cmd, "PanelOutputID", panelOutputID );

				using ( IDataReader r = cmd.ExecuteReader() )
				{
					while ( r.Read() )
					{
						SISettings.AllocatedEntry entry = new SISettings.AllocatedEntry();

						entry.Zone = xReadInt32( r, "AddressZone" );

						output.Allocated.Add( entry );
					}
				}
			}
		}

		/// <summary>
		/// Rebuilds panel.ZoneGroups from tblZoneGroups, reading each group's zone list before
		/// adding the group, and then lets CreateMissingGroups fill in groups the table lacks.
		/// </summary>
		void xReadZoneGroups( SISettings.FirePanel panel, int panelID )
		{
			panel.ZoneGroups = new SISettings.FireZoneGroups();

			using ( IDbCommand cmd = Utils.Database.CreateCommand( "SELECT * FROM tblZoneGroups WHERE PanelID = ?", mDB ) )
			{
				Utils.Database.AddParameter( cmd, "PanelID", panelID );

				using ( IDataReader r = cmd.ExecuteReader() )
				{
					while ( r.Read() )
					{
						SISettings.FireZoneGroup group = new SISettings.FireZoneGroup();

						// ZoneGroupID only keys the zone-list query and is not stored on the
						// group.
						int zoneGroupID = xReadInt32( r, "ZoneGroupID" );

						group.Number = xReadInt32( r, "Number" );
						group.Comment = xReadString( r, "Comment" );

						xReadZoneGroupZones( group, zoneGroupID );

						panel.ZoneGroups.Groups.Add( group );
					}
				}
			}

			panel.ZoneGroups.CreateMissingGroups();
		}

		/// <summary>
		/// Each tblZoneGroupZones row becomes an entry holding both the panel address and the zone
		/// number.
		/// </summary>
		void xReadZoneGroupZones( SISettings.FireZoneGroup group, int zoneGroupID )
		{
			using ( IDbCommand cmd = Utils.Database.CreateCommand( "SELECT * FROM tblZoneGroupZones WHERE ZoneGroupID = ?", mDB ) )
			{
				Utils.Database.AddParameter( cmd, "ZoneGroupID", zoneGroupID );

				using ( IDataReader r = cmd.ExecuteReader() )
				{
					while ( r.Read() )
					{
						SISettings.AllocatedEntry entry = new SISettings.AllocatedEntry();

						entry.Panel = xReadInt32( r, "PanelAddress" );
						entry.Zone = xReadInt32( r, "ZoneNumber" );

						group.Allocated.Add( entry );
					}
				}
			}
		}

		/// <summary>
		/// Builds a FireLoop for each tblLoop row of this panel, with cable and LED figures whose
		/// null columns keep the FireLoop defaults, and then reads its estimated devices and its
		/// zones and devices.
		/// </summary>
		void xReadLoops( SISettings.FirePanel panel, int panelID )
		{
			using ( IDbCommand cmdLoop = Utils.Database.CreateCommand( "SELECT * FROM tblLoop WHERE PanelID = ?", mDB ) )
			{
				Utils.Database.AddParameter( cmdLoop, "PanelID", panelID );

				using ( IDataReader r = cmdLoop.ExecuteReader() )
				{
					while ( r.Read() )
					{
						SISettings.FireLoop fireLoop = new SISettings.FireLoop();

						// LoopID keys the estimated-device and zone queries and is not stored on
						// the loop.
						int loopID = xReadInt32( r, "LoopID" );

						fireLoop.Number = xReadInt32( r, "LoopNumber" );
						fireLoop.LCCableType = xReadInt32( r, "CableType", fireLoop.LCCableType );
						// CableImpedance is read as a decimal, not an integer like the other cable
						// figures.
						fireLoop.LCCableImpedance = xReadDecimal( r, "CableImpedance", fireLoop.LCCableImpedance );
						fireLoop.LCCableLengthToFirst = xReadInt32( r, "CableLengthToFirst", fireLoop.LCCableLengthToFirst );
						fireLoop.LCEstCableLengthFromLast = xReadInt32( r, "EstCableLengthFromLast", fireLoop.LCEstCableLengthFromLast );
						fireLoop.LCEstCableLengthToFirst = xReadInt32( r, "EstCableLengthToFirst", fireLoop.LCEstCableLengthToFirst );
						fireLoop.LCEstCableLengthTotal = xReadInt32( r, "EstCableLengthTotal", fireLoop.LCEstCableLengthTotal );
						fireLoop.LCLEDsIlluminatedInAlarm = xReadInt32( r, "LEDsIlluminatedInAlarm", fireLoop.LCLEDsIlluminatedInAlarm );

						xReadLCEstDevices( fireLoop, loopID );
						// The panel is passed on as well, so zones found on this loop can also be
						// registered on the panel.
						xReadZonesAndDevices( panel, fireLoop, loopID );

						panel.Loops.Add( fireLoop );
					}
				}
			}
		}

		/// <summary>
		/// Adds one FireLCEstDevice per tblEstimatedDevice row of the loop, each with its own extra
		/// products.
		/// </summary>
		void xReadLCEstDevices( SISettings.FireLoop loop, int loopID )
		{
			using ( IDbCommand cmd = Utils.Database.CreateCommand( "SELECT * FROM tblEstimatedDevice WHERE LoopID = ?", mDB ) )
			{
				Utils.Database.AddParameter( cmd, "LoopID", loopID );

				using ( IDataReader r = cmd.ExecuteReader() )
				{
					while ( r.Read() )
					{
						SISettings.FireLCEstDevice estDevice = new SISettings.FireLCEstDevice();

						int estDeviceID = xReadInt32( r, "EstimatedDeviceID" );

						estDevice.Amount = xReadInt32( r, "Amount" );
						estDevice.Config = xReadString( r, "Config" );
						estDevice.DeviceTypeID = xReadInt32( r, "DeviceType" );
						estDevice.ProductCode = xReadString( r, "ProductCode" );
						estDevice.SpurLength = xReadInt32( r, "SpurLength" );

						// The extra products are attached before the estimated device is added to
						// the loop.
						xReadLCEstDevicesExtraProds( estDevice, estDeviceID );

						loop.LCEstDevices.Add( estDevice );
					}
				}
			}
		}

		/// <summary>
		/// Adds a FireLCAddable per tblEstimatedDeviceExtraProds row, holding its product code and
		/// amount, to the estimated device.
		/// </summary>
		void xReadLCEstDevicesExtraProds( SISettings.FireLCEstDevice ed, int estDeviceID )
		{
			using ( IDbCommand cmd = Utils.Database.CreateCommand(
				@"SELECT * FROM tblEstimatedDeviceExtraProds
                                                             WHERE EstimatedDeviceID = ?", mDB ) )
			{
				Utils.Database.AddParameter( cmd, "EstimatedDeviceID", estDeviceID );

				using ( IDataReader r = cmd.ExecuteReader() )
				{
					while ( r.Read() )
					{
						SISettings.FireLCAddable addable = new SISettings.FireLCAddable();

						addable.ProductCode = xReadString( r, "ProductCode" );
						addable.Amount = xReadInt32( r, "Amount" );

						ed.ExtraProds.Add( addable );
					}
				}
			}
		}

		/// <summary>
		/// For each tblZone row of the loop, adds a FireLoopZone with its devices to the loop, and
		/// adds a FireZone to the panel if the panel has none with that number.
		/// </summary>
		void xReadZonesAndDevices( SISettings.FirePanel panel, SISettings.FireLoop loop, int loopID )
		{
			using ( IDbCommand cmdZone = Utils.Database.CreateCommand( "SELECT * FROM tblZone WHERE LoopID = ?", mDB ) )
			{
				Utils.Database.AddParameter( cmdZone, "LoopID", loopID );

				using ( IDataReader r = cmdZone.ExecuteReader() )
				{
					while ( r.Read() )
					{
						SISettings.FireLoopZone loopZone = new SISettings.FireLoopZone();

						int zoneID = xReadInt32( r, "ZoneID" );

						loopZone.Number = xReadInt32( r, "Number" );

						// Devices are read before the zone is added to the loop; each device takes
						// its ZoneNumber from loopZone.Number.
						xReadDevices( loop, loopZone, zoneID );

						loop.Zones.Add( loopZone );

						// Make sure the zone exists in the panel as well.
						if ( panel.FindZone( loopZone.Number ) == null )
						{
							// Only the first loop zone seen with a given number creates the panel
							// zone, so its Name column becomes the panel zone's Text and later
							// loops with the same zone number leave it unchanged.
							SISettings.FireZone panelZone = new SISettings.FireZone();
							panelZone.Number = loopZone.Number;
							panelZone.Text = xReadString( r, "Name" );
							panel.Zones.Add( panelZone );
						}
					}
				}
			}
		}

		/// <summary>
		/// Reads every zoned device in a zone, with the Tone from tblTone joined in; the left outer
		/// join keeps devices that have no tone row, and their Tone reads as 0.
		/// </summary>
		void xReadDevices( SISettings.FireLoop loop, SISettings.FireLoopZone loopZone, int zoneID )
		{
			using ( IDbCommand cmdDevice = Utils.Database.CreateCommand(
				@"SELECT d.*, t.Tone as Tone
                                                             FROM tblZonedDevice d
                                                             LEFT OUTER JOIN tblTone t ON t.ZonedDeviceID = d.ZonedDeviceID
                                                             WHERE ZoneID = ?", mDB ) )
			{
				Utils.Database.AddParameter( cmdDevice, "ZoneID", zoneID );

				using ( IDataReader r = cmdDevice.ExecuteReader() )
				{
					while ( r.Read() )
					{
						int zonedDeviceID = xReadInt32( r, "ZonedDeviceID" );
						int deviceID = xReadInt32( r, "DeviceID" );
						// The FireDevice is built from the Device returned by xGetDevice for the
						// DeviceID, and that DeviceID is also stored as TypeID.
						SISettings.FireDevice fireDevice = new SISettings.FireDevice( xGetDevice( deviceID ) );

						fireDevice.ZoneNumber = loopZone.Number;
						fireDevice.TypeID = deviceID;
						fireDevice.Address = xReadInt32( r, "Address" );
						fireDevice.Comment = xReadString( r, "Comment" );
						fireDevice.DateOfFirstUse = xReadString( r, "FirstUse" );
						fireDevice.DateOfLastIntervention = xReadString( r, "LastIntervention" );
						fireDevice.LCCableLengthToNext = xReadInt32( r, "CableLengthToNext", fireDevice.LCCableLengthToNext );
						fireDevice.LCProductCode = xReadString( r, "ProductCode" );
						fireDevice.LCSpurLength = xReadInt32( r, "SpurLength", fireDevice.LCSpurLength );
						fireDevice.RFSerial = xReadInt32( r, "RFSerialNo" );
						fireDevice.SourceAddress = xReadInt32( r, "SourceAddress", fireDevice.SourceAddress );
						fireDevice.Text = xReadString( r, "DeviceText" );
						fireDevice.ZoneAddress = xReadInt32( r, "ZoneAddress", fireDevice.ZoneAddress );

						if ( fireDevice.Sounder != null )		// derived from a sounder
						{
							// Only the low four bits of Sensitivity become the volume: 39 (0x27)
							// gives 7.
							fireDevice.Sounder.Volume = xReadInt32( r, "Sensitivity" ) & 15;
							fireDevice.Sounder.Tone = xReadInt32( r, "Tone" );
						}

						// The capability objects Sounder, FanController, Repeater and Hybrid come
						// from the device type; the matching table is read only when the device
						// has that object.
						xReadDevicesLCExtraProds( fireDevice, zonedDeviceID );
						xReadDevicesInputs( fireDevice, zonedDeviceID );
						xReadDevicesOutputs( fireDevice, zonedDeviceID );

						if ( fireDevice.FanController != null )
						{
							xReadDevicesFC( fireDevice, zonedDeviceID );
						}

						if ( fireDevice.Repeater != null )
						{
							xReadDevicesRepeater( fireDevice, zonedDeviceID );
						}

						if ( fireDevice.Hybrid != null )
						{
							xReadDevicesHybrid( fireDevice, zonedDeviceID );
						}


						// Devices are added to the loop's device list, not to the zone; the zone
						// link is the ZoneNumber set above.
						loop.Devices.Add( fireDevice );
					}
				}
			}
		}

		/// <summary>
		/// Adds a FireLCAddable per tblZonedDeviceExtraProds row, holding its product code and
		/// amount, to the device's LCExtraProds.
		/// </summary>
		void xReadDevicesLCExtraProds( SISettings.FireDevice device, int zonedDeviceID )
		{
			using ( IDbCommand cmd = Utils.Database.CreateCommand(
				@"SELECT * FROM tblZonedDeviceExtraProds
                                                             WHERE ZonedDeviceID = ?", mDB ) )
			{
				Utils.Database.AddParameter( cmd, "ZonedDeviceID", zonedDeviceID );

				using ( IDataReader r = cmd.ExecuteReader() )
				{
					while ( r.Read() )
					{
						SISettings.FireLCAddable addable = new SISettings.FireLCAddable();

						addable.ProductCode = xReadString( r, "ProductCode" );
						addable.Amount = xReadInt32( r, "Amount" );

						device.LCExtraProds.Add( addable );
					}
				}
			}
		}

		/// <summary>
		/// Rebuilds the device's inputs from tblZonedDeviceInputs, each with its allocation list.
		/// </summary>
		void xReadDevicesInputs( SISettings.FireDevice device, int zonedDeviceID )
		{
			// The inputs the device starts with are cleared before the table rows are merged in.
			device.Inputs.Clear();

			using ( IDbCommand cmd = Utils.Database.CreateCommand(
				@"SELECT * FROM tblZonedDeviceInputs
                                                             WHERE ZonedDeviceID = ?", mDB ) )
			{
				Utils.Database.AddParameter( cmd, "ZonedDeviceID", zonedDeviceID );

				using ( IDataReader r = cmd.ExecuteReader() )
				{
					// Use sortedlist to remove potential duplicates
					SortedList<int, SISettings.FireInput> temp = new SortedList<int, SISettings.FireInput>();

					while ( r.Read() )
					{
						SISettings.FireInput input = new SISettings.FireInput();

						int inputID = xReadInt32( r, "ZonedDeviceInputID" );

						input.DayNight = xReadBool( r, "DayNight" );
						input.NonLatching = xReadBool( r, "NonLatching" );
						input.Number = xReadInt32( r, "InputIndex" );
						input.Trigger = xReadInt32( r, "InputTriggerActionID" );

						// Allocations are read after Trigger is set, because the trigger decides
						// whether an entry is stored as an address or a zone.
						xReadDevicesInputsAllocated( input, inputID );

						// A later row with the same InputIndex replaces the earlier one, and
						// temp.Values comes out in ascending InputIndex order.
						temp[input.Number] = input;
					}

					// An input the device already has under that number is updated through
					// CopyFrom; otherwise the imported input is added.
					foreach ( SISettings.FireInput input in temp.Values )
					{
						SISettings.FireInput devInput = device.FindInput( input.Number );

						if ( devInput != null )
						{
							devInput.CopyFrom( input );
						}
						else
						{
							device.Inputs.Add( input );
						}
					}
				}
			}
		}

		/// <summary>
		/// Reads tblIsolateZoneDevice rows for one device input; the same AddressZone column is
		/// stored as Address when the input's Trigger is 5 and as Zone otherwise.
		/// </summary>
		void xReadDevicesInputsAllocated( SISettings.FireInput input, int zonedDeviceInputID )
		{
			using ( IDbCommand cmd = Utils.Database.CreateCommand(
				@"SELECT * FROM tblIsolateZoneDevice
                                                             WHERE ZonedDeviceInputID = ?", mDB ) )
			{
				Utils.Database.AddParameter( cmd, "ZonedDeviceInputID", zonedDeviceInputID );

				using ( IDataReader r = cmd.ExecuteReader() )
				{
					while ( r.Read() )
					{
						SISettings.AllocatedEntry entry = new SISettings.AllocatedEntry();

						if ( input.Trigger == 5 )
						{
							entry.Address = xReadInt32( r, "AddressZone" );
						}
						else
						{
							entry.Zone = xReadInt32( r, "AddressZone" );
						}

						input.Allocated.Add( entry );
					}
				}
			}
		}



		/// <summary>
		/// Fills outputs from tblDeviceOutputs, looked up by zonedDeviceID when it has a value and
		/// otherwise by deviceOutputID; each output gets its stages from tblZonedDeviceStages.
		/// </summary>
		void xReadDevicesAllOutputs( List<SISettings.FireOutput> outputs, int? zonedDeviceID, int? deviceOutputID )
		{
			// The list passed in is emptied first, so it holds only this call's rows.
			outputs.Clear();

			string sql = zonedDeviceID != null ?
				"SELECT * FROM tblDeviceOutputs WHERE ZonedDeviceID = ?" :
				"SELECT * FROM tblDeviceOutputs WHERE DeviceOutputID = ?";

			using ( IDbCommand cmd = Utils.Database.CreateCommand( sql, mDB ) )
			{
				if ( zonedDeviceID != null )
				{
					Utils.Database.AddParameter( cmd, "ZonedDeviceID", zonedDeviceID.Value );
				}
				else
				{
					// Reached only when zonedDeviceID is null, so callers must then pass a
					// deviceOutputID; if it is also null, .Value throws InvalidOperationException.
					Utils.Database.AddParameter( cmd, "DeviceOutputID", deviceOutputID.Value );
				}

				using ( IDataReader r = cmd.ExecuteReader() )
				{
					while ( r.Read() )
					{
						SISettings.FireOutput output = new SISettings.FireOutput();

						// Each row's own DeviceOutputID keys its stages; it differs from the
						// parameter when the lookup is by zonedDeviceID.
						int deviceOutputID2 = xReadInt32( r, "DeviceOutputID" );

						output.Number = xReadInt32( r, "OutputIndex" );

						xReadDevicesOutputStages( output, deviceOutputID2 );

						// Construct output list.
						outputs.Add( output );
					}
				}
			}
		}


		/// <summary>
		/// Rebuilds a device's outputs: reads all outputs for the zoned device, removes duplicates
		/// by output number, and merges the result into device.Outputs.
		/// </summary>
		void xReadDevicesOutputs( SISettings.FireDevice device, int zonedDeviceID )
		{
			device.Outputs.Clear();

			List<SISettings.FireOutput> outputs = new List<SISettings.FireOutput>();

			// A null deviceOutputID is fine here because zonedDeviceID is always supplied.
			xReadDevicesAllOutputs( outputs, zonedDeviceID, null );

			// Use sortedlist to remove potential duplicates
			SortedList<int, SISettings.FireOutput> temp = new SortedList<int, SISettings.FireOutput>();

			// The last output read with a given OutputIndex wins, and temp.Values comes out in
			// ascending number order.
			foreach ( SISettings.FireOutput output in outputs )
			{
				temp[output.Number] = output;
			}

			// An existing output with the same number is updated through CopyFrom; otherwise the
			// imported output is added.
			foreach ( SISettings.FireOutput output in temp.Values )
			{
				SISettings.FireOutput devOutput = device.FindOutput( output.Number );

				if ( devOutput != null )
				{
					devOutput.CopyFrom( output );
				}
				else
				{
					device.Outputs.Add( output );
				}
			}
		}

		/// <summary>
		/// Rebuilds an output's stages from tblZonedDeviceStages, reads their allocation lists, and
		/// sets StageCount and two output-level flags along the way.
		/// </summary>
		void xReadDevicesOutputStages( SISettings.FireOutput output, int deviceOutputID )
		{
			output.Stages.Clear();

			using ( IDbCommand cmd = Utils.Database.CreateCommand(
				@"SELECT * FROM tblZonedDeviceStages
                                                             WHERE DeviceOutputID = ?", mDB ) )
			{
				Utils.Database.AddParameter( cmd, "DeviceOutputID", deviceOutputID );

				using ( IDataReader r = cmd.ExecuteReader() )
				{
					// Use sortedlist to remove potential duplicates
					SortedList<int, SISettings.FireOutputStage> temp = new SortedList<int, SISettings.FireOutputStage>();

					while ( r.Read() )
					{
						SISettings.FireOutputStage outputStage = new SISettings.FireOutputStage();

						// ZonedDeviceStageID keys the allocation query and is not stored on the
						// stage.
						int zonedDeviceStageID = xReadInt32( r, "ZonedDeviceStageID" );

						outputStage.Continuous = xReadBool( r, "Continuous" );
						outputStage.Delay = xReadInt32( r, "DelayValue" );
						outputStage.DependencyTypeC = xReadBool( r, "DayNight" );
						outputStage.DoubleKnock = xReadBool( r, "DoubleKnock" );
						outputStage.MCPOverride = xReadBool( r, "DelayOverride" );
						outputStage.Number = xReadInt32( r, "Stage" );
						outputStage.PulsingOffDuration = xReadInt32( r, "PulseOffDuration" );
						outputStage.PulsingOnDuration = xReadInt32( r, "PulseOnDuration" );

						// The first matching case wins: Address gives 4, Zone together with Global
						// gives 9, Panel gives 2, Zone alone gives 1, and anything else gives 8.
						// Address and Panel both true gives 4.
						if ( xReadBool( r, "Address" ) ) outputStage.Trigger = 4;
						else if ( xReadBool( r, "Zone" ) && xReadBool( r, "Global" ) ) outputStage.Trigger = 9;
						else if ( xReadBool( r, "Panel" ) ) outputStage.Trigger = 2;
						else if ( xReadBool( r, "Zone" ) ) outputStage.Trigger = 1;
						else outputStage.Trigger = 8;

						// Trigger is already one of 4, 9, 2, 1 or 8 here, which the allocation
						// switch relies on to choose which entry field to fill.
						xReadDevicesOutputStageAllocated( outputStage, zonedDeviceStageID );

						temp[outputStage.Number] = outputStage;

						// T1T2Dependent and ExcludeFromEvac belong to the output but are read only
						// from stage rows numbered 1 or lower; if several such rows exist, the
						// last one read wins.
						if ( outputStage.Number <= 1 )
						{
							output.T1T2Dependent = xReadBool( r, "T1T2Dependent" );
							output.ExcludeFromEvac = xReadBool( r, "ExcludeFromEvac" );
						}

						// StageCount ends as the highest stage number read, starting from the
						// output's current value: stages 1, 2 and 3 give 3.
						output.StageCount = Math.Max( output.StageCount, outputStage.Number );
					}

					// Duplicate stage numbers were already collapsed in temp; an existing stage is
					// updated through CopyFrom, otherwise the stage is added in ascending number
					// order.
					foreach ( SISettings.FireOutputStage stage in temp.Values )
					{
						SISettings.FireOutputStage devStage = output.FindStage( stage.Number );

						if ( devStage != null )
						{
							devStage.CopyFrom( stage );
						}
						else
						{
							output.Stages.Add( stage );
						}
					}
				}
			}
		}

		/// <summary>
		/// Reads tblAllocatedDeviceList rows for a stage and stores AddressZonePanel in the field
		/// that matches the stage's Trigger.
		/// </summary>
		void xReadDevicesOutputStageAllocated( SISettings.FireOutputStage stage, int zonedDeviceStageID )
		{
			using ( IDbCommand cmd = Utils.Database.CreateCommand(
				@"SELECT * FROM tblAllocatedDeviceList
                                                             WHERE ZonedDeviceStageID = ?", mDB ) )
			{
				Utils.Database.AddParameter( cmd, "ZonedDeviceStageID", zonedDeviceStageID );

				using ( IDataReader r = cmd.ExecuteReader() )
				{
					while ( r.Read() )
					{
						SISettings.AllocatedEntry entry = new SISettings.AllocatedEntry();

						// Triggers 9 and 1 both fill Zone, 4 fills Address and 2 fills Panel;
						// trigger 8 gets no entries at all.
						switch ( stage.Trigger )
						{
							case 9:
								entry.Zone = xReadInt32( r, "AddressZonePanel" );
								break;

							case 4:
								entry.Address = xReadInt32( r, "AddressZonePanel" );
								break;

							case 8:
								entry = null;		// Don't add it
								break;

							case 2:
								entry.Panel = xReadInt32( r, "AddressZonePanel" );
								break;

							case 1:
								entry.Zone = xReadInt32( r, "AddressZonePanel" );
								break;
						}

						if ( entry != null )
						{
							stage.Allocated.Add( entry );
						}
					}
				}
			}
		}

		/// <summary>
		/// Adds a FireLoopFCSlave per tblFanControllerPanel row to the device's fan controller,
		/// each with its channels.
		/// </summary>
		void xReadDevicesFC( SISettings.FireDevice device, int zonedDeviceID )
		{
			using ( IDbCommand cmd = Utils.Database.CreateCommand(
				"SELECT * FROM tblFanControllerPanel WHERE ZonedDeviceID = ?", mDB ) )
			{
				Utils.Database.AddParameter( cmd, "ZonedDeviceID", zonedDeviceID );

				using ( IDataReader r = cmd.ExecuteReader() )
				{
					while ( r.Read() )
					{
						SISettings.FireLoopFCSlave slave = new SISettings.FireLoopFCSlave();

						// FanCtrlrID keys the channel query and is not stored on the slave.
						int fanCtrlrID = xReadInt32( r, "FanCtrlrID" );

						slave.Address = xReadInt32( r, "Address" );
						slave.Password1 = xReadString( r, "Password2" );
						slave.Password2 = xReadString( r, "Password3" );
						slave.Text = xReadString( r, "Text" );
						slave.TypeID = xReadInt32( r, "PanelType" );

						xReadDevicesFCSlaveChns( slave, fanCtrlrID );

						device.FanController.Slaves.Add( slave );
					}
				}
			}
		}

		/// <summary>
		/// Adds a FireLoopFCChannel per tblFanControllerChannel row to the slave, each with confirm
		/// and target locations and one output.
		/// </summary>
		void xReadDevicesFCSlaveChns( SISettings.FireLoopFCSlave slave, int fanCtrlrID )
		{
			using ( IDbCommand cmd = Utils.Database.CreateCommand(
				"SELECT * FROM tblFanControllerChannel WHERE FanCtrlrID = ?", mDB ) )
			{
				Utils.Database.AddParameter( cmd, "FanCtrlrID", fanCtrlrID );

				using ( IDataReader r = cmd.ExecuteReader() )
				{
					while ( r.Read() )
					{
						SISettings.FireLoopFCChannel chn = new SISettings.FireLoopFCChannel();

						int deviceOutputID = xReadInt32( r, "DeviceOutputID" );

						chn.ConfirmAddress = xReadInt32( r, "ConfirmAddr" );
						chn.ConfirmLoop = xReadInt32( r, "ConfirmLoop" );
						chn.ConfirmPanel = xReadInt32( r, "ConfirmPanelAddr" );
						chn.Enabled = xReadBool( r, "Enabled" );
						chn.Number = xReadInt32( r, "Channel" );
						chn.TargetAddress = xReadInt32( r, "TargetAddr" );
						chn.TargetLoop = xReadInt32( r, "TargetLoop" );
						chn.TargetPanel = xReadInt32( r, "TargetPanelAddr" );
						chn.Text = xReadString( r, "Text" );

						// A location counts as used only when address, loop and panel are all
						// non-zero: ConfirmAddress 5, ConfirmLoop 0 and ConfirmPanel 2 gives
						// UseConfirm false.
						chn.UseConfirm = chn.ConfirmAddress != 0 && chn.ConfirmLoop != 0 && chn.ConfirmPanel != 0;
						chn.UseTarget = chn.TargetAddress != 0 && chn.TargetLoop != 0 && chn.TargetPanel != 0;

						List<SISettings.FireOutput> outputs = new List<SISettings.FireOutput>();

						// Reuses the output reader with the channel's DeviceOutputID instead of a
						// zoned device ID.
						xReadDevicesAllOutputs( outputs, null, deviceOutputID );

						if ( outputs.Count > 0 )
						{
							// If several output rows match, the channel keeps the last one read;
							// with none, chn.Output is left as it was.
							chn.Output = outputs[outputs.Count - 1];
						}

						slave.Channels.Add( chn );
					}
				}
			}
		}

		/// <summary>
		/// Reads tblRepeaters rows for the device into its existing Repeater object.
		/// </summary>
		void xReadDevicesRepeater( SISettings.FireDevice device, int zonedDeviceID )
		{
			using ( IDbCommand cmd = Utils.Database.CreateCommand(
				"SELECT * FROM tblRepeaters WHERE ZonedDeviceID = ?", mDB ) )
			{
				Utils.Database.AddParameter( cmd, "ZonedDeviceID", zonedDeviceID );

				using ( IDataReader r = cmd.ExecuteReader() )
				{
					while ( r.Read() )
					{
						int repeaterID = xReadInt32( r, "RepeaterID" );

						// Each row overwrites the same Repeater, so with several rows the last
						// Type wins, while every row's channel rules are added.
						device.Repeater.Type = xReadInt32( r, "Type" );

						// Channels up to the maximum for this repeater type must exist before the
						// rules are read, because a rule whose channel cannot be found is dropped.
						device.Repeater.CreateMissingChannels( Lorletor.Devices.Fire.Repeater.sGetMaxChannels( device.Repeater.Type ) );

						xReadDevicesRepeaterRulesChns( device.Repeater, repeaterID );
					}
				}
			}
		}

		/// <summary>
		/// Attaches each tblRepeaterOutputs row to the repeater channel named by its Channel column
		/// as a new rule.
		/// </summary>
		void xReadDevicesRepeaterRulesChns( SISettings.FireRepeater repeater, int repeaterID )
		{
			using ( IDbCommand cmd = Utils.Database.CreateCommand(
				"SELECT * FROM tblRepeaterOutputs WHERE RepeaterID = ?", mDB ) )
			{
				Utils.Database.AddParameter( cmd, "RepeaterID", repeaterID );

				using ( IDataReader r = cmd.ExecuteReader() )
				{
					while ( r.Read() )
					{
						SISettings.FireRepeaterChannel chn = repeater.FindChannel( xReadInt32( r, "Channel" ) );

						// Rows naming a channel the repeater lacks are skipped without an error.
						if ( chn != null )
						{
							SISettings.FireRepeaterRule rule = new SISettings.FireRepeaterRule();

							rule.Address = xReadInt32( r, "Address" );
							rule.InputType = xReadInt32( r, "TriggerOn" );
							rule.Loop = xReadInt32( r, "Loop" );
							rule.Panel = xReadInt32( r, "NetworkAddress" );
							rule.Zone = xReadInt32( r, "Zone" );

							// The channel's Logic comes from the first rule row added to it; Logic
							// on later rows is ignored.
							if ( chn.Rules.Count == 0 )
							{
								chn.Logic = xReadInt32( r, "Logic" );
							}

							chn.Rules.Add( rule );
						}
					}
				}
			}
		}

		/// <summary>
		/// Joins the device's tblHybrid Config fragments in SequenceNo order and loads the result
		/// into device.Hybrid.
		/// </summary>
		void xReadDevicesHybrid( SISettings.FireDevice device, int zonedDeviceID )
		{
			SortedList<int, string> temp = new SortedList<int, string>();

			using ( IDbCommand cmd = Utils.Database.CreateCommand(
				"SELECT * FROM tblHybrid WHERE ZonedDeviceID = ?", mDB ) )
			{
				Utils.Database.AddParameter( cmd, "ZonedDeviceID", zonedDeviceID );

				using ( IDataReader r = cmd.ExecuteReader() )
				{
					while ( r.Read() )
					{
						int sequenceNo = xReadInt32( r, "SequenceNo" );

						// A repeated SequenceNo keeps the last fragment read; the sorted keys set
						// the joining order, so sequence numbers 2, 1 join as fragment 1 then
						// fragment 2.
						temp[sequenceNo] = xReadString( r, "Config" );
					}
				}
			}

			StringBuilder sb = new StringBuilder();

			foreach ( string s in temp.Values )
			{
				sb.Append( s );
			}

			// For hybrids, which have custom data, use a try-catch so if there's a failure the rest of the
			// panels will still load
			try
			{
				// With no tblHybrid rows the loader is given an empty string.
				using ( StringReader sr = new StringReader( sb.ToString() ) )
				{
					SISettings.HybridSettings.sLoad( device.Hybrid, sr, true );
				}
			}
			catch
			{
				// Any load failure is swallowed, and the device gets an empty HybridSettings
				// instead of partly loaded data.
				device.Hybrid = new SISettings.HybridSettings();
			}
		}

		/// <summary>
		/// Returns the column's bytes, or a zero-length array when it is null; a missing column
		/// makes GetOrdinal throw.
		/// </summary>
		byte[] xReadByteArray( IDataReader r, string name )
		{
			if ( r.IsDBNull( r.GetOrdinal( name ) ) )
			{
				return new byte[0];
			}

			return (byte[])r[name];
		}

		/// <summary>
		/// Null reads as false.
		/// </summary>
		bool xReadBool( IDataReader r, string name )
		{
			return xReadBool( r, name, false );
		}

		/// <summary>
		/// Returns defVal for a null column; otherwise Convert.ToBoolean turns a numeric value into
		/// true for non-zero.
		/// </summary>
		bool xReadBool( IDataReader r, string name, bool defVal )
		{
			if ( r.IsDBNull( r.GetOrdinal( name ) ) )
			{
				return defVal;
			}

			return Convert.ToBoolean( r[name] );
		}

		/// <summary>
		/// Null reads as 0, which callers that must tell null apart check with IsDBNull first or
		/// pass a default.
		/// </summary>
		int xReadInt32( IDataReader r, string name )
		{
			return xReadInt32( r, name, 0 );
		}

		/// <summary>
		/// Callers pass the target's current value as defVal to keep constructor defaults when the
		/// column is null; non-integer numbers go through Convert.ToInt32, which rounds.
		/// </summary>
		int xReadInt32( IDataReader r, string name, int defVal )
		{
			if ( r.IsDBNull( r.GetOrdinal( name ) ) )
			{
				return defVal;
			}

			return Convert.ToInt32( r[name] );
		}

		/// <summary>
		/// Null reads as 0m.
		/// </summary>
		decimal xReadDecimal( IDataReader r, string name )
		{
			return xReadDecimal( r, name, 0m );
		}

		decimal xReadDecimal( IDataReader r, string name, decimal defVal )
		{
			if ( r.IsDBNull( r.GetOrdinal( name ) ) )
			{
				return defVal;
			}

			return Convert.ToDecimal( r[name] );
		}

		/// <summary>
		/// Null reads as an empty string, never null, so the string fields set from it are always
		/// non-null.
		/// </summary>
		string xReadString( IDataReader r, string name )
		{
			if ( r.IsDBNull( r.GetOrdinal( name ) ) )
			{
				return string.Empty;
			}

			return Convert.ToString( r[name] );
		}

		/// <summary>
		/// Returns the Device for a type ID, creating it through Device.sCreate on first use and
		/// caching it per importer.
		/// </summary>
		Device xGetDevice( int typeID )
		{
			Device d;

			// A repeated type ID reuses the Device created the first time instead of calling
			// sCreate again.
			if ( mDeviceCache.TryGetValue( typeID, out d ) )
			{
				return d;
			}

			// The FAILACTION.UNKNOWN argument tells sCreate how to handle a type ID it does not
			// recognise; the result is cached either way.
			d = Device.sCreate( typeof( FireDevice ), typeID, Device.FAILACTION.UNKNOWN );

			mDeviceCache[typeID] = d;

			return d;
		}

		/// <summary>
		/// Cache of created devices keyed by type ID; it is kept for the importer's lifetime, not
		/// reset per Import call.
		/// </summary>
		Dictionary<int, Device> mDeviceCache = new Dictionary<int, Device>();

		#endregion
	}
}
