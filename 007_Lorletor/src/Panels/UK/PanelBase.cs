/*
 * Describes panel models by their fixed limits and capabilities, and writes a new panel's database
 * rows. PanelBase holds the shared limits and the Insert sequence: the panel row first, then its
 * loop rows through insertLoops, then model-specific rows through InsertComponents. FirePanel
 * fills InsertComponents with output and input rows, and WiredFirePanel fixes the device and
 * output lists. The lighting classes add no component rows, and Eco232 is a concrete model with no
 * loops or devices. sLoadEverything builds one instance of each PanelBase implementor plus a
 * prototype of each device it supports, then caches both maps in static fields that every later
 * call returns.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Reflection;
using System.Drawing;
using System.Threading;

using Feature=Lorletor.Utils.Feature<Lorletor.Panels.UK.PanelBase>;

namespace Lorletor.Panels.UK
{
	#region PanelBase
	/// <summary>
	/// Subclasses supply the abstract limits and TypeID. TypeID keys the panel in sLoadEverything's
	/// map, fills the tblPanel PanelTypeID column and is matched against product entries in
	/// Products.
	/// </summary>
	public abstract class PanelBase : Lorletor.Utils.IHaveExtraFeatures<PanelBase>
	{
		#region Members
			#region Private
		/// <summary>
		/// Database key of this panel; it stays 0 until Insert stores the value read back after the
		/// tblPanel insert.
		/// </summary>
		int id;

		/// <summary>
		/// One instance per panel TypeID; null until the first sLoadEverything call fills it.
		/// </summary>
		static Dictionary<int, PanelBase> msAllPanels = null;
		/// <summary>
		/// For each panel TypeID, a map from device TypeID to one prototype device of that type;
		/// filled in the same pass as msAllPanels.
		/// </summary>
		static Dictionary<int, Dictionary<int, Device>> msAllDevices = null;
			#endregion
			#region Public
		public byte NetworkAddress;
			#endregion
		#endregion
		#region Public properties
		public int ID
    	{
    		get {return id;}
    		set {id = value;}
    	}
		/// <summary>
		/// These text-length limits default to 25 unless a model overrides them.
		/// </summary>
		public virtual int MaxPanelTextLength
		{
			get {return 25;}
		}
		public virtual int MaxDeviceTextLength
		{
			get {return 25;}
		}
		public virtual int MaxZoneTextLength
		{
			get {return 25;}
		}
		public virtual int MaxLoopLength
		{
			get {return 2000; }
		}
		public abstract Type DeviceType {get;}
		public abstract byte TypeID {get;}
		public abstract int MaxZones {get;}
		public abstract int MaxZoneLEDs {get;}
		public abstract int MaxLoops {get;}
		public abstract int MaxLoopDevices {get;}
		public abstract int MaxPreferedLoopDevices {get;}
		public abstract int MaxNetworkSize {get;}
		/// <summary>
		/// Defaults to the runtime class name, so ToString and the Name element in PanelDetails
		/// show the concrete subclass name unless a model overrides this.
		/// </summary>
		public virtual string TypeName { get { return this.GetType().Name; } }
        public virtual Image Image { get { return Lorletor.Panel.ConfigTransfer.UK.Properties.Resources.DF6000_Icon; } }
		public abstract decimal MaxLoopCurrent {get;}
		public abstract decimal MaxSounderCurrent {get;}
		public abstract decimal LoopVoltage {get;}

		public abstract int MaxSoundersPerLoop {get;}
		public abstract int MaxIOPerLoop {get;}
		public virtual bool IsRF
		{
			get {return false;}
		}
		// should the GUI allow the editing of the devices on this panel?
		public virtual bool AllowGUIToAddOrRemoveDevices
		{
			// With IsRF false by default, this yields true, so only RF models lock their device
			// list by default.
			get {return ! this.IsRF;}
		}
		// does this panel support Interunit Communications?
		public virtual bool SupportIFC
		{
			get {return false;} 
		}
		public abstract int MaxZMUSpurDevices {get;}
        public virtual bool IsUL {
            get { return false; }
        }
		#region Outputs
		/// <summary>
		/// Written as the memberOfGlobalZones column when Insert creates the panel row.
		/// </summary>
		public virtual bool DefaultMemberOfGlobalZones {
		    get { return true; }
        }
		public abstract int ConventionalSounderOutputs {get;}
		/// <summary>
		/// Picks the catalogue entries whose DeviceType equals this panel's TypeID; DeviceType is
		/// the first entry of the entry's DeviceTypes list, or 0 when that list is empty. For
		/// example, an entry with DeviceTypes [5, 7] is returned only by a panel whose TypeID is 5,
		/// never by one with TypeID 7. Order follows prods.Panels, and each call returns a new
		/// array.
		/// </summary>
		public virtual XMLPanelProduct[] Products(XMLPanelProducts prods) {
		    List<XMLPanelProduct> ret = new List<XMLPanelProduct>();
            
            foreach (XMLPanelProduct p in prods.Panels) { 
                if (p.DeviceType == this.TypeID) {
                    ret.Add(p);
                }
            }
            return ret.ToArray();
		}
		#endregion
		#region Inputs
        public virtual bool AllowAnyAllocatedDevice {
            get { return false; }
        }

        public abstract int Inputs { get; }
		#endregion
			#region other features
		public abstract bool SupportLogo {get;}

		/// <summary>
		/// These default hooks return empty arrays or null, so callers get no extra tree nodes,
		/// controls or proxy device type unless a model overrides them.
		/// </summary>
		public virtual TreeNode[] TreeNodes() {
			return new TreeNode[0];
		}
        
		public virtual Control[] PanelControls() {
			return new Control[0];
		}

		public virtual Type GetProxyDeviceFor(Type t) {
			return null;
		}

		/// <summary>
		/// ASCII unless a model overrides it; this default ignores the config argument.
		/// </summary>
		public virtual Encoding PreferredEncoding(Lorletor.Panel.ConfigTransfer.UK.PanelConfig config) {
			return Encoding.ASCII;
		}

		#endregion
		#endregion

		public abstract Type[] SupportedDevices { get; }

		public override string ToString() {
			return TypeName;
		}

        /// <summary>
        /// Empty hook for models to override; Insert does not call it.
        /// </summary>
        public virtual void BeforeInsert(Lorletor.Panel.ConfigTransfer.UK.PanelConfig config) {
            // no default implementation
        }
		#region Database manipulation
		/// <summary>
		/// Creates the panel row from the given site, address and name. The name is also stored as
		/// PanelText, and DayStart and NightStart are set to 0. It then stores the ID from
		/// GetLastUsedID in ID and uses it as the parent key, first for the loop rows and then for
		/// the subclass's component rows. All writes share the same connection and transaction, and
		/// the method returns that ID.
		/// </summary>
		public int Insert(int SiteID, byte addr, string name, IDbConnection db, IDbTransaction tx)
		{
			using (IDbCommand cmd = Lorletor.Utils.Database.CreateCommand("INSERT INTO tblPanel (PanelTypeID, SiteID, Name, Address, PanelText,\r\n" +
									"                                        DayStart, NightStart, memberOfGlobalZones)\r\n" +
									"				VALUES(?, ?, ?, ?, ?, 0, 0, ?)", db, tx)) {
				// The ? placeholders are matched by position, so these AddParameter calls must
				// stay in the same order as the column list; the names are only labels.
				Lorletor.Utils.Database.AddParameter(cmd, "ptype", this.TypeID);
				Lorletor.Utils.Database.AddParameter(cmd, "sid", SiteID);
				Lorletor.Utils.Database.AddParameter(cmd, "name", name);
				Lorletor.Utils.Database.AddParameter(cmd, "netaddr", addr);
				Lorletor.Utils.Database.AddParameter(cmd, "text", name);
                Lorletor.Utils.Database.AddParameter(cmd, "gz", DefaultMemberOfGlobalZones);
				
				cmd.ExecuteNonQuery();
			}

			// Read before insertLoops and InsertComponents run, so no child-row insert comes
			// between the panel insert and this call.
			this.ID = Lorletor.Utils.Database.GetLastUsedID(db, tx);
			insertLoops(ID, db, tx);

			InsertComponents(ID ,db, tx);

			return this.ID;
		}
		/// <summary>
		/// Writes one tblLoop row per loop, numbered 1 to MaxLoops, reusing one command. With
		/// MaxLoops 4 it writes loop numbers 1, 2, 3 and 4; with 0 it writes none.
		/// </summary>
		protected virtual void insertLoops(int panel_id, IDbConnection db, IDbTransaction tx) {
			// add MaxLoops loops for the panel
			using ( IDbCommand cmd = Lorletor.Utils.Database.CreateCommand("INSERT INTO tblLoop(PanelID, LoopNumber) VALUES(?, ?)", db, tx) ) {
				for (int i = 1; i <= this.MaxLoops; i++) {
					Lorletor.Utils.Database.AddParameter(cmd, "pid", panel_id);
					Lorletor.Utils.Database.AddParameter(cmd, "loopno", i);
					cmd.ExecuteNonQuery();
                     // Clearing after each execute leaves only the next iteration's two parameters
                     // on the command; otherwise parameters would pile up and no longer line up
                     // with the two placeholders.
                     cmd.Parameters.Clear();
				}
			}
		}

		/// <summary>
		/// Should overwrite this in derived class to insert all of it's components ...
		/// </summary>
		protected abstract void InsertComponents(int panelID, IDbConnection db, IDbTransaction tx);

		// default implementation is to return an empty list
		public virtual List<Feature> Features() {
			return new List<Feature>();
		}

		#endregion
		#region static methods
		/// <summary>
		/// On the first call, finds every PanelBase implementor, builds each with its parameterless
		/// constructor and keys it by TypeID. For each panel it then builds one device per
		/// SupportedDevices type, through that type's byte[] constructor given a new four-byte
		/// array, and keys it by the device's TypeID. Both maps are then published to the static
		/// fields. Every call returns the cached maps, so all callers share the same panel and
		/// device instances.
		/// </summary>
		public static void sLoadEverything(out Dictionary<int, PanelBase> allPanels, out Dictionary<int, Dictionary<int, Device>> allDevices) {
			if (msAllPanels == null) {
				// create a new one and then try to establish it as the 'master'
				Dictionary<int, PanelBase> newPanels = new Dictionary<int, PanelBase>();
				Dictionary<int, Dictionary<int, Device>> newDevices = new Dictionary<int, Dictionary<int, Device>>();

				Type[] panelTypes = Lorletor.Utils.Reflection.ImplementorsOf(new Type[] { typeof(PanelBase) });
				foreach (Type pt in panelTypes) {
         			PanelBase p = (PanelBase) (pt.GetConstructor(System.Type.EmptyTypes).Invoke(null));
         			
					// If two implementors share a TypeID, only the last one built is kept. Each
					// implementor needs a public parameterless constructor, since GetConstructor
					// returns null otherwise and the Invoke call then fails.
					newPanels[p.TypeID] = p;

					Dictionary<int, Device> dptr = new Dictionary<int, Device>();
					foreach (Type dt in p.SupportedDevices) {
						Device dp = (Device) dt.GetConstructor(new System.Type[] {typeof(byte[])}).Invoke(new object[] {new byte[4] {0, 0, 0, 0}});
						// If devices in one panel's list share a TypeID, only the last one listed
						// is kept.
						dptr[dp.TypeID] = dp;
					}
					newDevices[p.TypeID] = dptr;
				}

				// install them
				Interlocked.Exchange(ref msAllPanels,  newPanels);
				Interlocked.Exchange(ref msAllDevices, newDevices);
			}

			// if we got here, it is established ... time to return ...
			allPanels = msAllPanels;
			allDevices = msAllDevices;
		}
		#endregion
	}
	#endregion
	#region FirePanel
	/// <summary>
	/// Base for fire panels. Devices are FireDevice and there are three panel inputs by default;
	/// InsertComponents adds the Outputs rows, then one tblPanelInputs row per input.
	/// </summary>
	public abstract class FirePanel : PanelBase
    {
		public override Type DeviceType {
			get {return typeof(FireDevice);}
		}
		public override int Inputs
        {
            get { return 3; }            
        }
		/// <summary>
		/// By default, delays run up to 15 minutes in 1-minute steps, which gives 15 steps.
		/// </summary>
		public virtual TimeSpan DelayMax {
			get {return new TimeSpan(0, 15, 0); }
		}
		public virtual TimeSpan DelayGranularity {
            get { return new TimeSpan(0, 1, 0); }
		}
        public virtual string DelayFormatString
        {
            get { return Lorletor.Panel.ConfigTransfer.UK.Properties.Resources.DelayFormatString; }
        }
		/// <summary>
		/// The default pulse-width range is 1 to 15, and both the on and off defaults are 3.
		/// </summary>
		public virtual int PulseWidthMin {
			get {return 1;}
		}
		public virtual int PulseWidthMax {
			get {return 15;}
		}
		public virtual int PulseWidthOnDefault {
			get {return 3;}
		}
		public virtual int PulseWidthOffDefault {
			get {return 3;}
		}
		public abstract Lorletor.Panel.ConfigTransfer.UK.PanelConfig.Panel.OutputTypeID[] Outputs { get; }
		#region Database

		/// <summary>
		/// Writes one tblPanelOutputs row that links the panel to one output type code.
		/// </summary>
		protected void insertOutput(int panelID, int outputType, IDbConnection db, IDbTransaction tx)
		{
			using (IDbCommand cmd = Lorletor.Utils.Database.CreateCommand("INSERT INTO tblPanelOutputs(panelID, panelOutputTypeID) VALUES(?, ?)", db, tx)) {
				Lorletor.Utils.Database.AddParameter(cmd, "pid", panelID);
				Lorletor.Utils.Database.AddParameter(cmd, "o", outputType);
				cmd.ExecuteNonQuery();
			}
		}
		/// <summary>
		/// Writes input rows numbered 1 to Inputs for the panel, each with Fire set and the other
		/// seven flags cleared; with the default of 3 inputs, that gives input types 1, 2 and 3.
		/// Parameters are cleared after each row so the next row's ten values line up with the ten
		/// placeholders.
		/// </summary>
		protected void insertInputs(int panelID, IDbConnection db, IDbTransaction tx) {
			using ( IDbCommand cmd = Lorletor.Utils.Database.CreateCommand("INSERT INTO tblPanelInputs (PanelinputTypeID, PanelID, Fire, Fault, Reset, Silence, PreAlarm, Evacuate, Isolate, DayNight)\r\n" +
										"				VALUES(?, ?, ?, ?, ?, ?, ?, ?, ?, ?)", db, tx) ) {
				for (int i = 1; i <= Inputs; i++) {
					Lorletor.Utils.Database.AddParameter(cmd, "id", i);
					Lorletor.Utils.Database.AddParameter(cmd, "pid", panelID);
					Lorletor.Utils.Database.AddParameter(cmd, "p1", true);
					Lorletor.Utils.Database.AddParameter(cmd, "p2", false);
					Lorletor.Utils.Database.AddParameter(cmd, "p3", false);
					Lorletor.Utils.Database.AddParameter(cmd, "p4", false);
					Lorletor.Utils.Database.AddParameter(cmd, "p5", false);
					Lorletor.Utils.Database.AddParameter(cmd, "p6", false);
					Lorletor.Utils.Database.AddParameter(cmd, "p7", false);
					Lorletor.Utils.Database.AddParameter(cmd, "p8", false);
					cmd.ExecuteNonQuery();
					cmd.Parameters.Clear();
				}
			}
		}
		protected void insertOutputs(int panelID, IDbConnection db, IDbTransaction tx)
		{
			foreach (Lorletor.Panel.ConfigTransfer.UK.PanelConfig.Panel.OutputTypeID ot in Outputs)
			{
				// Each output enum value is narrowed to byte before it is stored as the type code,
				// so its underlying value must lie between 0 and 255 to be stored unchanged.
				byte optype = (byte) ot;
				this.insertOutput(panelID, optype, db, tx);
			}
		}
		/// <summary>
		/// Outputs are inserted before inputs, and both use the panel ID that Insert produced.
		/// </summary>
		protected override void InsertComponents(int panelID, IDbConnection db, IDbTransaction tx) {
			insertOutputs(panelID, db, tx);
			insertInputs(panelID, db, tx);
		}
		#endregion
	}
	#endregion
	#region WiredFirePanel
	/// <summary>
	/// Fixes the device list and the eight panel outputs shared by wired fire panels; TypeID and
	/// the numeric limits are left to the concrete models.
	/// </summary>
	public abstract class WiredFirePanel : FirePanel
    {
		public override Type[] SupportedDevices
		{
			get 
            {

                // Builds a new array on each call, so changing the returned array does not change
                // later results; sLoadEverything builds one prototype device per entry.
                Type[] retval = { typeof(DeviceI.OpticalDetector), 
                          typeof(DeviceI.IonDetector),
                          typeof(DeviceI.HeatDetectorA1R),
                          typeof(DeviceI.OptoHeatDetector),
                          typeof(DeviceI.HeatDetectorBS),
                          typeof(DeviceI.HeatDetectorCS),
                          typeof(DeviceI.CarbonMonoxideDetector), 
                          typeof(DeviceI.Sounder),
                          typeof(DeviceI.ChineeseOutput),
                          typeof(DeviceI.SounderControlUnit), 
                          typeof(DeviceI.VoiceAnnunciator),
                          typeof(DeviceI.IoUnit), 
                          typeof(DeviceI.ManualCallPoint), 
                          typeof(DeviceI.MCIMInput), 
                          typeof(DeviceI.Repeater),
                          typeof(DeviceI.ZoneMonitorUnit), 
                          typeof(DeviceI.BeamDetector),
                          typeof(DeviceI.RFHybridConventional), 
                          typeof(DeviceI.RFHybridAddressable), 
                          typeof(DeviceI.ThirdParty_4to20ma), 
                          typeof(DeviceI.ThirdParty_SP40S),
                          typeof(DeviceI.AssociatedController), 
                          typeof(DeviceI.TechnicalInput),
                          typeof(DeviceI.TechnicalTimer),
                          typeof(DeviceI.NonFireInput),
                          typeof(DeviceI.SupervisorInterface),
                          typeof(DeviceI.ARO), 
                          typeof(DeviceI.OptoSounder), 
                          typeof(DeviceI.OptoHeatSounder), 
                          typeof(DeviceI.HeatA1RSounder), 
                          typeof(DeviceI.HeatBSSounder),
                          typeof(DeviceI.OptoSounderRF), 
                          typeof(DeviceI.OptoHeatSounderRF), 
                          typeof(DeviceI.HeatA1RSounderRF), 
                          typeof(DeviceI.HeatBSSounderRF),
                          typeof(DeviceI.HeatCSSounder)};

                return retval;
            }
		}

		public override Lorletor.Panel.ConfigTransfer.UK.PanelConfig.Panel.OutputTypeID[] Outputs
		{
            get
            {
                // Eight outputs in this order, so InsertComponents writes eight tblPanelOutputs
                // rows for each panel, in this sequence.
                Lorletor.Panel.ConfigTransfer.UK.PanelConfig.Panel.OutputTypeID[] retval =
            {	Lorletor.Panel.ConfigTransfer.UK.PanelConfig.Panel.OutputTypeID.FPE, 
                Lorletor.Panel.ConfigTransfer.UK.PanelConfig.Panel.OutputTypeID.FRE, 
                Lorletor.Panel.ConfigTransfer.UK.PanelConfig.Panel.OutputTypeID.AuxRelay, 
                Lorletor.Panel.ConfigTransfer.UK.PanelConfig.Panel.OutputTypeID.FireBrigade1,
                Lorletor.Panel.ConfigTransfer.UK.PanelConfig.Panel.OutputTypeID.FireBrigade2,
                Lorletor.Panel.ConfigTransfer.UK.PanelConfig.Panel.OutputTypeID.FaultRelay,
                Lorletor.Panel.ConfigTransfer.UK.PanelConfig.Panel.OutputTypeID.Sounder1, 
                Lorletor.Panel.ConfigTransfer.UK.PanelConfig.Panel.OutputTypeID.Sounder2 };


                return retval;
            }
		}
	}
	#endregion
	#region LightingPanel
	/// <summary>
	/// PanelDetails reports LightingPanel as true for any panel that derives from this class.
	/// </summary>
	public abstract class LightingPanel : PanelBase
	{
	}
	#endregion
	#region EC2Panel
	public abstract class LightingPanelEC2 : LightingPanel
	{
		public override Type DeviceType {
			get {return typeof(LightingDeviceEC2);}
		}

		public override int Inputs
		{
			get {return 0;}
		}

		/// <summary>
		/// Writes no component rows, so inserting a lighting panel writes only its tblPanel row and
		/// its loop rows.
		/// </summary>
		protected override void InsertComponents(int panelID, IDbConnection db, IDbTransaction tx) {
		}
	}
	#endregion
	#region EC1Panel
	public abstract class LightingPanelEC1 : LightingPanel
	{
		public override Type DeviceType {
			get {return typeof(LightingDeviceEC1);}
		}

		public override int Inputs
		{
			get {return 0;}
		}
		
		/// <summary>
		/// Writes nothing, as in the EC2 class: no output or input rows are created.
		/// </summary>
		protected override void InsertComponents(int panelID, IDbConnection db, IDbTransaction tx) {
		}
	}
	#endregion
    #region ECO232
    /// <summary>
    /// A concrete model with no loops, zones or devices: every limit is zero except a network size
    /// of 126, SupportedDevices is empty, and insertLoops and InsertComponents are both empty, so
    /// Insert writes only the tblPanel row.
    /// </summary>
    public class Eco232 : PanelBase
    {
		/// <summary>
		/// Public constant because PanelDetails reads a constant named typeID through reflection;
		/// TypeID returns the same value.
		/// </summary>
		public const byte typeID = 255;
        
        public override byte TypeID { get { return Eco232.typeID; } }
        
        public override int Inputs
        {
            get { return 0; }
        }

        public override int MaxZones { get { return 0; } }

        public override int MaxZoneLEDs { get { return 0; } }

        public override int MaxLoops { get { return 0; } }

        public override int MaxLoopDevices { get { return 0; } }

        public override int MaxPreferedLoopDevices { get { return 0; } }
        
        public override int MaxNetworkSize { get { return 126; } }

        public override decimal MaxLoopCurrent { get { return 0.0M; } }

        public override decimal MaxSounderCurrent { get { return 0.0M; } }
        
        public override decimal LoopVoltage
        {
            get { return 0.0M; }
        }

        public override int MaxSoundersPerLoop {
            get { return 0; }
        }

        public override int MaxIOPerLoop {
            get { return 0; }
        }

        public override int MaxZMUSpurDevices {
            get { return 0; }
        }

        public override int ConventionalSounderOutputs {
            get { return 0; }
        }
 
        public override bool SupportLogo {
            get { return false; }
        }
		
		public override System.Drawing.Image Image {
			get { return Lorletor.Panel.ConfigTransfer.UK.Properties.Resources.ECO232_Icon; }
		}

		public override Type DeviceType {
			get { return typeof(DeviceI); }
		}

		/// <summary>
		/// Empty, so sLoadEverything stores an empty device map for this model and PanelDetails
		/// leaves out its DeviceType element.
		/// </summary>
		public override System.Type[] SupportedDevices
		{
			get { return Type.EmptyTypes; }
		}

		protected override void InsertComponents(int panelID, IDbConnection db, IDbTransaction tx) {
		}

		/// <summary>
		/// Writes nothing. With MaxLoops 0, the base loop would also write no rows, but this
		/// override skips creating the command as well.
		/// </summary>
		protected override void insertLoops(int panelID, IDbConnection db, IDbTransaction tx) {
		}
		
	}
	#endregion
}

namespace Lorletor.Panel.ConfigTransfer.UK
{
	/// <summary>
	/// Implementers receive a mode flag plus two lists owned by the caller, one for errors and one
	/// for warnings.
	/// </summary>
	public interface IAmCheckable
	{
		void SanityCheck(bool deMode, List<CheckBase> errors, List<CheckBase> warnings);
	}
}
