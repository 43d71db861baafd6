/*
 * Builds a scrolling results view for a quote and recalculates it. For each quote panel it creates
 * one panel-stats control and one loop-stats control per loop, and stacks them under a quotation
 * control. Each loop calculator gets a device list from GenerateLoopDevices. That method places
 * configured addressable devices at their own addresses, fills the gaps from the remaining product
 * quantities and shares out unassigned cable length. Its results are cached per location until
 * Reset. Assigning Settings runs CreateResults, which ends in UpdateResults. Expand and collapse
 * changes are written back into the settings objects through a control-to-settings map.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Lorletor.Devices.Common;
using Lorletor.Panels.Common;
using Lorletor.SI.LoopCalculator;
using Lorletor.Utils;
using Panel = Lorletor.Panels.Common.Panel;
using Device = Lorletor.SI.LoopCalculator.Device;

namespace LoopCalculator
{
    public class UCResults : UserControl
    {
        /// <summary>
        /// Pairs one panel-stats control with its loop-stats controls. CreateResults adds the loops
        /// in the same order as the quote panel's Loops, and xCalculatePanel relies on that order
        /// when it matches them by index.
        /// </summary>
        public class PanelSet
        {
            public readonly PnlPanelStats Panel;
            public readonly List<PnlLoopStats> Loops;


            public PanelSet(string name, Panel pb)
            {
                // The calculation model is named with the location text. CreateResults adds its
                // Loop objects afterwards.
                Panel = new PnlPanelStats(true, new Lorletor.SI.LoopCalculator.Panel(name, pb));
				Loops = new List<PnlLoopStats>();
            }
        }

        public class GeneratedDevice
        {
            public OrderProduct OrderProduct { get; set; }
        }
        public class GeneratedConvDetector : GeneratedDevice
        {
            public QuoteSettings.SubDevice Settings { get; set; }
        }
        /// <summary>
        /// One device placed at a loop address. The constructor starts both spur lists empty and
        /// the volume at Low, so entries for non-sounders still carry a defined volume.
        /// </summary>
        public class GeneratedAddressable : GeneratedDevice
        {
            public GeneratedAddressable() {
                ZMUDevicesDet = new List<GeneratedConvDetector>();
                ZMUDevicesMCP = new List<GeneratedConvDetector>();
                SounderVolume = QuoteSettings.VOLUME.Low;
            }

            /// <summary>
            /// Settings stays null for devices filled from product quantities rather than from a
            /// configured device. The ZMU spur fields are set only when Device is an IZMUType.
            /// </summary>
            public int Address { get; set; }
            public Lorletor.Devices.Common.Device Device { get; set; }
            public List<GeneratedConvDetector> ZMUDevicesDet { get; set; }
            public List<GeneratedConvDetector> ZMUDevicesMCP { get; set; }
            public int ZMUSpurLengthDet { get; set; }
            public int ZMUSpurDevicesInAlarmDet { get; set; }
            public int ZMUSpurLengthMCP { get; set; }
            public int ZMUSpurDevicesInAlarmMCP { get; set; }
            public QuoteSettings.Device Settings { get; set; }
            public QuoteSettings.Loop LoopSettings { get; set; }
            public int LengthToNext { get; set; }
            public bool IsSounder { get; set; }
            public QuoteSettings.VOLUME SounderVolume { get; set; }
        }

        /// <summary>
        /// Holds one product's quantity for a location, cloned so that the placement code can
        /// subtract from it without touching the quote.
        /// </summary>
        public class ProductGroup
        {
            public QuoteSettings.Product Product { get; set; }
            public OrderProduct OrderProduct { get; set; }
            public Lorletor.Devices.Common.Device Device { get; set; }
            public QuoteSettings.VolumeQuantity Quantity { get; set; }
        }

        public const string ZMU_DEFAULT_ID = "CZMU352";

        private QuoteSettings mSettings;
        private List<PanelSet> mPanels = new List<PanelSet>();
        private PnlQuotation mQuotation;
        /// <summary>
        /// Maps each result control to the object that stores its expanded state: the QuoteSettings
        /// itself, a QuoteSettings.Panel or a QuoteSettings.Loop.
        /// </summary>
        private Dictionary<Control, object> mPanelToSettingsMap = new Dictionary<Control, object>();
        /// <summary>
        /// Write-only. Every assignment rebuilds all result controls, even when the same object is
        /// assigned again.
        /// </summary>
        public QuoteSettings Settings
		{
			set
			{
                mSettings = value;
                CreateResults();
            }
		}
        public List<PanelSet> PanelSets { get { return mPanels; } }

        public UCResults()
		{
			InitializeComponent();
		}

        /// <summary>
        /// Spur length given to generated ZMU devices as a share of the loop's total length. For
        /// example, a LengthTotal of 301 gives (int)150.5 = 150.
        /// </summary>
        public const decimal SPUR_LENGTH_FACTOR = 0.5M;
        /// <summary>
        /// Caches the generated devices per loop location, keyed by location.CombinedValue.
        /// </summary>
        public class GenerateSettingsCache
        {
            /// <summary>
            /// On the first call for a location the devices are generated and stored. ToArray runs
            /// the whole generator at that point, including its writes back into the device and
            /// loop settings. Later calls return the stored array even if the settings have
            /// changed, so callers must Reset the location after an edit.
            /// </summary>
            public IEnumerable<GeneratedAddressable> GenerateLoopDevices(Panel panelBase, QuoteSettings settings, QuoteSettings.PanelLoopLocation location, QuoteSettings.Panel panel, QuoteSettings.Loop loop)
			{
                GeneratedAddressable[] rValue;
                if (!mCachedGenerated.TryGetValue(location.CombinedValue, out rValue))
                    mCachedGenerated[location.CombinedValue] = rValue = xGenerateLoopDevices(panelBase, settings, location, panel, loop).ToArray();

				return rValue;
			}

			/// <summary>
			/// A loop location drops only its own entry. A null or non-loop location discards the
			/// whole cache.
			/// </summary>
			public void Reset(QuoteSettings.PanelLoopLocation location)
			{
                if (location?.IsLoop == true)
                    mCachedGenerated.Remove(location.CombinedValue);
				else
				    mCachedGenerated = new Dictionary<int, GeneratedAddressable[]>();
			}

	        /// <summary>
	        /// Works in four steps: place the configured devices, fill the address gaps with the
	        /// remaining product quantities, share out cable length, then copy any non-fixed
	        /// lengths and volumes back into the device settings.
	        /// </summary>
	        private IEnumerable<GeneratedAddressable> xGenerateLoopDevices(Panel panelBase, QuoteSettings settings, QuoteSettings.PanelLoopLocation location, QuoteSettings.Panel panel, QuoteSettings.Loop loop)
	        {
	            // [Address, Device]
	            SortedList<int, GeneratedAddressable> rValue = new SortedList<int, GeneratedAddressable>();

	            // [Product, ListOfDevicesOfProduct]
	            Dictionary<string, ProductGroup> products = new Dictionary<string, ProductGroup>();
	            // Only products with a quantity at this location whose first type ID fits in a
	            // byte and resolves to a device for the panel's device type are grouped. If two
	            // products share a TrueID, the later one overwrites the earlier.
	            foreach (QuoteSettings.Product prod in settings.Products)
		        {
		            var qs = prod.GetQuantityVolumes(location);
		            if (qs.Total > 0)
				    {
                        OrderProduct op; Program.ProductsByID.TryGetValue(prod.TrueID, out op);
                        if (op != null && op.TypeIDs.FirstOrDefault() <= 255)
				        {
			                Lorletor.Devices.Common.Device dev = Program.sGetDevice((byte)op.TypeIDs.FirstOrDefault(), panelBase.DeviceType);
		                    if (dev != null)
				        	    products[op.TrueID] = new ProductGroup
					            {
						        	Product = prod.Clone() as QuoteSettings.Product,
				                    Device = dev,
					            	OrderProduct = op,
							        Quantity = qs.Clone() as QuoteSettings.VolumeQuantity
					            };
				        }
				    }
				}

                // Populate the addressable devices first
                foreach (QuoteSettings.Device dev in loop.Devices)
				{
                    OrderProduct op = null;
                    // Configured devices are placed first. If two of them share an address, the
                    // first keeps it and the second is dropped.
                    if (Program.ProductsByID.TryGetValue(dev.ID, out op) && op.TypeIDs.FirstOrDefault() <= 255)
		            {
						Lorletor.Devices.Common.Device device = null;
						if ((device = Program.sGetDevice((byte)op.TypeIDs.FirstOrDefault(), panelBase.DeviceType)) != null &&
							!rValue.ContainsKey(dev.Address))
						{
							GeneratedAddressable di = new GeneratedAddressable()
							{
								Address = dev.Address,
								Device = device,
								Settings = dev,
								LoopSettings = loop,
								OrderProduct = op,
								LengthToNext = dev.UseLengthToNext ? dev.LengthToNext : 0,
								IsSounder = device is ISounderType,
						        SounderVolume = dev.UseVolume ? dev.Volume : loop.Volume
							};

						    // Each placed device uses up one unit of its product group. A sounder
						    // takes the unit from its own volume bucket, and if that adjustment
						    // reports false it takes it from the unspecified bucket instead.
						    rValue[dev.Address] = di;
                            ProductGroup pg;
						    if (products.TryGetValue(op.TrueID, out pg))
                            {
                                QuoteSettings.VOLUME? volume = di.IsSounder ? di.SounderVolume : (QuoteSettings.VOLUME?)null;
                                if (!pg.Quantity.AdjustValue(volume, -1) && volume.HasValue)
                                    pg.Quantity.AdjustValue(null, -1);
                            }

							// For a ZMU, each sub-device entry expands to Quantity copies.
							// Conventional detectors go to the detector spur and call points to
							// the call-point spur, and other types are not added. The whole
							// quantity is then subtracted from that sub-product's group.
							if (device is IZMUType)
							{
								di.ZMUSpurLengthDet = dev.ZMUCableLengthDet;
								di.ZMUSpurLengthMCP = dev.ZMUCableLengthMCP;

								di.ZMUSpurDevicesInAlarmDet = dev.ZMUDevicesInAlarmDet;
								di.ZMUSpurDevicesInAlarmMCP = dev.ZMUDevicesInAlarmMCP;

								foreach (QuoteSettings.SubDevice subDev in dev.ZMUDevices)
								{
									OrderProduct subOp;
									if (Program.ProductsByID.TryGetValue(subDev.ID, out subOp))
									{
										for (int i = 0; i < subDev.Quantity; ++i)
										{
											GeneratedConvDetector di2 = new GeneratedConvDetector()
											{
												OrderProduct = subOp,
												Settings = subDev
											};

											switch (subOp.Type)
											{
												case OrderProduct.TYPE.ConventionalDetector: di.ZMUDevicesDet.Add(di2); break;
												case OrderProduct.TYPE.ConventionalCallPoint: di.ZMUDevicesMCP.Add(di2); break;
											}
										}

                                        ProductGroup subPg;
										if (products.TryGetValue(subOp.TrueID, out subPg))
											subPg.Quantity.AdjustValue(null, -subDev.Quantity);
									}
								}
							}
						}
					}
				}

                // Next populate the remaining devices.  Fill in as many gaps in the addresses as possible first.
                int lastAddrUsed = 1;

                // Only addressable products with some quantity left are auto-placed.
                foreach (ProductGroup group in products.Values.Where(r => r.OrderProduct.Type == OrderProduct.TYPE.AddressableDevice && r.Quantity.Total > 0))
                {
                    // Round i emits one device for each volume bucket whose count exceeds i. With
                    // Low=2, High=1, Any=1 and Highest=2, round 0 gives Low, High and the loop's
                    // volume, and round 1 gives Low.
                    int highCount = group.Quantity.Highest;
                    for (int i = 0; i < highCount; ++i)
			        {
                        for (int j = 0; j < 4; ++j)
                        {
                            QuoteSettings.VOLUME? vol = null;
                            switch (j)
                            {
                                case 0: if (group.Quantity.Low > i) vol = QuoteSettings.VOLUME.Low; break;
                                case 1: if (group.Quantity.Medium > i) vol = QuoteSettings.VOLUME.Medium; break;
                                case 2: if (group.Quantity.High > i) vol = QuoteSettings.VOLUME.High; break;
                                case 3: if (group.Quantity.Any > i) vol = loop.Volume; break;
                            }

                            if (vol == null)
                                continue;

                            // lastAddrUsed only moves forward and is shared by all groups, so the
                            // lowest free addresses fill first. With configured devices at 1, 2
                            // and 4, generated devices get 3, 5, 6 and so on. No upper address
                            // limit is applied here.
                            while (rValue.ContainsKey(lastAddrUsed))
                                ++lastAddrUsed;

						    GeneratedAddressable di = new GeneratedAddressable()
					        {
						        Address = lastAddrUsed++,
						        Device = group.Device,
						        OrderProduct = group.OrderProduct,
						        Settings = null,
						        LoopSettings = loop,
						        IsSounder = group.Device is ISounderType,
                                SounderVolume = vol.Value
					        };

					        rValue[di.Address] = di;

					        if (group.Device is IZMUType)
					        {
						        // Generated ZMUs have no spur settings, so both spurs default to
						        // half the loop length.
						        di.ZMUSpurLengthDet = (int)(loop.LengthTotal * SPUR_LENGTH_FACTOR);
						        di.ZMUSpurLengthMCP = (int)(loop.LengthTotal * SPUR_LENGTH_FACTOR);
					        }
						}
					}
                }

			// Re-distribute the length if necessary
			GeneratedAddressable lastGroup = rValue.Values.LastOrDefault();
			// The last device by address gets the cable run back to the panel, which replaces any
			// length it had.
			if (lastGroup != null)
				lastGroup.LengthToNext = loop.LengthToEnd;

			// Calculate the existing addressed device range
			int existingDevLength = rValue.Values.Where(r => r != lastGroup).Sum(r => r.LengthToNext);

			// Calculate the total range extra range of the loop
			int extraRangeOfLoop = loop.LengthTotal - loop.LengthToStart - loop.LengthToEnd;
			// Counts the non-last devices that still have no length. A configured length of zero
			// counts as well.
			int groupsZeroLengthToNext = rValue.Values.Count(r => r.LengthToNext == 0 && r != lastGroup);

			// Example: LengthTotal 500, LengthToStart 50, LengthToEnd 50 and 100 already assigned
			// leaves 300 to share.
			int extraLengthOfLoop = extraRangeOfLoop - existingDevLength;
			int remainder = 0;

			// Divide up the extra range by the number of devices with a default 0 length
			if (extraLengthOfLoop > 0 && groupsZeroLengthToNext > 0)
			{
				// Example: 302 shared over 3 devices gives 100 each with a remainder of 2. The
				// first two devices in address order then get 101.
				int increments = extraLengthOfLoop / groupsZeroLengthToNext;
				int incrementTotal = increments * groupsZeroLengthToNext;
				remainder = extraLengthOfLoop - incrementTotal;

		        foreach (GeneratedAddressable devGroup in rValue.Values.Where(r => r.LengthToNext == 0 && r != lastGroup))
                {
					devGroup.LengthToNext = increments;
					if (remainder > 0)
			        {
						--remainder;
						++devGroup.LengthToNext;
					}
		        }
			}

			// Finally update the last device with any remainder
			if (remainder > 0 && lastGroup != null)
				lastGroup.LengthToNext += remainder;

			// Update any settings
			foreach (GeneratedAddressable di in rValue.Values)
			{
				// Writes the computed length and the loop volume into the quote's device settings
				// unless the user fixed them, so the quote is changed by generation.
				if (di.Settings != null)
				{
					if (!di.Settings.UseLengthToNext)
						di.Settings.LengthToNext = di.LengthToNext;
					if (!di.Settings.UseVolume)
						di.Settings.Volume = loop.Volume;
				}
			}

            // Update any setting for the loop
            if (lastGroup?.Settings?.UseLengthToNext == true)
		        loop.LengthToEnd = lastGroup.Settings.LengthToNext;

	        // The values come back in ascending address order, because SortedList keeps its keys
	        // sorted.
	        return rValue.Values;
    	}

		    private Dictionary<int, GeneratedAddressable[]> mCachedGenerated = new Dictionary<int, GeneratedAddressable[]>();
        }

		/// <summary>
		/// Rebuilds all result controls. The quotation comes first, then each panel followed by its
		/// loops, each stacked below the last. The method finishes by recalculating.
		/// </summary>
		public void CreateResults()
		{
            xClearPanels();

            if (mSettings == null)
                return;

            // Vertical position for the next control. xAddPanel moves it down past each added
            // control.
            int topPos = 2;

            // The quotation heads the results; its expanded state is kept in the quote itself.
            mQuotation = new PnlQuotation(true);
            mQuotation.OnHeightChange += OnPanelHeightChange;
            mQuotation.Expanded = mSettings.QuoteExpanded;
            mPanelToSettingsMap[mQuotation] = mSettings;
            xAddPanel(mQuotation, ref topPos);
            foreach (QuoteSettings.Panel p in mSettings.Panels)
            {
                OrderProduct panelProd;
			    Panel panelBase;
				// A panel whose product or panel type is unknown gets no controls. mPanels then
				// has fewer entries than the quote's panels, and UpdateResults does nothing.
				if (Program.ProductsByID.TryGetValue(p.ID, out panelProd) &&
					panelProd != null &&
					Program.PanelTypes.TryGetValue(panelProd.TypeIDs.FirstOrDefault(), out panelBase) &&
					panelBase != null)
				{
					QuoteSettings.PanelLoopLocation pl = new QuoteSettings.PanelLoopLocation(p.Number);
					PanelSet panel = new PanelSet(pl.ToString(), panelBase);
					mPanels.Add(panel);

					panel.Panel.Title = pl.ToString();
					panel.Panel.OnHeightChange += OnPanelHeightChange;
					panel.Panel.Expanded = p.Expanded;
					mPanelToSettingsMap[panel.Panel] = p;
					xAddPanel(panel.Panel, ref topPos);

					foreach (QuoteSettings.Loop l in p.Loops)
					{
						// Each quote loop gets a calculator Loop, added to the panel model, and a
						// stats control that shows it.
						Loop l2 = new Loop(l.Number);
						panel.Panel.PanelSettings.Loops.Add(l2);

						PnlLoopStats loopPnl = new PnlLoopStats(true, panel.Panel.PanelSettings, l2);
						loopPnl.Title = new QuoteSettings.PanelLoopLocation(p.Number, l.Number).ToString();
						loopPnl.OnHeightChange += OnPanelHeightChange;
						loopPnl.Expanded = l.Expanded;
						panel.Loops.Add(loopPnl);
						mPanelToSettingsMap[loopPnl] = l;

						xAddPanel(loopPnl, ref topPos);
					}
				}
            }

            UpdateResults();
		}

		/// <summary>
		/// Recalculates each panel against the quote panel at the same index. It returns early when
		/// the counts differ, because the index pairing would then be wrong.
		/// </summary>
		public void UpdateResults()
		{
            if (mSettings == null ||
                mSettings.Panels.Count != mPanels.Count)
                return;

            for (int i = 0; i < mPanels.Count; ++i)
                xCalculatePanel(mPanels[i], mSettings, mSettings.Panels[i]);

            if (mQuotation != null)
                mQuotation.BuyDiscount = mSettings.Setup.BuyDiscount;
        }

        /// <summary>
        /// The controls are copied with ToList before disposal, because disposing a control removes
        /// it from its parent's Controls collection and would otherwise change the collection
        /// during the loop.
        /// </summary>
        private void xClearPanels()
        {
            mPanels.Clear();
            mPanelToSettingsMap.Clear();

            foreach (var control in pnlResults.Controls.Cast<Control>().ToList())
                control.Dispose();

            pnlResults.Controls.Clear();
        }

        /// <summary>
        /// Stretches the control across the results area with a 3 px margin on each side. Example:
        /// topPos 2 and a height of 100 leave the next control at 106 (2 + 100 + 4).
        /// </summary>
        private void xAddPanel(UserControl panel, ref int topPos)
        {
            panel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            panel.Left = 3;
            panel.Top = topPos;
            panel.Width = pnlResults.ClientSize.Width - 6;
            pnlResults.Controls.Add(panel);

            topPos += panel.Height + 4;
        }

        /// <summary>
        /// Copies the panel product's loop limits into the calculator loop, then rebuilds its
        /// device list from the generated devices. Each ZMU's detectors go on spur index 0 and its
        /// call points on spur index 1.
        /// </summary>
        private void xPopulateLoop(OrderProduct panelProd, PanelSet set, Loop calc, QuoteSettings settings, QuoteSettings.PanelLoopLocation location, QuoteSettings.Panel panel, QuoteSettings.Loop loop)
        {
            calc.LEDsIlluminated = loop.LEDsOn;
            calc.CableType = loop.Cable;
            calc.LoopSignalCurrent = panelProd.LoopSignalCurrent;
            calc.CurrentMarkUp = panelProd.CurrentMarkUp;
            calc.LowWarningPercent = panelProd.LowWarningPercent;
            calc.HighWarningPercent = panelProd.HighWarningPercent;
            calc.MaxVoltDrop = panelProd.MaxVoltDrop;
            calc.MaxDevices = panelProd.MaxLoopDevices;
            calc.MaxSounders = panelProd.MaxLoopSounders;
            calc.MaxIOs = panelProd.MaxLoopIOs;
            calc.MaxSounderIOs = panelProd.MaxLoopSounderIOsCombined;
            calc.MaxZMUDevices = panelProd.MaxZMUDevices;

            calc.Devices.Clear();
            // Reads PanelSettings.PanelBase before xCalculatePanel assigns it for this pass.
            foreach (GeneratedAddressable device in Program.DeviceGen.GenerateLoopDevices(set.Panel.PanelSettings.PanelBase, settings, location, panel, loop))
            {
                Device calcDev = new Device(device.Address, device.OrderProduct.TypeIDs.FirstOrDefault());
                calcDev.Count = 1;
                calcDev.IsSounder = device.Device is ISounderType;
                calcDev.IsIO = device.Device is IIOType;
                calcDev.IsZMU = device.Device is IZMUType;
                QuoteSettings.Device.Populate(device.OrderProduct, 0, 28M, loop, device.Settings, calcDev, device.SounderVolume);
                calcDev.TypeDesc = device.Device.DeviceTypeName;
                calcDev.ProductDesc = device.OrderProduct.ProductIDAndFullName;
                calcDev.LengthToNext = device.LengthToNext;
                calc.Devices.Add(calcDev);

                if (device.Device is IZMUType)
                {
                    calcDev.SpurCableLength0 = device.ZMUSpurLengthDet;
                    calcDev.SpurDevicesInAlarm0 = device.ZMUSpurDevicesInAlarmDet;

                    calcDev.SpurCableLength1 = device.ZMUSpurLengthMCP;
                    calcDev.SpurDevicesInAlarm1 = device.ZMUSpurDevicesInAlarmMCP;

                    foreach (GeneratedConvDetector subDev in device.ZMUDevicesDet)
                    {
                        Device subCalcDev = new Device
						{
							Count = 1,
							SpurCableIndex = 0
						};

						QuoteSettings.SubDevice.Populate(subDev.OrderProduct, 0, 28M, loop, subDev.Settings, subCalcDev);
						calcDev.SpurDevices.Add(subCalcDev);
					}

                    foreach (GeneratedConvDetector subDev in device.ZMUDevicesMCP)
                    {
                        Device subCalcDev = new Device
						{
							Count = 1,
							SpurCableIndex = 1
						};

						QuoteSettings.SubDevice.Populate(subDev.OrderProduct, 0, 28M, loop, subDev.Settings, subCalcDev);
						calcDev.SpurDevices.Add(subCalcDev);
					}
                }
            }

            // A loop with no devices treats its whole length as the run to the first device.
            calc.LengthToFirst = calc.Devices.Count == 0 ? loop.LengthTotal : loop.LengthToStart;
		}

        /// <summary>
        /// Uses quantities at the panel-level location, with no loop. Conventional sounders and aux
        /// boards become panel entries whose Count is the total quantity and whose alarm current is
        /// the product's CurrentAlarmLow. Other product types are ignored here.
        /// </summary>
        private void xPopulateSoundersAndAux(PanelSet set, QuoteSettings settings, QuoteSettings.Panel panel)
        {
            set.Panel.PanelSettings.ConvSounders.Clear();
            set.Panel.PanelSettings.AuxBoards.Clear();

			QuoteSettings.PanelLoopLocation location = new QuoteSettings.PanelLoopLocation(panel.Number);
            foreach (QuoteSettings.Product prod in settings.Products)
            {
				QuoteSettings.VolumeQuantity qs = prod.GetQuantityVolumes(location);
                if (qs.Total > 0)
                {
                    OrderProduct op = null;
                    if (Program.ProductsByID.TryGetValue(prod.TrueID, out op))
                    {
                        if (op.Type == OrderProduct.TYPE.ConventionalSounder)
                            set.Panel.PanelSettings.ConvSounders.Add(new Device
                            {
                                Count = qs.Total,
                                IdleCurrent = op.CurrentIdle,
                                AlarmCurrent = op.CurrentAlarmLow,
                                TypeDesc = Properties.Resources.Conventional,
                                ProductDesc = op.ProductIDAndFullName
                            });
                        else if (op.Type == OrderProduct.TYPE.AuxBoard)
							set.Panel.PanelSettings.AuxBoards.Add(new Device
							{
								Count = qs.Total,
								IdleCurrent = op.CurrentIdle,
								AlarmCurrent = op.CurrentAlarmLow,
								TypeDesc = Properties.Resources.AuxBoard,
								ProductDesc = op.ProductIDAndFullName
							});
                    }
                }
            }

        }

        /// <summary>
        /// The order of steps matters. Loops are filled first, then the panel limits, sounders and
        /// aux boards are set, then each loop-stats control calculates. The battery figures are set
        /// next, and the panel calculation runs last over the loop controls.
        /// </summary>
        private void xCalculatePanel(PanelSet set, QuoteSettings settings, QuoteSettings.Panel panel)
		{
			// There has been an error...
		    if (panel.Loops.Count != set.Loops.Count)
		        return;

			OrderProduct panelProd;
			if (!Program.ProductsByID.TryGetValue(panel.ID, out panelProd))
				return;

			Panel panelBase;
			// If the panel type is not found, panelBase stays null and the model keeps its
			// previous PanelBase and Type.
			Program.PanelTypes.TryGetValue(panelProd.TypeIDs.FirstOrDefault(), out panelBase);

			for (int i = 0; i < panel.Loops.Count; ++i)
                xPopulateLoop(panelProd, set, set.Loops[i].LoopSettings, settings, new QuoteSettings.PanelLoopLocation(panel.Number, panel.Loops[i].Number), panel, panel.Loops[i]);

			if (panelBase != null)
			{
				set.Panel.PanelSettings.PanelBase = panelBase;
				set.Panel.PanelSettings.Type = panelBase.TypeID;
			}
			set.Panel.PanelSettings.MaxCurrentSounders = panelProd.MaxConvSounderCurrent;
		    set.Panel.PanelSettings.MaxBatteryPower = panelProd.PanelBatteryAH;
			set.Panel.PanelSettings.MaxCurrentPerLoop = panelProd.MaxLoopCurrent;
	        set.Panel.PanelSettings.MaxLoopLength = panelProd.MaxLoopLength;

            xPopulateSoundersAndAux(set, settings, panel);

            foreach (PnlLoopStats loopStats in set.Loops)
               loopStats.Calculate();

		    set.Panel.PanelSettings.BatteryCapacity = (decimal)panel.BatteryCapacity;
		    set.Panel.PanelSettings.BatteryStandbyTimeHours = panel.BatteryStandbyHours;
		    set.Panel.PanelSettings.BatteryAlarmTimeMins = panel.BatteryAlarmMins;
            set.Panel.PanelSettings.AmpsRequirementStandby = panelProd.CurrentIdle;
		    set.Panel.PanelSettings.AmpsRequirementAlarm = panelProd.CurrentAlarmLow;

            set.Panel.Calculate(set.Loops.ToArray());
        }

		/// <summary>
		/// Only panels and loops are affected. The quotation control keeps its current state.
		/// </summary>
		private void xExpandAll(bool expand)
		{
			foreach (PanelSet set in mPanels)
			{
				set.Panel.Expanded = expand;

				foreach (PnlLoopStats loop in set.Loops)
					loop.Expanded = expand;
			}
		}

		/// <summary>
		/// Walks the controls in the order they were added, which xAddPanel makes top-to-bottom. It
		/// stores the sender's expanded state in its mapped settings, then moves each later control
		/// up by height. A negative height therefore moves them down.
		/// </summary>
		private void OnPanelHeightChange(object sender, int height)
		{
			bool found = false;
		    foreach (Control pnl in pnlResults.Controls)
		    {
		        if (!found)
		        {
					if (pnl == sender as Control)
					{
						found = true;
						IExpandable exp = pnl as IExpandable;
						if (exp != null)
						{
							object data = mPanelToSettingsMap[pnl];
							switch (data)
							{
								case QuoteSettings.Loop loop: loop.Expanded = exp.Expanded; break;
								case QuoteSettings.Panel panel: panel.Expanded = exp.Expanded; break;
								case QuoteSettings set: set.QuoteExpanded = exp.Expanded; break;
							}
						}
					}
				}
				else
				{
					pnl.Location = new Point(pnl.Location.X, pnl.Location.Y - height);
				}
			}
		}

		private void btExpandAll_Click(object sender, System.EventArgs e)
		{
			xExpandAll(true);
		}

		private void btCloseAll_Click(object sender, System.EventArgs e)
		{
			xExpandAll(false);
		}

        private IContainer components;
        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Panel pnlResults;
        private System.Windows.Forms.Button btCloseAll;
        private System.Windows.Forms.Button btExpandAll;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;

        /// <summary>
        /// The stacked result controls are children of pnlResults and are disposed with the control
        /// tree through base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the bordered results area, the expand and collapse buttons and the grey and
        /// silver edge panels, with sizes and text taken from the form's resources.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(UCResults));
            this.pnlMain = new System.Windows.Forms.Panel();
            this.btCloseAll = new System.Windows.Forms.Button();
            this.btExpandAll = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.lblStatus = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.pnlResults = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.pnlMain.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            //
            // pnlMain
            //
            this.pnlMain.BackColor = Color.White;
            this.pnlMain.BorderStyle = BorderStyle.FixedSingle;
            this.tableLayoutPanel1.SetColumnSpan(this.pnlMain, 2);
            this.pnlMain.Controls.Add(this.btCloseAll);
            this.pnlMain.Controls.Add(this.btExpandAll);
            this.pnlMain.Controls.Add(this.label1);
            this.pnlMain.Controls.Add(this.lblStatus);
            this.pnlMain.Controls.Add(this.label2);
            this.pnlMain.Controls.Add(this.pnlResults);
            resources.ApplyResources(this.pnlMain, "pnlMain");
            this.pnlMain.ForeColor = SystemColors.ControlText;
            this.pnlMain.Name = "pnlMain";
            this.tableLayoutPanel1.SetRowSpan(this.pnlMain, 2);
            //
            // btCloseAll
            //
            resources.ApplyResources(this.btCloseAll, "btCloseAll");
            this.btCloseAll.Name = "btCloseAll";
            this.btCloseAll.UseVisualStyleBackColor = true;
            this.btCloseAll.Click += new System.EventHandler(this.btCloseAll_Click);
            //
            // btExpandAll
            //
            resources.ApplyResources(this.btExpandAll, "btExpandAll");
            this.btExpandAll.Name = "btExpandAll";
            this.btExpandAll.UseVisualStyleBackColor = true;
            this.btExpandAll.Click += new System.EventHandler(this.btExpandAll_Click);
            //
            // label1
            //
            resources.ApplyResources(this.label1, "label1");
            this.label1.BackColor = Color.Gray;
            this.label1.Name = "label1";
            //
            // lblStatus
            //
            resources.ApplyResources(this.lblStatus, "lblStatus");
            this.lblStatus.Name = "lblStatus";
            //
            // label2
            //
            resources.ApplyResources(this.label2, "label2");
            this.label2.BackColor = Color.Gray;
            this.label2.Name = "label2";
            //
            // pnlResults
            //
            resources.ApplyResources(this.pnlResults, "pnlResults");
            this.pnlResults.Name = "pnlResults";
            //
            // tableLayoutPanel1
            //
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.panel1, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.panel2, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.pnlMain, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            //
            // panel1
            //
            this.panel1.BackColor = Color.Silver;
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            //
            // panel2
            //
            this.panel2.BackColor = Color.Silver;
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            this.tableLayoutPanel1.SetRowSpan(this.panel2, 2);
            //
            // UCResults
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Control;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "UCResults";
            this.pnlMain.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
	}
}
