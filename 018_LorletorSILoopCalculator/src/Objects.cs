/*
 * Defines the product record that XmlSerializer reads and writes, its per-brand ID entries, and
 * the type and alarm enumerations. Static helpers group TYPE values into sets, and
 * sCreateNoProducts builds an entry that represents no product.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

using Lorletor.SI.LoopCalculator.Properties;


namespace Lorletor.SI.LoopCalculator
{
	public class OrderProductId
	{
		[XmlAttribute("Company")]
		public string Company { get; set; }

		[XmlAttribute("Id")]
		public string ProductId { get; set; }
	}

	public class OrderProduct
	{
		[XmlElement]
		public string ID = string.Empty;

		[XmlElement]
		public string ProductID = string.Empty;

		/// <summary>
		/// Not serialized, so a product loaded from XML always has an empty CustomID and IsCustom
		/// is false.
		/// </summary>
		[XmlIgnore]
		public string CustomID = string.Empty;

		/// <summary>
		/// Serialized as repeated BrandedProductId elements directly inside the product, with no
		/// wrapping element.
		/// </summary>
		[XmlElement("BrandedProductId")]
		public OrderProductId[] ProductIDs { get; set; }

		[XmlElement]
		public string Name = string.Empty;

		[XmlElement]
		public string FullDescription = string.Empty;

		[XmlIgnore]
		public virtual string FullName					{ get { return Name; } }

		[XmlIgnore]
		public virtual string ProductIDAndFullName		{ get { return ProductID + " " + FullName; } }

		/// <summary>
		/// Resolution order: a non-empty CustomID wins. Otherwise a Category with an empty ID gets
		/// a key built from a fixed prefix plus Name, so blank-ID categories with different names
		/// still get distinct keys. Otherwise ID is returned.
		/// </summary>
		[XmlIgnore]
		public virtual string TrueID		{
			get
			{
				if (IsCustom)
				{ return CustomID; }

				if(Type == TYPE.Category && string.IsNullOrEmpty(ID))
				{ return "[CAT]190710-" + Name; }

				return ID;
			}
		}
		
		[XmlIgnore]
		public bool IsCustom { get { return !string.IsNullOrEmpty(CustomID); } }

		[XmlElement]
		public bool Enabled = true;

		[XmlElement]
		public OrderProduct.TYPE Type;

		/// <summary>
		/// Written as a TypeIDs element holding one ID child per value.
		/// </summary>
		[XmlArrayItem("ID")]
		public List<int> TypeIDs = new List<int>();

		[XmlElement]
		public decimal CurrentIdle;

		[XmlElement]
		public decimal CurrentAlarmLow;

		[XmlElement]
		public decimal CurrentAlarmMed;

		[XmlElement]
		public decimal CurrentAlarmHigh;		
		
		[XmlElement]
		public decimal CurrentLEDExtra;

		[XmlElement]
		public int Loops;

		[XmlElement]
		public decimal PanelBatteryAH;

		[XmlElement]
		public decimal MaxLoopCurrent;

		[XmlElement]
		public decimal LoopSignalCurrent;

		[XmlElement]
		public decimal LowWarningPercent;

		[XmlElement]
		public decimal HighWarningPercent;

		[XmlElement]
		public decimal CurrentMarkUp;

		[XmlElement]
		public decimal MaxVoltDrop;

		[XmlElement]
		public int MaxLoopDevices;

		[XmlElement]
		public int MaxLoopSounders;

		[XmlElement]
		public int MaxLoopIOs;

		[XmlElement]
		public int MaxLoopSounderIOsCombined;

		[XmlElement]
		public int MaxZMUDevices;

		[XmlElement]
		public decimal MaxConvSounderCurrent = 0;

		[XmlElement]
		public int MaxLoopLength = 0;


		public override string ToString()
		{
			return ProductIDAndFullName;
		}

		public static bool sIsLoopPresence(TYPE type)
		{
			return type == TYPE.AddressableDevice;
		}

		public static bool sIsLoopCountable(TYPE type)
		{
			return type == TYPE.AddressableDevice;
		}
				
		public static bool sIsPanelPowered(TYPE type)
		{
			return type == TYPE.AuxBoard || type == TYPE.ConventionalSounder;
		}

		public enum TYPE
		{
			Category,
			Panel,
			AddressableDevice,
			ConventionalSounder,
			ConventionalDetector,
			AuxBoard,
			ConventionalCallPoint,

			/// <summary>
			/// Given an explicit value apart from the others. The CSV importer gives this type to
			/// comment rows and then drops them.
			/// </summary>
			NA = 100,
		}

		public enum ALARM
		{
			Low,
			Med,
			High,
		}

		/// <summary>
		/// Builds an entry named by the NoProduct resource, with ID and ProductID both "NA".
		/// TypeIDs holds typeID alone when one is given, and is empty otherwise.
		/// </summary>
		public static OrderProduct sCreateNoProducts(TYPE type, int? typeID)
		{
			OrderProduct p = new OrderProduct();
			p.Name = Resources.NoProduct;
            p.ID = "NA";
            p.ProductID = "NA";
            p.Type = type;
			p.TypeIDs = typeID.HasValue ? new List<int>(new int[] {typeID.Value }) : new List<int>();
			return p;
		}
	}
}
