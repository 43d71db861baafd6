/*
 * Defines a saved quote as a tree of Settings objects. The root holds column widths and display
 * flags, customer and setup details, products whose sounder quantities are keyed by panel/loop
 * location, panels that own numbered loops and their devices, and category expansion flags. Every
 * nested type overrides xNew, xEquals, xHashCode and xCopyFrom. These hooks let the Settings base
 * class create, compare, hash and copy each node. Save stamps the current file version. After a
 * load, xPostLoadProcessing rejects missing or newer versions, then removes quantities at panels
 * or loops that no longer exist and drops products left with no quantity. The location queries
 * walk Panels and each product's SounderQuantities. The static Populate methods copy current
 * figures from an OrderProduct into a calculator Device.
 */
using Lorletor.SI.LoopCalculator;
using Lorletor.Utils;
using Lorletor.Utils.XML;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace LoopCalculator
{
    /// <summary>
    /// Comparison, hashing and copying list each field by hand. A new field takes part in them only
    /// if it is also added to xEquals, xHashCode and xCopyFrom below.
    /// </summary>
    public class QuoteSettings : Settings
    {
        #region Constructors

        public QuoteSettings() { }

        #endregion

        #region Public Methods

        /// <summary>
        /// Turns a volume into its localized resource text. Any value outside the three named
        /// members, such as (VOLUME)7, falls through to the empty string.
        /// </summary>
        public static string sToString(VOLUME volume)
        {
            switch (volume)
            {
                case VOLUME.Low: return Properties.Resources.Low;
                case VOLUME.Medium: return Properties.Resources.Medium;
                case VOLUME.High: return Properties.Resources.High;
                default: return String.Empty;
            }
        }

        /// <summary>
        /// Finds each product's entry by TrueID, which is the product's ID, and copies the entry's
        /// Name into Description. A product with no entry keeps its current Description, and
        /// entries that match no product are ignored. prods must not be null.
        /// </summary>
        public void UpdateProductDescriptions(Dictionary<string, OrderProduct> prods)
        {
            foreach (Product product in Products)
            {
                OrderProduct op;
                if (prods.TryGetValue(product.TrueID, out op))
                    product.Description = op.Name;
            }
        }

        /// <summary>
        /// Returns true when the cleanup removed at least one location quantity or at least one
        /// product. xPostLoadProcessing calls this on every load.
        /// </summary>
        public bool ProcessPanelLoops()
        {
            return xCleanupMissingLocations();
        }

        /// <summary>
        /// Lists each panel followed by its loops, in the order of Panels and Loops. For example,
        /// panel 1 with loops 1 and 2, then panel 2 with no loops, gives (1), (1,1), (1,2), (2). A
        /// panel entry keeps LoopNumber 0, which is what makes IsPanel true for it.
        /// </summary>
        public List<PanelLoopLocation> GenAllLocations()
        {
            List<PanelLoopLocation> list = new List<PanelLoopLocation>();

            foreach (Panel panel in Panels)
            {
                list.Add(new PanelLoopLocation(panel.Number));

                foreach (Loop loop in panel.Loops)
                    list.Add(new PanelLoopLocation(panel.Number, loop.Number));
            }

            return list;
        }

        /// <summary>
        /// Uses the same walk and order as GenAllLocations, but each entry also carries the
        /// ColumnWidth of its panel or loop.
        /// </summary>
        public List<PanelLoopWidth> GenAllLocationWidths()
        {
            List<PanelLoopWidth> list = new List<PanelLoopWidth>();

            foreach (Panel panel in Panels)
            {
                list.Add(new PanelLoopWidth(panel.Number, panel.ColumnWidth));

                foreach (Loop loop in panel.Loops)
                    list.Add(new PanelLoopWidth(panel.Number, loop.Number, loop.ColumnWidth));
            }

            return list;
        }

        /// <summary>
        /// Compares a freshly generated location list with rhs using Collections.AllEquals. rhs
        /// should be laid out the way GenAllLocations builds it, panel entry first and then its
        /// loops.
        /// </summary>
        public bool DoLocationsMatch(List<PanelLoopLocation> rhs)
        {
            return Collections.AllEquals(GenAllLocations(), rhs);
        }

        /// <summary>
        /// A location exists if some panel has its PanelNumber and either the location is
        /// panel-only or that panel has a loop with its LoopNumber. A location with PanelNumber 0
        /// is never IsPanel, so it can only match through a loop number.
        /// </summary>
        public bool DoesLocationExist(PanelLoopLocation location)
        {
            foreach (Panel panel in Panels)
            {
                if (location.PanelNumber == panel.Number)
                {
                    // A panel-only location needs no loop check; finding the panel is enough.
                    if (location.IsPanel)
                        return true;

                    foreach (Loop loop in panel.Loops)
                        if (location.LoopNumber == loop.Number)
                            return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Matches on panel number alone, so quantities on the panel itself or on any of its loops
        /// count. Only entries with a Total above zero mark the panel as used.
        /// </summary>
        public bool IsPanelInUse(PanelLoopLocation location)
        {
            foreach (Product product in Products)
                foreach (var kvp in product.SounderQuantities)
                    if (kvp.Key.PanelNumber == location.PanelNumber && kvp.Value.Total > 0)
                        return true;

            return false;
        }

        /// <summary>
        /// Needs both numbers to match. Given a panel-only location (loop 0), it therefore finds
        /// only quantities stored against the panel itself, not those on its loops.
        /// </summary>
        public bool IsLoopInUse(PanelLoopLocation location)
        {
            foreach (Product product in Products)
                foreach (var kvp in product.SounderQuantities)
                    if (kvp.Key.PanelNumber == location.PanelNumber && kvp.Key.LoopNumber == location.LoopNumber && kvp.Value.Total > 0)
                        return true;

            return false;
        }

        /// <summary>
        /// Uses the key's own Equals against the location, so whatever PanelLoopLocation's equality
        /// compares must match. An entry whose Total is zero does not count as use.
        /// </summary>
        public bool IsLocationInUse(PanelLoopLocation location)
        {
            foreach (Product product in Products)
                foreach (var kvp in product.SounderQuantities)
                    if (kvp.Key.Equals(location) && kvp.Value.Total > 0)
                        return true;

            return false;
        }

        /// <summary>
        /// Builds a location for each loop number and stops at the first one in use. An empty
        /// loopNumbers list returns false.
        /// </summary>
        public bool AreLoopsInUse(int panelNumber, List<int> loopNumbers)
        {
            foreach (var num in loopNumbers)
                if (IsLocationInUse(new PanelLoopLocation(panelNumber, num)))
                    return true;

            return false;
        }

        /// <summary>
        /// Returns the first panel with this number, or null when none has it.
        /// </summary>
        public Panel FindPanel(int panelNumber)
        {
            return Panels.FirstOrDefault(r => r.Number == panelNumber);
        }

        #region Category Expansion

        /// <summary>
        /// Creates the category entry if needed before storing the flag, so afterwards an entry for
        /// trueID always exists.
        /// </summary>
        public void RememberCatExpansion(string trueID, bool val)
        {
            FindOrCreateCatSettings(trueID).Expanded = val;
        }

        public CategorySettings FindOrCreateCatSettings(string trueID)
        {
            // The lookup ignores case under the invariant culture, so "abc" and "ABC" share one
            // entry. A new entry starts expanded and is added to Categories at once, so this call
            // changes the settings even when only reading.
            var cat = Categories.FirstOrDefault(r => String.Equals(trueID, r.ProductID, StringComparison.InvariantCultureIgnoreCase));
            if (cat == null)
                Categories.Add(cat = new CategorySettings { ProductID = trueID, Expanded = true });

            return cat;
        }

        #endregion

        #endregion

        #region XmlElements / XmlAttributes

        /// <summary>
        /// Kept out of XML directly; _RawFileVersion below carries it as text.
        /// </summary>
        [XmlIgnore]
        public Version FileVersion = new Version();

        /// <summary>
        /// Writes the version as text, for example "2.0.0". It is read back through the
        /// Version(string) constructor, which throws when the text is null or not a valid version.
        /// </summary>
        [XmlElement("FileVersion")]
        public string _RawFileVersion
        {
            get { return FileVersion.ToString(); }
            set { FileVersion = new Version(value); }
        }

        #endregion

        #region Settings Overrides

        /// <summary>
        /// Every saved file is stamped with CURRENTFILEVERSION, whatever version it was loaded
        /// with.
        /// </summary>
        public override void Save(string path)
        {
            // The stamp must come before base.Save, so the text written for FileVersion is the
            // current version.
            FileVersion = CURRENTFILEVERSION;
            base.Save(path);
        }

        protected override ISettings xNew()
        {
            return new QuoteSettings();
        }

        /// <summary>
        /// The base comparison runs first. A non-QuoteSettings argument gives false rather than an
        /// exception. The value fields, strings and nested objects are then compared field by
        /// field, and the product and panel lists through Collections.AllEquals.
        /// </summary>
        protected override bool xEquals(Settings obj)
        {
            if (!base.xEquals(obj))
                return false;

            QuoteSettings rhs = obj as QuoteSettings;

            if (rhs == null)
                return false;

            return (object.Equals(this.FileVersion, rhs.FileVersion)
                && object.Equals(this.Customer, rhs.Customer)
                && this.IDWidth.Equals(rhs.IDWidth)
                && this.NameWidth.Equals(rhs.NameWidth)
                && this.UnpoweredWidth.Equals(rhs.UnpoweredWidth)
                && this.TotalWidth.Equals(rhs.TotalWidth)
                && this.TotalCostWidth.Equals(rhs.TotalCostWidth)
                && this.ShowNameCol.Equals(rhs.ShowNameCol)
                && this.ShowTotalCol.Equals(rhs.ShowTotalCol)
                && this.QuoteExpanded.Equals(rhs.QuoteExpanded)
                && object.Equals(this.ProductSet, rhs.ProductSet)
                && object.Equals(this.Setup, rhs.Setup)
                && Collections.AllEquals(this.Products, rhs.Products)
                && Collections.AllEquals(this.Panels, rhs.Panels));
        }

        protected override int xHashCode()
        {
            // Combines the field hashes with XOR, so their order does not matter.
            // Int32.GetHashCode returns the value itself, so the default widths 75, 75 and 75 fold
            // to 75 ^ 75 ^ 75 = 75, while any two equal terms cancel to 0.
            return (base.xHashCode()
                ^ sSafeHash(this.FileVersion)
                ^ sSafeHash(this.Customer)
                ^ this.IDWidth.GetHashCode()
                ^ this.NameWidth.GetHashCode()
                ^ this.UnpoweredWidth.GetHashCode()
                ^ this.TotalWidth.GetHashCode()
                ^ this.TotalCostWidth.GetHashCode()
                ^ this.ShowNameCol.GetHashCode()
                ^ this.ShowTotalCol.GetHashCode()
                ^ this.QuoteExpanded.GetHashCode()
                ^ sSafeHash(this.ProductSet)
                ^ sSafeHash(this.Setup)
                ^ Collections.GetHashCode(this.Products)
                ^ Collections.GetHashCode(this.Panels)
                ^ Collections.GetHashCode(this.Categories));
        }

        /// <summary>
        /// Value fields and strings are assigned directly. Customer, Setup and the three lists go
        /// through sSafeCopy instead of being assigned.
        /// </summary>
        protected override void xCopyFrom(Settings obj)
        {
            base.xCopyFrom(obj);
            // The direct cast throws InvalidCastException if obj is not a QuoteSettings.
            QuoteSettings rhs = (QuoteSettings)obj;
            this.FileVersion = rhs.FileVersion;
            this.IDWidth = rhs.IDWidth;
            this.NameWidth = rhs.NameWidth;
            this.UnpoweredWidth = rhs.UnpoweredWidth;
            this.TotalWidth = rhs.TotalWidth;
            this.TotalCostWidth = rhs.TotalCostWidth;
            this.ShowNameCol = rhs.ShowNameCol;
            this.ShowTotalCol = rhs.ShowTotalCol;
            this.QuoteExpanded = rhs.QuoteExpanded;
            this.ProductSet = rhs.ProductSet;
            this.Customer = sSafeCopy(rhs.Customer);
            this.Setup = sSafeCopy(rhs.Setup);
            this.Products = sSafeCopy(rhs.Products);
            this.Panels = sSafeCopy(rhs.Panels);
            this.Categories = sSafeCopy(rhs.Categories);
        }

        /// <summary>
        /// Yields the base's children, then Customer, Setup, and every product, panel and category,
        /// in that order. Anything that walks the tree sees this order.
        /// </summary>
        protected override IEnumerable<ISettings> xEnumerateSubSettings()
        {
            foreach (ISettings settings in base.xEnumerateSubSettings())
                yield return settings;

            // Customer and Setup are yielded as they are, with no null check, unlike the lists,
            // which go through sSafeEnumerate.
            yield return Customer;
            yield return Setup;
            foreach (ISettings settings in sSafeEnumerate(this.Products))
                yield return settings;
            foreach (ISettings settings in sSafeEnumerate(this.Panels))
                yield return settings;
            foreach (ISettings settings in sSafeEnumerate(this.Categories))
                yield return settings;
        }

        /// <summary>
        /// After the base processing, the checks run in a fixed order: the version test comes
        /// first, so cleanup and ID filling never run on a rejected file.
        /// </summary>
        protected override void xPostLoadProcessing()
        {
            base.xPostLoadProcessing();

            // A null version is refused with the localized unsupported-version message.
            if (FileVersion == null)
                throw new Exception(Properties.Resources.UnsupportedFileVersion);

            // Versions compare component by component, so a file stamped 2.1 is refused while 1.5
            // or 2.0.0 passes.
            if (FileVersion > CURRENTFILEVERSION)
                throw new Exception(Properties.Resources.UnsupportedFileVersionTooNew);

            // Removes quantities at locations with no matching panel or loop, and removes products
            // whose total falls to zero.
            ProcessPanelLoops();

            // Any product left with a blank ID takes its ProductID. Products removed by the
            // cleanup above are never reached here.
            foreach (Product product in Products.Where(r => String.IsNullOrEmpty(r.ID)))
                product.ID = product.ProductID;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Counts each removed location and each removed product, and reports whether anything
        /// changed. For example, take a product with quantities at (1,1) and (3,2), where panel 3
        /// has gone. Removing (3,2) counts 1. If the remaining total is then zero, removing the
        /// product counts another 1, so changes is 2.
        /// </summary>
        private bool xCleanupMissingLocations()
        {
            int changes = 0;

            // Iterates over a snapshot array, because Products.Remove below would otherwise change
            // the list being enumerated.
            foreach (Product product in Products.ToArray())
            {
                List<PanelLoopLocation> missing = null;

                // Missing keys are only collected here and removed afterwards, since removing
                // entries from SounderQuantities while enumerating its Keys would break the
                // enumeration. The list is created only when needed.
                foreach (PanelLoopLocation location in product.SounderQuantities.Keys)
                {
                    if (!DoesLocationExist(location))
                    {
                        if (missing == null)
                            missing = new List<PanelLoopLocation>();

                        missing.Add(location);
                    }
                }

                if (missing != null)
                {
                    foreach (PanelLoopLocation location in missing)
                        product.RemoveQuantity(location);

                    changes += missing.Count;
                }

                // This check runs for every product, not just those that lost locations, so a
                // product already at zero total is dropped too. UnloopedQuantity counts toward the
                // total, so a product with only unlooped quantity stays.
                if (product.TotalQuantity <= 0)
                {
                    Products.Remove(product);
                    changes++;
                }
            }

            // Returns true when at least one location or product was removed.
            return changes > 0;
        }

        #endregion

        #region Settings

        /// <summary>
        /// Default column widths and display flags for a new quote. Each one is compared, hashed
        /// and copied by the overrides above.
        /// </summary>
        public int IDWidth = 300;
        public int NameWidth = 200;
        public int UnpoweredWidth = 75;
        public int TotalWidth = 75;
        public int TotalCostWidth = 75;
        public bool ShowNameCol = true;
        public bool ShowTotalCol = true;
        public bool QuoteExpanded = true;
        public string ProductSet = "Fire";
        public CustomerSettings Customer = new CustomerSettings();
        public SetupSettings Setup = new SetupSettings();
        /// <summary>
        /// Each product's SounderQuantities keys refer to panels and loops in Panels by number.
        /// xCleanupMissingLocations keeps the two consistent after a load.
        /// </summary>
        public SettingsList<Product> Products = new SettingsList<Product>();
        public SettingsList<Panel> Panels = new SettingsList<Panel>();
        /// <summary>
        /// Holds one entry per product ID, added by FindOrCreateCatSettings when a lookup finds
        /// none.
        /// </summary>
        public SettingsList<CategorySettings> Categories { get; set; } = new SettingsList<CategorySettings>();

        #endregion

        #region Sub Classes

        /// <summary>
        /// Save stamps this value, and a load refuses any file stamped with a newer one.
        /// </summary>
        public static readonly Version CURRENTFILEVERSION = new Version(2, 0, 0);
        /// <summary>
        /// Low is the first member and so the default value, which is why Loop.Volume and
        /// Device.Volume start at Low.
        /// </summary>
        public enum VOLUME
        {
            Low,
            Medium,
            High,
        }

        /// <summary>
        /// Keeps one count per volume level plus Any, for counts that have no volume. A product
        /// keeps one of these per location.
        /// </summary>
        public class VolumeQuantity : Settings
        {
            #region Constructors

            public VolumeQuantity() { }
            public VolumeQuantity(int low, int med, int high, int any) { Low = low; Medium = med; High = high; Any = any; }

            #endregion

            #region Public Variables / Properties

            public int Low { get; set; }
            public int Medium { get; set; }
            public int High { get; set; }
            public int Any { get; set; }
            [XmlIgnore]
            public int Total { get { return Low + Medium + High + Any; } }
            [XmlIgnore]
            public int Highest { get { return Math.Max(Low, Math.Max(Medium, Math.Max(High, Any))); } }

            #endregion

            #region Public Methods

            /// <summary>Adjusts the quantity by a specified amount. Negative numbers allowed.</summary>
            /// <param name="vol">Volume to adjust. If this is null, Any is adjusted.</param>
            /// <param name="offset">How much to adjust the volume by.</param>
            /// <returns>Returns whether the overall total changed by the full offset.</returns>
            public bool AdjustValue(VOLUME? vol, int offset)
            {
                // Records the total before the change, so clamping can be detected by comparing it
                // with the total afterwards.
                int oldTotal = Total;

                if (!vol.HasValue)
                    Any = Math.Max(0, Any + offset);

                // A null vol matches no case here, so only the Any line above takes effect for it.
                switch (vol)
                {
                    case VOLUME.Low: Low = Math.Max(0, Low + offset); break;
                    case VOLUME.Medium: Medium = Math.Max(0, Medium + offset); break;
                    case VOLUME.High: High = Math.Max(0, High + offset); break;
                }

                // Each count is clamped at zero, so the total moves by less than offset whenever
                // clamping happens. For example, with Low = 2, AdjustValue(Low, -5) sets Low to 0.
                // The total drops by 2, not 5, and the method returns false.
                return oldTotal + offset == Total;
            }

            /// <summary>
            /// A null vol reads Any. A value outside the named members returns 0.
            /// </summary>
            public int GetCount(VOLUME? vol)
            {
                if (!vol.HasValue)
                    return Any;

                switch (vol)
                {
                    case VOLUME.Low: return Low;
                    case VOLUME.Medium: return Medium;
                    case VOLUME.High: return High;
                    default: return 0;
                }
            }

            /// <summary>
            /// Only lowers counts: each field above max is set to max, and fields at or below it
            /// are left alone.
            /// </summary>
            public void CapTo(int max)
            {
                if (Low > max)
                    Low = max;

                if (Medium > max)
                    Medium = max;

                if (High > max)
                    High = max;

                if (Any > max)
                    Any = max;
            }

            /// <summary>
            /// Space-separated counts in the order Low, Medium, High, Any, for example "0 3 1 0".
            /// </summary>
            public override string ToString()
            {
                return String.Format("{0} {1} {2} {3}", Low, Medium, High, Any);
            }

            #region Overrides

            protected override ISettings xNew()
            {
                return new VolumeQuantity();
            }

            protected override bool xEquals(Settings obj)
            {
                if (!base.xEquals(obj))
                    return false;

                VolumeQuantity rhs = obj as VolumeQuantity;

                if (rhs == null)
                    return false;

                // Equal only when all four counts match; Total and Highest are derived and not
                // compared.
                return (rhs.Low == Low && rhs.Medium == Medium && rhs.High == High && rhs.Any == Any);
            }

            protected override int xHashCode()
            {
                return base.xHashCode() ^ Low.GetHashCode() ^ Medium.GetHashCode() ^ High.GetHashCode() ^ Any.GetHashCode();
            }

            protected override void xCopyFrom(Settings obj)
            {
                base.xCopyFrom(obj);
                var rhs = (VolumeQuantity)obj;
                this.Low = rhs.Low;
                this.Medium = rhs.Medium;
                this.High = rhs.High;
                this.Any = rhs.Any;
            }

            #endregion

            #endregion
        }

        /// <summary>
        /// Names a panel, or a loop on a panel, by number. Products use it as the key of their
        /// quantity dictionaries, and its equality and hash compare both numbers after the base
        /// checks.
        /// </summary>
        public class PanelLoopLocation : Settings
        {
            #region Constructors

            /// <summary>
            /// Every constructor calls SetObjectRefHashCode(false) before setting the numbers.
            /// </summary>
            public PanelLoopLocation() { SetObjectRefHashCode(false); }
            public PanelLoopLocation(PanelLoopLocation rhs) { SetObjectRefHashCode(false); PanelNumber = rhs.PanelNumber; LoopNumber = rhs.LoopNumber; }
            public PanelLoopLocation(int panel) { SetObjectRefHashCode(false); PanelNumber = panel; }
            public PanelLoopLocation(int panel, int loop) { SetObjectRefHashCode(false); PanelNumber = panel; LoopNumber = loop; }

            #endregion

            #region Public Variables / Properties

            /// <summary>
            /// Panel and loop numbers start at 1. A LoopNumber of 0 means the location refers to
            /// the panel itself.
            /// </summary>
            public int PanelNumber;
            public int LoopNumber;
            /// <summary>
            /// A panel location needs a positive panel and loop 0; a loop location needs both
            /// positive. (0,0) or a negative number is neither.
            /// </summary>
            [XmlIgnore]
            public bool IsPanel { get { return PanelNumber > 0 && LoopNumber == 0; } }
            [XmlIgnore]
            public bool IsLoop { get { return PanelNumber > 0 && LoopNumber > 0; } }
            /// <summary>
            /// Packs the panel into the high 16 bits and the loop into the low ones. Panel 3, loop
            /// 2 gives (3 &lt;&lt; 16) + 2 = 196610. Values stay distinct while LoopNumber is
            /// within 0..65535 and PanelNumber is non-negative and below 32768.
            /// </summary>
            [XmlIgnore]
            public int CombinedValue { get { return (PanelNumber << 16) + LoopNumber; } }

            #endregion

            #region Public Methods

            /// <summary>
            /// Uses the short panel/loop resource format for loops and the panel format for panels.
            /// A location that is neither shows "-".
            /// </summary>
            public override string ToString()
            {
                if (IsLoop)
                    return String.Format(Properties.Resources.PanelLoopNumberShort, PanelNumber, LoopNumber);
                if (IsPanel)
                    return String.Format(Properties.Resources.PanelNumberShort, PanelNumber);

                return "-";
            }

            #region Overrides

            protected override ISettings xNew()
            {
                return new PanelLoopLocation();
            }

            protected override bool xEquals(Settings obj)
            {
                if (!base.xEquals(obj))
                    return false;

                PanelLoopLocation rhs = obj as PanelLoopLocation;

                if (rhs == null)
                    return false;

                return (rhs.PanelNumber == PanelNumber && rhs.LoopNumber == LoopNumber);
            }

            protected override int xHashCode()
            {
                // XOR of both numbers, so (1,2) and (2,1) hash the same while still comparing
                // unequal.
                return base.xHashCode() ^ PanelNumber.GetHashCode() ^ LoopNumber.GetHashCode();
            }

            protected override void xCopyFrom(Settings obj)
            {
                base.xCopyFrom(obj);
                var rhs = (PanelLoopLocation)obj;
                this.PanelNumber = rhs.PanelNumber;
                this.LoopNumber = rhs.LoopNumber;
            }

            #endregion

            #endregion
        }

        /// <summary>
        /// A location plus a column width, as built by GenAllLocationWidths.
        /// </summary>
        public class PanelLoopWidth : PanelLoopLocation
        {
            #region Constructors

            public PanelLoopWidth() { }
            public PanelLoopWidth(int panel, int width) : base(panel) { Width = width; }
            public PanelLoopWidth(int panel, int loop, int width) : base(panel, loop) { Width = width; }

            #endregion

            #region Public Variables / Properties

            public int Width;

            #endregion

            #region Public Methods

            #region Overrides

            protected override ISettings xNew()
            {
                return new PanelLoopWidth();
            }

            /// <summary>
            /// The base check already compares the panel and loop numbers, so this adds only Width.
            /// Two widths at the same location with different widths are unequal.
            /// </summary>
            protected override bool xEquals(Settings obj)
            {
                if (!base.xEquals(obj))
                    return false;

                PanelLoopWidth rhs = obj as PanelLoopWidth;

                if (rhs == null)
                    return false;

                return (rhs.Width == Width);
            }

            protected override int xHashCode()
            {
                return base.xHashCode() ^ Width.GetHashCode();
            }

            protected override void xCopyFrom(Settings obj)
            {
                base.xCopyFrom(obj);
                var rhs = (PanelLoopWidth)obj;
                this.Width = rhs.Width;
            }

            #endregion

            #endregion
        }

        /// <summary>
        /// A quoted item with counts per location in SounderQuantities and a separate
        /// UnloopedQuantity. The sum of both decides whether the product survives cleanup.
        /// </summary>
        public class Product : Settings
        {
            #region Constructors

            public Product() { }

            #endregion

            #region Public Variables / Properties

            #region Properties

            /// <summary>
            /// ID is what TrueID returns and what descriptions are matched on. After a load, a
            /// blank ID is filled from ProductID.
            /// </summary>
            public string ID = String.Empty;
            public string ProductID = String.Empty;
            public string Config = String.Empty;

            /// <summary>
            /// Reads an older "Quantities" element of plain counts and converts it into
            /// SounderQuantities. The getter returns null, so the element itself is never written
            /// back.
            /// </summary>
            [XmlElement("Quantities")]
            public SettingsDictionaryKey<PanelLoopLocation, int> QuantitiesLegacy
            {
                get { return null; }
                set
                {
                    if (value != null)
                    {
                        // A non-null value replaces any existing SounderQuantities instead of
                        // merging into it.
                        this.SounderQuantities = new SettingsDictionaryKey<PanelLoopLocation, VolumeQuantity>();

                        // Each plain count becomes the Any count. For example, a count of 4 at
                        // (1,2) becomes VolumeQuantity 0 0 0 4.
                        foreach (KeyValuePair<PanelLoopLocation, int> kvp in value)
                            this.SounderQuantities[kvp.Key] = new VolumeQuantity { Any = kvp.Value };
                    }
                }
            }

            /// <summary>
            /// Keyed by location using PanelLoopLocation equality. Entries can be removed by
            /// cleanup when their panel or loop no longer exists.
            /// </summary>
            public SettingsDictionaryKey<PanelLoopLocation, VolumeQuantity> SounderQuantities = new SettingsDictionaryKey<PanelLoopLocation, VolumeQuantity>();
            public string Description = String.Empty;
            /// <summary>
            /// Counted in TotalQuantity but tied to no panel or loop, so location cleanup never
            /// changes it.
            /// </summary>
            public int UnloopedQuantity = 0;

            public int TotalQuantity
            {
                // Recomputed on each read, for example 2 unlooped plus location totals of 3 and 1
                // gives 6.
                get { return UnloopedQuantity + this.SounderQuantities.Values.Sum(val => val.Total); }
                // The setter discards its value. XmlSerializer writes only public properties that
                // have both accessors, so this lets the total appear in the file, while a loaded
                // value never changes the computed one.
                set { }
            }

            #endregion

            [XmlIgnore]
            public bool IsUsed { get { return TotalQuantity > 0; } }
            /// <summary>
            /// Currently the same as ID; UpdateProductDescriptions matches on it.
            /// </summary>
            [XmlIgnore]
            public string TrueID { get { return this.ID; } }
            /// <summary>
            /// Returns a snapshot array of the keys, so callers can change quantities while
            /// iterating. It is empty when SounderQuantities is null.
            /// </summary>
            [XmlIgnore]
            public IEnumerable<PanelLoopLocation> Locations { get { return SounderQuantities?.Keys.ToArray() ?? new PanelLoopLocation[0]; } }

            #endregion

            #region Public Methods

            /// <summary>
            /// Returns the stored instance, so changes to it change the product. When there is no
            /// entry, it returns a fresh zero instance that is not stored, and changes to that one
            /// are lost unless passed to SetQuantityVolumes.
            /// </summary>
            public VolumeQuantity GetQuantityVolumes(PanelLoopLocation location)
            {
                VolumeQuantity quantity;

                if (this.SounderQuantities != null && this.SounderQuantities.TryGetValue(location, out quantity))
                    return quantity;

                return new VolumeQuantity();
            }

            /// <summary>
            /// Stores the given instance itself, replacing any entry at that location. It creates
            /// the dictionary first if it is null.
            /// </summary>
            public void SetQuantityVolumes(PanelLoopLocation location, VolumeQuantity volumes)
            {
                if (this.SounderQuantities == null)
                    this.SounderQuantities = new SettingsDictionaryKey<PanelLoopLocation, VolumeQuantity>();

                this.SounderQuantities[location] = volumes;
            }

            /// <summary>
            /// Does nothing when the dictionary is null or the location has no entry.
            /// </summary>
            public void RemoveQuantity(PanelLoopLocation location)
            {
                SounderQuantities?.Remove(location);
            }

            /// <summary>
            /// A missing location reads as a fresh zero quantity, so this returns false for it.
            /// </summary>
            public bool HasQuantitiesInLocation(PanelLoopLocation location)
            {
                return GetQuantityVolumes(location).Total > 0;
            }

            #region Overrides

            protected override ISettings xNew()
            {
                return new Product();
            }

            /// <summary>
            /// Compares IDs, config, unlooped quantity and every location quantity after the base
            /// check.
            /// </summary>
            protected override bool xEquals(Settings obj)
            {
                if (!base.xEquals(obj))
                    return false;

                Product rhs = obj as Product;

                if (rhs == null)
                    return false;

                return (object.Equals(this.ID, rhs.ID)
                    && object.Equals(this.ProductID, rhs.ProductID)
                    && object.Equals(this.Config, rhs.Config)
                    && this.UnloopedQuantity.Equals(rhs.UnloopedQuantity)
                    && Collections.AllEquals(this.SounderQuantities, rhs.SounderQuantities));
            }

            protected override int xHashCode()
            {
                return (base.xHashCode()
                    ^ sSafeHash(this.ID)
                    ^ sSafeHash(this.ProductID)
                    ^ sSafeHash(this.Config)
                    ^ sSafeHash(this.Description)
                    ^ this.UnloopedQuantity.GetHashCode()
                    ^ Collections.GetHashCode(this.SounderQuantities));
            }

            protected override void xCopyFrom(Settings obj)
            {
                base.xCopyFrom(obj);
                Product rhs = (Product)obj;
                this.ID = rhs.ID;
                this.ProductID = rhs.ProductID;
                this.Config = rhs.Config;
                this.Description = rhs.Description;
                this.UnloopedQuantity = rhs.UnloopedQuantity;
                // The dictionary goes through sSafeCopyDictionary rather than being shared by
                // assignment.
                this.SounderQuantities = sSafeCopyDictionary(rhs.SounderQuantities);
            }

            /// <summary>
            /// Yields every location key and then every quantity value, so tree walks reach both
            /// sides of the dictionary.
            /// </summary>
            protected override IEnumerable<ISettings> xEnumerateSubSettings()
            {
                foreach (ISettings settings in base.xEnumerateSubSettings())
                    yield return settings;

                foreach (ISettings settings in sSafeEnumerate(this.SounderQuantities.Keys))
                    yield return settings;
                foreach (ISettings settings in sSafeEnumerate(this.SounderQuantities.Values))
                    yield return settings;
            }

            protected override void xPostLoadProcessing()
            {
                base.xPostLoadProcessing();
            }

            #endregion

            #endregion
        }

        /// <summary>
        /// One numbered loop on a panel, with its length figures, volume, cable and devices. Its
        /// Number must match the LoopNumber in location keys for quantities there to survive
        /// cleanup.
        /// </summary>
        public class Loop : Settings
        {
            #region Constructors

            public Loop() { }

            #endregion

            #region Public Variables / Properties

            public int Number;
            /// <summary>
            /// Defaults for a new loop; CreateAnyReqLoops uses them when it adds missing loops.
            /// </summary>
            public int LengthToStart = 50;
            public int LengthToEnd = 50;
            public int LengthTotal = 1000;
            public int LEDsOn = 1;
            public int ColumnWidth = 80;
            public bool Expanded = true;
            public VOLUME Volume;
            public Cable Cable = new Cable();
            public SettingsList<Device> Devices = new SettingsList<Device>();

            #endregion

            #region Public Methods

            /// <summary>
            /// Returns the first device at this address, or null when none has it.
            /// </summary>
            public Device FindDevice(int address)
            {
                return this.Devices.FirstOrDefault(r => r.Address == address);
            }

            #region Overrides

            protected override ISettings xNew()
            {
                return new Loop();
            }

            protected override bool xEquals(Settings obj)
            {
                if (!base.xEquals(obj))
                    return false;

                Loop rhs = obj as Loop;

                if (rhs == null)
                    return false;

                return (this.Number.Equals(rhs.Number)
                    && this.LengthToStart.Equals(rhs.LengthToStart)
                    && this.LengthToEnd.Equals(rhs.LengthToEnd)
                    && this.LengthTotal.Equals(rhs.LengthTotal)
                    && this.LEDsOn.Equals(rhs.LEDsOn)
                    && this.ColumnWidth.Equals(rhs.ColumnWidth)
                    && this.Expanded.Equals(rhs.Expanded)
                    && this.Volume.Equals(rhs.Volume)
                    && object.Equals(this.Cable, rhs.Cable)
                    && Collections.AllEquals(this.Devices, rhs.Devices));
            }

            protected override int xHashCode()
            {
                return (base.xHashCode()
                    ^ this.Number.GetHashCode()
                    ^ this.LengthToStart.GetHashCode()
                    ^ this.LengthToEnd.GetHashCode()
                    ^ this.LengthTotal.GetHashCode()
                    ^ this.LEDsOn.GetHashCode()
                    ^ this.ColumnWidth.GetHashCode()
                    ^ this.Expanded.GetHashCode()
                    ^ this.Volume.GetHashCode()
                    ^ sSafeHash(this.Cable)
                    ^ Collections.GetHashCode(this.Devices));
            }

            protected override void xCopyFrom(Settings obj)
            {
                base.xCopyFrom(obj);
                Loop rhs = (Loop)obj;
                this.Number = rhs.Number;
                this.LengthToStart = rhs.LengthToStart;
                this.LengthToEnd = rhs.LengthToEnd;
                this.LengthTotal = rhs.LengthTotal;
                this.LEDsOn = rhs.LEDsOn;
                this.ColumnWidth = rhs.ColumnWidth;
                this.Expanded = rhs.Expanded;
                this.Volume = rhs.Volume;
                this.Cable = sSafeCopy(rhs.Cable);
                this.Devices = sSafeCopy(rhs.Devices);
            }

            protected override IEnumerable<ISettings> xEnumerateSubSettings()
            {
                foreach (ISettings settings in base.xEnumerateSubSettings())
                    yield return settings;

                yield return Cable;
                foreach (ISettings settings in sSafeEnumerate(this.Devices))
                    yield return settings;
            }

            #endregion

            #endregion
        }

        /// <summary>
        /// An entry in a device's ZMUDevices list, holding only an ID and a count.
        /// </summary>
        public class SubDevice : Settings
        {
            #region Constructors

            public SubDevice() { }

            #endregion

            #region Public Variables / Properties

            public string ID = String.Empty;
            public int Quantity;

            #endregion

            #region Public Methods

            /// <summary>
            /// Fills calcDevice from orderProd: the idle current, the low-volume alarm current, the
            /// cable length to the next device and the low voltage figure. Nothing is touched when
            /// calcDevice is null. Otherwise orderProd must not be null.
            /// </summary>
            public static void Populate(OrderProduct orderProd, int length, decimal voltageLow, Loop loopSettings, SubDevice deviceSettings, Lorletor.SI.LoopCalculator.Device calcDevice)
            {
                if (calcDevice != null)
                {
                    calcDevice.LengthToNext = length;
                    calcDevice.IdleCurrent = orderProd.CurrentIdle;
                    calcDevice.AlarmCurrent = orderProd.CurrentAlarmLow;
                    calcDevice.VoltageLow = voltageLow;
                }
            }

            #region Overrides

            protected override ISettings xNew()
            {
                return new SubDevice();
            }

            protected override bool xEquals(Settings obj)
            {
                if (!base.xEquals(obj))
                    return false;

                SubDevice rhs = obj as SubDevice;

                if (rhs == null)
                    return false;

                return (object.Equals(this.ID, rhs.ID)
                    && this.Quantity.Equals(rhs.Quantity));
            }

            protected override int xHashCode()
            {
                return (base.xHashCode()
                    ^ sSafeHash(this.ID)
                    ^ this.Quantity.GetHashCode());
            }

            protected override void xCopyFrom(Settings obj)
            {
                base.xCopyFrom(obj);
                SubDevice rhs = (SubDevice)obj;
                this.ID = rhs.ID;
                this.Quantity = rhs.Quantity;
            }

            #endregion

            #endregion
        }

        /// <summary>
        /// A device at an address on a loop, with optional length and volume choices and the ZMU
        /// counts and cable lengths.
        /// </summary>
        public class Device : Settings
        {
            #region Constructors

            public Device() { }

            #endregion

            #region Public Variables / Properties

            public string ID = String.Empty;
            public int Address;
            public bool UseLengthToNext;
            public int LengthToNext;
            public bool UseVolume;
            public VOLUME Volume;

            /// <summary>
            /// This field is stored under the element name "ZMUCableLength", so files read and
            /// write that name rather than the field name.
            /// </summary>
            [XmlElement("ZMUCableLength")]
            public int ZMUCableLengthDet;
            public int ZMUCableLengthMCP;
            public int ZMUDevicesInAlarmDet = 2;
            public int ZMUDevicesInAlarmMCP = 2;
            public SettingsList<SubDevice> ZMUDevices = new SettingsList<SubDevice>();

            #endregion

            #region Public Methods

            /// <summary>
            /// Restores the optional figures to the same values the field initializers give. ID and
            /// Address are kept, and ZMUDevices is emptied in place rather than replaced.
            /// </summary>
            public void Reset()
            {
                UseLengthToNext = false;
                LengthToNext = 0;

                UseVolume = false;
                Volume = VOLUME.Low;

                ZMUCableLengthDet = 0;
                ZMUCableLengthMCP = 0;
                ZMUDevicesInAlarmDet = 2;
                ZMUDevicesInAlarmMCP = 2;
                ZMUDevices.Clear();
            }

            /// <summary>
            /// Copies the figures from orderProd into calcDevice: idle current, LED extra current,
            /// the cable length to the next device, the low voltage figure, and the alarm current
            /// chosen by volume. When calcDevice is null, nothing happens.
            /// </summary>
            public static void Populate(OrderProduct orderProd, int length, decimal voltageLow, Loop loopSettings, Device deviceSettings, Lorletor.SI.LoopCalculator.Device calcDevice, VOLUME volume)
            {
                if (calcDevice != null)
                {
                    calcDevice.LengthToNext = length;
                    calcDevice.IdleCurrent = orderProd.CurrentIdle;

                    // Picks the alarm current that matches the volume. A value outside Low, Medium
                    // and High throws before the LED current and voltage are set.
                    switch (volume)
                    {
                        case VOLUME.Low: calcDevice.AlarmCurrent = orderProd.CurrentAlarmLow; break;
                        case VOLUME.Medium: calcDevice.AlarmCurrent = orderProd.CurrentAlarmMed; break;
                        case VOLUME.High: calcDevice.AlarmCurrent = orderProd.CurrentAlarmHigh; break;
                        default: throw new Exception("Unknown volume.");
                    }

                    calcDevice.LEDExtraCurrent = orderProd.CurrentLEDExtra;
                    calcDevice.VoltageLow = voltageLow;
                }
            }

            #region Overrides

            protected override ISettings xNew()
            {
                return new Device();
            }

            protected override bool xEquals(Settings obj)
            {
                if (!base.xEquals(obj))
                    return false;

                Device rhs = obj as Device;

                if (rhs == null)
                    return false;

                return (object.Equals(this.ID, rhs.ID)
                    && this.Address.Equals(rhs.Address)
                    && this.UseLengthToNext.Equals(rhs.UseLengthToNext)
                    && this.LengthToNext.Equals(rhs.LengthToNext)
                    && this.UseVolume.Equals(rhs.UseVolume)
                    && this.Volume.Equals(rhs.Volume)
                    && this.ZMUCableLengthDet.Equals(rhs.ZMUCableLengthDet)
                    && this.ZMUCableLengthMCP.Equals(rhs.ZMUCableLengthMCP)
                    && this.ZMUDevicesInAlarmDet.Equals(rhs.ZMUDevicesInAlarmDet)
                    && this.ZMUDevicesInAlarmMCP.Equals(rhs.ZMUDevicesInAlarmMCP)
                    && Collections.AllEquals(this.ZMUDevices, rhs.ZMUDevices));
            }

            protected override int xHashCode()
            {
                return (base.xHashCode()
                    ^ sSafeHash(this.ID)
                    ^ this.Address.GetHashCode()
                    ^ this.UseLengthToNext.GetHashCode()
                    ^ this.LengthToNext.GetHashCode()
                    ^ this.UseVolume.GetHashCode()
                    ^ this.Volume.GetHashCode()
                    ^ this.ZMUCableLengthDet.GetHashCode()
                    ^ this.ZMUCableLengthMCP.GetHashCode()
                    ^ this.ZMUDevicesInAlarmDet.GetHashCode()
                    ^ this.ZMUDevicesInAlarmMCP.GetHashCode()
                    ^ Collections.GetHashCode(this.ZMUDevices));
            }

            protected override void xCopyFrom(Settings obj)
            {
                base.xCopyFrom(obj);
                Device rhs = (Device)obj;
                this.ID = rhs.ID;
                this.Address = rhs.Address;
                this.UseLengthToNext = rhs.UseLengthToNext;
                this.LengthToNext = rhs.LengthToNext;
                this.UseVolume = rhs.UseVolume;
                this.Volume = rhs.Volume;
                this.ZMUCableLengthDet = rhs.ZMUCableLengthDet;
                this.ZMUCableLengthMCP = rhs.ZMUCableLengthMCP;
                this.ZMUDevicesInAlarmDet = rhs.ZMUDevicesInAlarmDet;
                this.ZMUDevicesInAlarmMCP = rhs.ZMUDevicesInAlarmMCP;
                this.ZMUDevices = sSafeCopy(rhs.ZMUDevices);
            }

            protected override IEnumerable<ISettings> xEnumerateSubSettings()
            {
                foreach (ISettings settings in base.xEnumerateSubSettings())
                    yield return settings;

                foreach (ISettings settings in sSafeEnumerate(this.ZMUDevices))
                    yield return settings;
            }

            #endregion

            #endregion
        }

        /// <summary>
        /// A numbered panel with battery figures, a desired loop count and its loops. Its Number
        /// must match the PanelNumber in location keys for those quantities to survive cleanup.
        /// </summary>
        public class Panel : Settings
        {
            #region Constructors

            public Panel() { }

            #endregion

            #region Public Variables / Properties

            public string ID = String.Empty;
            public int Number;
            public int DesiredLoops;
            /// <summary>
            /// Defaults for a new panel's battery figures.
            /// </summary>
            public int BatteryCapacity = 80;
            public int BatteryStandbyHours = 24;
            public int BatteryAlarmMins = 30;
            public int ColumnWidth = 50;
            public bool Expanded = true;
            public SettingsList<Loop> Loops = new SettingsList<Loop>();

            #endregion

            #region Public Methods

            public string GenPanelTitle()
            {
                return String.Format(Properties.Resources.PanelNumber, Number);
            }

            /// <summary>
            /// Uses this panel's Number with the given loop's number; it does not read the loop's
            /// own panel.
            /// </summary>
            public string GenLoopTitle(Loop loop)
            {
                return String.Format(Properties.Resources.PanelLoopNumberShort, Number, loop.Number);
            }

            /// <summary>
            /// Adds a default Loop for each number from 1 to count that is missing. Loops already
            /// present stay, including those numbered above count. For example, loops 3 and 1 with
            /// count 2 gain loop 2 and end up ordered 1, 2, 3. A count of 0 or less adds nothing.
            /// </summary>
            public void CreateAnyReqLoops(int count)
            {
                for (var i = 1; i <= count; i++)
                {
                    if (!Loops.Any(r => r.Number == i))
                        Loops.Add(new Loop { Number = i, });
                }

                // Replaces Loops with a new list sorted by Number. The sort runs even when no loop
                // was added, and any reference held to the old list no longer sees later changes.
                Loops = new SettingsList<Loop>(Loops.OrderBy(r => r.Number));
            }

            /// <summary>
            /// Returns the first loop with this number, or null when none has it.
            /// </summary>
            public Loop FindLoop(int loopNumber)
            {
                return Loops.FirstOrDefault(r => r.Number == loopNumber);
            }

            #region Overrides

            protected override ISettings xNew()
            {
                return new Panel();
            }

            protected override bool xEquals(Settings obj)
            {
                if (!base.xEquals(obj))
                    return false;

                Panel rhs = obj as Panel;

                if (rhs == null)
                    return false;

                return (object.Equals(this.ID, rhs.ID)
                    && this.Number.Equals(rhs.Number)
                    && this.DesiredLoops.Equals(rhs.DesiredLoops)
                    && this.BatteryCapacity.Equals(rhs.BatteryCapacity)
                    && this.BatteryStandbyHours.Equals(rhs.BatteryStandbyHours)
                    && this.BatteryAlarmMins.Equals(rhs.BatteryAlarmMins)
                    && this.ColumnWidth.Equals(rhs.ColumnWidth)
                    && this.Expanded.Equals(rhs.Expanded)
                    && Collections.AllEquals(this.Loops, rhs.Loops));
            }

            protected override int xHashCode()
            {
                return (base.xHashCode()
                    ^ this.ID.GetHashCode()
                    ^ this.Number.GetHashCode()
                    ^ this.DesiredLoops.GetHashCode()
                    ^ this.BatteryCapacity.GetHashCode()
                    ^ this.BatteryStandbyHours.GetHashCode()
                    ^ this.BatteryAlarmMins.GetHashCode()
                    ^ this.ColumnWidth.GetHashCode()
                    ^ this.Expanded.GetHashCode()
                    ^ this.Loops.GetHashCode());
            }

            protected override void xCopyFrom(Settings obj)
            {
                base.xCopyFrom(obj);
                Panel rhs = (Panel)obj;
                this.ID = rhs.ID;
                this.Number = rhs.Number;
                this.DesiredLoops = rhs.DesiredLoops;
                this.BatteryCapacity = rhs.BatteryCapacity;
                this.BatteryStandbyHours = rhs.BatteryStandbyHours;
                this.BatteryAlarmMins = rhs.BatteryAlarmMins;
                this.ColumnWidth = rhs.ColumnWidth;
                this.Expanded = rhs.Expanded;
                this.Loops = sSafeCopy(rhs.Loops);
            }

            protected override IEnumerable<ISettings> xEnumerateSubSettings()
            {
                foreach (ISettings settings in base.xEnumerateSubSettings())
                    yield return settings;

                foreach (Settings settings in sSafeEnumerate(this.Loops))
                    yield return settings;
            }

            #endregion

            #endregion
        }

        /// <summary>
        /// Customer contact and address text for the quote. Every field starts empty rather than
        /// null and takes part in equality, hashing and copying.
        /// </summary>
        public class CustomerSettings : Settings
        {
            #region Constructors

            public CustomerSettings() { }

            #endregion

            #region Private Variables / Properties

            private string mName = String.Empty;
            private string mTele = String.Empty;
            private string mMobile = String.Empty;
            private string mFax = String.Empty;
            private string mEmail = String.Empty;
            private string mAddress1 = String.Empty;
            private string mAddress2 = String.Empty;
            private string mAddress3 = String.Empty;
            private string mPostCode = String.Empty;
            private string mCountry = String.Empty;

            #endregion

            #region Public Variables / Properties

            public string Name { get { return mName; } set { mName = value; } }
            public string Tele { get { return mTele; } set { mTele = value; } }
            public string Mobile { get { return mMobile; } set { mMobile = value; } }
            public string Fax { get { return mFax; } set { mFax = value; } }
            public string Email { get { return mEmail; } set { mEmail = value; } }
            public string Address1 { get { return mAddress1; } set { mAddress1 = value; } }
            public string Address2 { get { return mAddress2; } set { mAddress2 = value; } }
            public string Address3 { get { return mAddress3; } set { mAddress3 = value; } }
            public string PostCode { get { return mPostCode; } set { mPostCode = value; } }
            public string Country { get { return mCountry; } set { mCountry = value; } }
            #endregion

            #region Overrides

            protected override ISettings xNew()
            {
                return new CustomerSettings();
            }

            protected override bool xEquals(Settings obj)
            {
                if (!base.xEquals(obj))
                    return false;

                CustomerSettings rhs = obj as CustomerSettings;

                if (rhs == null)
                    return false;

                return (object.Equals(this.Name, rhs.Name)
                    && object.Equals(this.Tele, rhs.Tele)
                    && object.Equals(this.Mobile, rhs.Mobile)
                    && object.Equals(this.Fax, rhs.Fax)
                    && object.Equals(this.Email, rhs.Email)
                    && object.Equals(this.Address1, rhs.Address1)
                    && object.Equals(this.Address2, rhs.Address2)
                    && object.Equals(this.Address3, rhs.Address3)
                    && object.Equals(this.PostCode, rhs.PostCode)
                    && object.Equals(this.Country, rhs.Country));
            }

            protected override int xHashCode()
            {
                return (base.xHashCode()
                    ^ sSafeHash(this.Name)
                    ^ sSafeHash(this.Tele)
                    ^ sSafeHash(this.Mobile)
                    ^ sSafeHash(this.Fax)
                    ^ sSafeHash(this.Email)
                    ^ sSafeHash(this.Address1)
                    ^ sSafeHash(this.Address2)
                    ^ sSafeHash(this.Address3)
                    ^ sSafeHash(this.PostCode)
                    ^ sSafeHash(this.Country));
            }

            protected override void xCopyFrom(Settings obj)
            {
                base.xCopyFrom(obj);
                CustomerSettings rhs = (CustomerSettings)obj;
                this.Name = rhs.Name;
                this.Tele = rhs.Tele;
                this.Mobile = rhs.Mobile;
                this.Fax = rhs.Fax;
                this.Email = rhs.Email;
                this.Address1 = rhs.Address1;
                this.Address2 = rhs.Address2;
                this.Address3 = rhs.Address3;
                this.PostCode = rhs.PostCode;
                this.Country = rhs.Country;
            }
            #endregion
        }

        /// <summary>
        /// Quote name, author, creation time, discounts and comments.
        /// </summary>
        public class SetupSettings : Settings
        {
            #region Constructors

            public SetupSettings() { }

            #endregion

            #region Private Variables / Properties

            private string mName = String.Empty;
            private string mCreatedBy = String.Empty;
            /// <summary>
            /// Set to the current local time when the object is built. A loaded value then replaces
            /// it.
            /// </summary>
            private DateTime mCreatedOn = DateTime.Now;
            private string mComments = String.Empty;
            private decimal mBuyDiscount = 0;
            private decimal mSellDiscount = 0;

            #endregion

            #region Public Variables / Properties

            public string Name { get { return mName; } set { mName = value; } }
            public string CreatedBy { get { return mCreatedBy; } set { mCreatedBy = value; } }
            public DateTime CreatedOn { get { return mCreatedOn; } set { mCreatedOn = value; } }
            public decimal BuyDiscount { get { return mBuyDiscount; } set { mBuyDiscount = value; } }
            public decimal SellDiscount { get { return mSellDiscount; } set { mSellDiscount = value; } }
            /// <summary>
            /// Comments is kept out of XML directly; _RawComments below stores it.
            /// </summary>
            [XmlIgnore]
            public string Comments { get { return mComments; } set { mComments = value; } }
            #endregion

            #region XmlElements / XmlAttributes

            /// <summary>
            /// Writes Comments through EscapeLineBreaks and reads it back through
            /// DeEscapeLineBreaks, so multi-line text survives the round trip as one element value.
            /// </summary>
            [XmlElement("Comments")]
            public string _RawComments
            {
                get { return Formatters.EscapeLineBreaks(Comments); }
                set { Comments = Formatters.DeEscapeLineBreaks(value); }
            }

            #endregion

            #region Overrides

            protected override ISettings xNew()
            {
                return new SetupSettings();
            }

            protected override bool xEquals(Settings obj)
            {
                if (!base.xEquals(obj))
                    return false;

                SetupSettings rhs = obj as SetupSettings;

                if (rhs == null)
                    return false;

                // CreatedOn is included, so two fresh instances built at different moments compare
                // unequal even when every other field is the same.
                return (object.Equals(this.Name, rhs.Name)
                    && object.Equals(this.CreatedBy, rhs.CreatedBy)
                    && this.CreatedOn.Equals(rhs.CreatedOn)
                    && this.BuyDiscount.Equals(rhs.BuyDiscount)
                    && this.SellDiscount.Equals(rhs.SellDiscount)
                    && object.Equals(this.Comments, rhs.Comments));
            }

            protected override int xHashCode()
            {
                return (base.xHashCode()
                    ^ sSafeHash(this.Name)
                    ^ sSafeHash(this.CreatedBy)
                    ^ this.CreatedOn.GetHashCode()
                    ^ this.BuyDiscount.GetHashCode()
                    ^ this.SellDiscount.GetHashCode()
                    ^ sSafeHash(this.Comments));
            }

            protected override void xCopyFrom(Settings obj)
            {
                base.xCopyFrom(obj);
                SetupSettings rhs = (SetupSettings)obj;
                this.Name = rhs.Name;
                this.CreatedBy = rhs.CreatedBy;
                this.CreatedOn = rhs.CreatedOn;
                this.BuyDiscount = rhs.BuyDiscount;
                this.SellDiscount = rhs.SellDiscount;
                this.Comments = rhs.Comments;
            }

            #endregion
        }

        /// <summary>
        /// Remembers whether the category for one product ID is expanded. New entries default to
        /// expanded.
        /// </summary>
        public class CategorySettings : Settings
        {
            #region Constructors

            public CategorySettings() { }

            #endregion

            #region Public Variables

            public bool Expanded { get; set; } = true;
            public string ProductID { get; set; } = String.Empty;
            #endregion

            #region Protected Methods

            #region Overrides

            protected override ISettings xNew()
            {
                return new CategorySettings();
            }

            protected override bool xEquals(Settings obj)
            {
                if (!base.xEquals(obj))
                    return false;

                CategorySettings rhs = obj as CategorySettings;

                if (rhs == null)
                    return false;

                // Compares ProductID exactly, with case, while FindOrCreateCatSettings looks
                // entries up ignoring case.
                return (rhs.ProductID == ProductID
                    && this.Expanded == rhs.Expanded);
            }

            protected override int xHashCode()
            {
                return (base.xHashCode()
                    ^ sSafeHash(this.ProductID)
                    ^ this.Expanded.GetHashCode());
            }

            protected override void xCopyFrom(Settings obj)
            {
                base.xCopyFrom(obj);
                CategorySettings rhs = (CategorySettings)obj;
                this.ProductID = rhs.ProductID;
                this.Expanded = rhs.Expanded;
            }

            #endregion

            #endregion
        }

        #endregion
    }
}
