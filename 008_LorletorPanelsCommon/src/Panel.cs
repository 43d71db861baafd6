/*
 * Abstract base for panel types. Each subclass reports its capacity limits, feature flags, images
 * and supported device types, while the static members find panel classes by reflection and build
 * instances from a type ID. sLoadPanelType scans implementors of a base type for a TYPEID constant
 * and sLoadPanel constructs the match. Failures follow a Device.FAILACTION choice of null, an
 * Unknown panel or Exception_UnknownPanel. sLoadEverything builds a shared map of every panel and
 * its devices by type ID, and panel constructors apply sMutator so names can be overridden.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using Lorletor.Devices.Common;
using System.Drawing;
using Lorletor.Utils;
using Lorletor.Panels.Common.XML;
using System.Collections;

namespace Lorletor.Panels.Common
{
	public abstract class Panel
	{
		private int mAddress=0;

		public int Address
		{
			get { return mAddress; }
			set { mAddress=value; }
		}

		public static readonly Image IMAGE16 = Properties.Resources.panel16;
		public static readonly Image IMAGE32 = Properties.Resources.panel32;
		public static readonly Image IMAGE50 = Properties.Resources.panel50;
		public static readonly Image IMAGE64 = Properties.Resources.panel64;

		public virtual int MaxPanelTextLength => 25;

		public virtual int MaxDeviceTextLength => 25;

		public virtual int MaxExtraInfoSize => 100;

		public virtual int MaxZoneTextLength => 25;

		public virtual int MaxLoopLength => 2000;

		public virtual int MaxZoneBaseAddress => 0xff00;

		public abstract int TypeID { get; }

		public abstract int MaxZones { get; }

		public abstract int MaxZoneLEDs { get; }

		public abstract int MaxLoops { get; }

		public abstract int MaxLoopDevices { get; }

		public abstract int MaxPreferedLoopDevices { get; }

		public abstract int MaxNetworkSize { get; }

		public abstract int ConventionalSounderOutputs { get; }

		public abstract bool SupportFirmware { get; }

		public abstract bool SupportLogo { get; }

		public abstract bool SupportEventLog { get; }

		public virtual Image Image16 => IMAGE16;

		public virtual Image Image32 => IMAGE32;

		public virtual Image Image50 => IMAGE50;

		public virtual Image Image64 => IMAGE64;

		public virtual bool IsRF => false;

		public virtual bool IsUL => false;

		/// <summary>
		/// Defaults to the inverse of IsRF, so a subclass that sets IsRF to true also turns this
		/// off unless it overrides it too.
		/// </summary>
		public virtual bool AllowGUIToAddOrRemoveDevices => !IsRF;

		public virtual bool SupportIFC => false;

		public virtual bool DefaultMemberOfGlobalZones => true;

		public virtual bool AllowAnyAllocatedDevice => false;

		public virtual Encoding PreferredEncoding()
		{
			return Encoding.ASCII;
		}

		public abstract string TypeName { get; set; }

		public abstract string TypeDescription { get; }

		public virtual bool IsNetPresenceOnly => false;

		public virtual bool IsEditableBySiteInstaller => true;

		public abstract Type[] SupportedDevices { get; }

		public abstract Type DeviceType { get; }

		/// <summary>
		/// Both conversions return the ID unchanged here; a subclass may override them to translate
		/// between the PC's and the panel's device type IDs.
		/// </summary>
		public virtual int ConvertDevTypeIdForSendToPanel(int pcDeviceTypeId) { return pcDeviceTypeId; }

		public virtual int ConvertDevTypeIdForRetrFromPanel(int panelDeviceTypeId) { return panelDeviceTypeId; }

		public virtual Type GetProxyDeviceFor(Type t) { return null; }

		public override string ToString()
		{
			return TypeName;
		}

		public abstract string SupportedDevicesFamilyID { get; }

		public virtual ASPECT[] DoesNotSupportAspects => new ASPECT[0];

		/// <summary>
		/// Keeps the entries of prods.Panels whose DeviceType equals this panel's TypeID, in their
		/// original order. No match gives an empty array.
		/// </summary>
		public virtual XMLPanelProductOld[] Products(XMLPanelProductsOld prods)
		{
			var res = new List<XMLPanelProductOld>();
			foreach(var p in prods.Panels)
				if(p.DeviceType == TypeID)
					res.Add(p);
			return res.ToArray();
		}

		public virtual Panel CreateNew()
		{
			// Uses the runtime type, so a subclass gets a new instance of itself. Returns null
			// when that type has no public parameterless constructor.
			return GetType().GetConstructor(Type.EmptyTypes)?.Invoke(null) as Panel;
		}

		/// <summary>
		/// Both maps are filled once by sLoadEverything and then handed to every caller.
		/// </summary>
		static Dictionary<int, Panel> msAllPanels = null;
		static Dictionary<int, Dictionary<int, Device>> msAllDevices = null;

		public static void sLoadEverything(out Dictionary<int, Panel> allPanels, out Dictionary<int, Dictionary<int, Device>> allDevices)
		{
			// Maps are built in locals and published only after every panel and device has been
			// created. A throw partway through therefore leaves msAllPanels null, and the next
			// call rebuilds from scratch.
			if(msAllPanels == null)
			{
				var allP = new Dictionary<int, Panel>();
				var allD = new Dictionary<int, Dictionary<int, Device>>();
				foreach(var pt in Reflection.ImplementorsOf(new[] { typeof(Panel) }))
				{
					var p = (Panel)pt.GetConstructor(Type.EmptyTypes).Invoke(null);
					// A later panel with the same TypeID replaces an earlier one, and the same
					// holds for devices with equal TypeID within one panel.
					allP[p.TypeID] = p;
					var deviceMap = new Dictionary<int, Device>();
					foreach(var dt in p.SupportedDevices)
					{
						var d = Device.sCreateFromDeviceType(dt, Device.FAILACTION.THROW);
						deviceMap[d.TypeID] = d;
					}
					allD[p.TypeID] = deviceMap;
				}
				Interlocked.Exchange(ref msAllPanels, allP);
				Interlocked.Exchange(ref msAllDevices, allD);
			}
			allPanels = msAllPanels;
			allDevices = msAllDevices;
		}

		/// <summary>
		/// Lazy iterator: each enumeration reflects again and constructs fresh instances, so
		/// objects are not shared between passes.
		/// </summary>
		public static IEnumerable<Panel> sLoadPanels(Type baseType, bool includeNetPresenses, bool includeNonEditable)
		{
			// This explicit Ec0232 skips the editability filter. An Ec0232 found by the scan must
			// still pass both checks below.
			if(includeNetPresenses)
				yield return new Ec0232();
			foreach(var pt in Reflection.ImplementorsOf(new[] { baseType }))
			{
				var p = (Panel)pt.GetConstructor(Type.EmptyTypes).Invoke(null);
				if(p.IsNetPresenceOnly && !includeNetPresenses)
					continue;
				if(!p.IsEditableBySiteInstaller && !includeNonEditable)
					continue;
				yield return p;
			}
		}


		public static IEnumerable<Type> sLoadPanelsType(Type baseType)
		{
			return Reflection.ImplementorsOf(new[] { baseType });
		}


		public class Exception_UnknownPanel : Exception
		{
			public Exception_UnknownPanel(Exception inner) : base(Translations.Format(Properties.Resources.UnknownPanel), inner) {}
		}

		public static Type sLoadPanelType(Type baseType, int typeID, Device.FAILACTION failAction)
		{
			// 0xff equals Ec0232.TYPEID (255) and is answered without reflection.
			if(typeID == 0xff)
				return typeof(Ec0232);

			foreach(var t in Reflection.ImplementorsOf(new[] { baseType }))
			{
				try
				{
					// GetRawConstantValue reads a const field's literal and throws for a non-const
					// field. That case, a non-int value and any other failure all fall into the
					// empty catch, which skips the type.
					var tvFI = t.GetField(@"TYPEID");
					var tv = tvFI == null ? null : tvFI.GetRawConstantValue();
					if(tv != null && (int)tv == typeID)
						return t;
				}
				catch {}
			}

			switch (failAction)
			{
				case Device.FAILACTION.NULL:
					return null;
				case Device.FAILACTION.UNKNOWN:
					// The Unknown type's parameterless constructor gives TypeID 0, not the
					// requested ID.
					return typeof(Unknown);
				default:
					throw new Exception_UnknownPanel(null);
			}
		}

		public static Panel sLoadPanel(Type baseType, int typeID, Device.FAILACTION failAction)
		{
			// The lookup uses NULL so that a missing type reaches the failAction switch below.
			// There, UNKNOWN yields Unknown(typeID), which keeps the requested ID.
			var panelType = sLoadPanelType(baseType, typeID, Device.FAILACTION.NULL);
			if(panelType != null)
				try
				{
					return (Panel)panelType.GetConstructor(Type.EmptyTypes).Invoke(null);
				}
				catch(Exception x)
				{
					switch (failAction)
					{
						case Device.FAILACTION.NULL:
							return null;
						case Device.FAILACTION.UNKNOWN:
							return new Unknown(typeID);
						default:
							// The constructor's failure is kept as the inner exception. The
							// not-found path below passes none.
							throw new Exception_UnknownPanel(x);
					}
				}

			switch (failAction)
			{
				case Device.FAILACTION.NULL:
					return null;
				case Device.FAILACTION.UNKNOWN:
					return new Unknown(typeID);
				default:
					throw new Exception_UnknownPanel(null);
			}
		}

		public const string SUPPORTEDDEVICETYPE_NONE = @"None";

		/// <summary>
		/// Starts with a mutator holding no mutations; the Ec0232 and Unknown constructors call
		/// sMutator.ApplyTo on themselves.
		/// </summary>
		static ThreadValue<Mutator> msMutator = new ThreadValue<Mutator>(new Mutator(new Mutation[0]));
		public static Mutator sMutator { get => msMutator.Value; set => msMutator.Value = value; }
	}
}
