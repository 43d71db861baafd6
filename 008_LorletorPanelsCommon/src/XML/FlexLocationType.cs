/*
 * Describes each kind of location address, from a lone network down to a device on a board line,
 * and packs an address into one 64-bit ID. Each nested kind declares a type code, its parent kind,
 * the ordered levels of its path (PathMap), extra attributes (PathExtras), and which slot of a
 * values array holds each of them. A caller gets a kind from sGet by type code, builds a values
 * array with CreateArray, fills the slots found through GetAreaIndex, and passes the array to
 * CreateUniqueID, which places the kind's packed levels above the type code. The static
 * constructor fills the code-to-kind table once, before any sGet call can run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Lorletor.Panels.Common.Properties;
using Lorletor.Utils;

namespace Lorletor.Panels.Common.XML
{
    /// <summary>
    /// Each kind has no instance fields; all its members return constants, so the single instance
    /// per kind kept in msTypes is shared by every caller.
    /// </summary>
    public abstract class FlexLocationType : IThreadSafe
    {
        #region None

        /// <summary>
        /// With no levels and no extras, Count is 1, so CreateArray yields an array that holds only
        /// the type code 0.
        /// </summary>
        public class None : FlexLocationType
        {
            public const uint LOCTYPE = 0;

            /// <summary>
            /// A null parent marks a root kind; None and Network are the only kinds here that
            /// return null.
            /// </summary>
            public override Type ParentType => null;

            public override AREATYPE[] PathMap => PATHMAP;
            public override AREATYPE[] PathExtras => PATHEXTRA;

            public override uint LocType => LOCTYPE;

            protected override long xCreateUniqueID56Bit(int[] values)
            {
                // This kind has no levels, so its packed part is always 0 and the full ID is only
                // the type code.
                return 0;
            }

            public static readonly AREATYPE[] PATHMAP = new AREATYPE[0];
            public static readonly AREATYPE[] PATHEXTRA = new AREATYPE[0];
        }

        #endregion None

        #region Network Types

        /// <summary>
        /// The values array has two slots: the type code in slot 0 and the network number in slot
        /// 1.
        /// </summary>
        public class Network : FlexLocationType
        {
            public const uint LOCTYPE = 11000000;

            public override Type ParentType => null;
            public override AREATYPE[] PathMap => PATHMAP;
            public override AREATYPE[] PathExtras => PATHEXTRA;

            public override uint LocType => LOCTYPE;

            /// <summary>
            /// Slot 1 is inherited by every kind below, which fits because each of their PathMaps
            /// starts with Network.
            /// </summary>
            public override int? NetworkIndex => 1;

            protected override long xCreateUniqueID56Bit(int[] values)
            {
                // Only the low byte is kept, so network 256 packs the same as network 0, and an
                // unset slot (-1) packs as 255.
                return values[(int) NetworkIndex] & 0x0000_00FF;
            }

            public static readonly AREATYPE[] PATHMAP = new[]
                {AREATYPE.Network};
            public static readonly AREATYPE[] PATHEXTRA = new AREATYPE[0];
        }

        /// <summary>
        /// Zone sits in slot 2 and is given 16 bits, twice the width of the network byte.
        /// </summary>
        public class NetworkZone : Network
        {
            public new const uint LOCTYPE = 11100000;

            public override Type ParentType => typeof(Network);
            public override AREATYPE[] PathMap => PATHMAP;
            public override AREATYPE[] PathExtras => PATHEXTRA;

            public override uint LocType => LOCTYPE;

            public override int? ZoneIndex => 2;

            protected override long xCreateUniqueID56Bit(int[] values)
            {
                // Example: network 1, zone 300 gives 300 | (1 << 16) = 65836.
                return (values[(int) ZoneIndex] & 0x0000_FFFF) |
                       ((values[(int) NetworkIndex] & 0x0000_00FF) << 16);
            }

            /// <summary>
            /// The new field hides Network.PATHMAP; the PathMap override above must be repeated in
            /// every kind, because Network's own override reads Network.PATHMAP and would otherwise
            /// be what a base reference sees.
            /// </summary>
            public new static readonly AREATYPE[] PATHMAP =
                new[] {AREATYPE.Network, AREATYPE.Zone};
            public new static readonly AREATYPE[] PATHEXTRA = new AREATYPE[0];
        }

        /// <summary>
        /// Panel takes slot 2, the slot NetworkZone uses for zone; slot numbers belong to each kind
        /// and are not shared across siblings.
        /// </summary>
        public class NetworkPanel : Network
        {
            public new const uint LOCTYPE = 11200000;

            public override Type ParentType => typeof(Network);
            public override AREATYPE[] PathMap => PATHMAP;
            public override AREATYPE[] PathExtras => PATHEXTRA;
            public override uint LocType => LOCTYPE;

            public override int? PanelIndex => 2;

            protected override long xCreateUniqueID56Bit(int[] values)
            {
                return (values[(int) PanelIndex] & 0x0000_00FF) |
                       ((values[(int) NetworkIndex] & 0x0000_00FF) << 8);
            }

            public new static readonly AREATYPE[] PATHMAP =
                new[] {AREATYPE.Network, AREATYPE.Panel};
            public new static readonly AREATYPE[] PATHEXTRA = new AREATYPE[0];
        }

        #endregion Network Types

        #region Panel Range Types

        /// <summary>
        /// Adds the loop in slot 3 and packs three bytes: loop lowest, then panel, then network.
        /// </summary>
        public class NetworkPanelLoop : NetworkPanel
        {
            public new const uint LOCTYPE = 11210000;

            public override Type ParentType => typeof(NetworkPanel);
            public override AREATYPE[] PathMap => PATHMAP;
            public override AREATYPE[] PathExtras => PATHEXTRA;

            public override uint LocType => LOCTYPE;

            public override int? LoopIndex => 3;

            protected override long xCreateUniqueID56Bit(int[] values)
            {
                // Example: values {11210000, 1, 2, 3} give 3 | (2 << 8) | (1 << 16) = 66051.
                return (values[(int) LoopIndex] & 0x0000_00FF) | //contains byte (4)
                       ((values[(int) PanelIndex] & 0x0000_00FF) << 8) | //contains byte (3)
                       ((values[(int) NetworkIndex] & 0x0000_00FF) << 16); //contains byte (2)
            }

            public new static readonly AREATYPE[] PATHMAP =
                new[] {AREATYPE.Network, AREATYPE.Panel, AREATYPE.Loop};
            public new static readonly AREATYPE[] PATHEXTRA = new AREATYPE[0];
        }

        /// <summary>
        /// Count is 4 + 1 + 1 = 6: type code, network, panel, loop, device, and the zone extra in
        /// slot 5.
        /// </summary>
        public class NetworkPanelLoopDevice : NetworkPanelLoop
        {
            public new const uint LOCTYPE = 11211000;

            public override Type ParentType => typeof(NetworkPanelLoop);
            public override AREATYPE[] PathMap => PATHMAP;
            public override AREATYPE[] PathExtras => PATHEXTRA;

            public override uint LocType => LOCTYPE;

            public override int? DeviceIndex => 4;

            /// <summary>
            /// Extras come after the PathMap levels in the array, so zone follows device; zone is
            /// not packed below, so two devices differing only in zone get the same ID.
            /// </summary>
            public override int? ZoneIndex => 5;

            protected override long xCreateUniqueID56Bit(int[] values)
            {
                return (values[(int) DeviceIndex] & 0x0000_00FF) | //contains byte (4)
                       ((values[(int) LoopIndex] & 0x0000_00FF) << 8) | //contains byte (4)
                       ((values[(int) PanelIndex] & 0x0000_00FF) << 16) | //contains byte (3)
                       ((values[(int) NetworkIndex] & 0x0000_00FF) << 24); //contains byte (2)
            }

            public new static readonly AREATYPE[] PATHMAP =
                new[] {AREATYPE.Network, AREATYPE.Panel, AREATYPE.Loop, AREATYPE.Device};
            public new static readonly AREATYPE[] PATHEXTRA =
                new[] {AREATYPE.Zone};
        }

        /// <summary>
        /// Zone takes the low 16 bits, with panel and network bytes above it, 32 bits in all.
        /// </summary>
        public class NetworkPanelZone : NetworkPanel
        {
            public new const uint LOCTYPE = 11220000;

            public override Type ParentType => typeof(NetworkPanel);
            public override AREATYPE[] PathMap => PATHMAP;
            public override AREATYPE[] PathExtras => PATHEXTRA;

            public override uint LocType => LOCTYPE;

            public override int? ZoneIndex => 3;

            protected override long xCreateUniqueID56Bit(int[] values)
            {
                return (values[(int) ZoneIndex] & 0x0000_FFFF) | //contains ushort (2+1)
                       ((values[(int) PanelIndex] & 0x0000_00FF) << 16) | //contains byte (3)
                       ((values[(int) NetworkIndex] & 0x0000_00FF) << 24); //contains byte (2)
            }

            public new static readonly AREATYPE[] PATHMAP =
                new[] {AREATYPE.Network, AREATYPE.Panel, AREATYPE.Zone};
            public new static readonly AREATYPE[] PATHEXTRA = new AREATYPE[0];
        }

        /// <summary>
        /// Count is 3 + 3 + 1 = 7; zone, ZA and ZS fill slots 4 to 6 after the channel, and none of
        /// them is packed into the ID.
        /// </summary>
        public class NetworkPanelChannel : NetworkPanel
        {
            public new const uint LOCTYPE = 11230000;

            public override Type ParentType => typeof(NetworkPanel);
            public override AREATYPE[] PathMap => PATHMAP;
            public override AREATYPE[] PathExtras => PATHEXTRA;

            public override uint LocType => LOCTYPE;

            public override int? ChannelIndex => 3;
            public override int? ZoneIndex => 4;
            public override int? ZAIndex => 5;
            public override int? ZSIndex => 6;

            protected override long xCreateUniqueID56Bit(int[] values)
            {
                return (values[(int) ChannelIndex] & 0x0000_00FF) |
                       ((values[(int) PanelIndex] & 0x0000_00FF) << 8) |
                       ((values[(int) NetworkIndex] & 0x0000_00FF) << 16);
            }

            public new static readonly AREATYPE[] PATHMAP =
                new[] {AREATYPE.Network, AREATYPE.Panel, AREATYPE.Channel};
            public new static readonly AREATYPE[] PATHEXTRA =
                new[] {AREATYPE.Zone, AREATYPE.ZA, AREATYPE.ZS};
        }

        /// <summary>
        /// Board takes slot 3; every kind derived from it adds a level at slot 4 and so overrides
        /// or clears the zone, ZA and ZS slots set here.
        /// </summary>
        public class NetworkPanelBoard : NetworkPanel
        {
            public new const uint LOCTYPE = 11240000;

            public override Type ParentType => typeof(NetworkPanel);
            public override AREATYPE[] PathMap => PATHMAP;
            public override AREATYPE[] PathExtras => PATHEXTRA;

            public override uint LocType => LOCTYPE;

            public override int? BoardIndex => 3;
            public override int? ZoneIndex => 4;
            public override int? ZAIndex => 5;
            public override int? ZSIndex => 6;

            protected override long xCreateUniqueID56Bit(int[] values)
            {
                return (values[(int) BoardIndex] & 0x0000_00FF) |
                       ((values[(int) PanelIndex] & 0x0000_00FF) << 8) |
                       ((values[(int) NetworkIndex] & 0x0000_00FF) << 16);
            }

            public new static readonly AREATYPE[] PATHMAP =
                new[] {AREATYPE.Network, AREATYPE.Panel, AREATYPE.Board};
            public new static readonly AREATYPE[] PATHEXTRA =
                new[] {AREATYPE.Zone, AREATYPE.ZA, AREATYPE.ZS};
        }

        /// <summary>
        /// BoardIndex 3 is inherited; the channel takes slot 4 and pushes the three extras to slots
        /// 5 to 7, for a Count of 8.
        /// </summary>
        public class NetworkPanelBoardChannel : NetworkPanelBoard
        {
            public new const uint LOCTYPE = 11241000;

            public override Type ParentType => typeof(NetworkPanelBoard);
            public override AREATYPE[] PathMap => PATHMAP;
            public override AREATYPE[] PathExtras => PATHEXTRA;

            public override uint LocType => LOCTYPE;

            public override int? ChannelIndex => 4;
            public override int? ZoneIndex => 5;
            public override int? ZAIndex => 6;
            public override int? ZSIndex => 7;

            protected override long xCreateUniqueID56Bit(int[] values)
            {
                return (values[(int) ChannelIndex] & 0x0000_00FF) | //5
                       ((values[(int) BoardIndex] & 0x0000_00FF) << 8) | //4
                       ((values[(int) PanelIndex] & 0x0000_00FF) << 16) | //3
                       ((values[(int) NetworkIndex] & 0x0000_00FF) << 24); //2
            }

            public new static readonly AREATYPE[] PATHMAP =
                new[] {AREATYPE.Network, AREATYPE.Panel, AREATYPE.Board, AREATYPE.Channel};
            public new static readonly AREATYPE[] PATHEXTRA =
                new[] {AREATYPE.Zone, AREATYPE.ZA, AREATYPE.ZS};
        }

        /// <summary>
        /// Same layout as NetworkPanelBoardChannel with a line in slot 4 instead of a channel.
        /// </summary>
        public class NetworkPanelBoardLine : NetworkPanelBoard
        {
            public new const uint LOCTYPE = 11242000;

            public override Type ParentType => typeof(NetworkPanelBoard);
            public override AREATYPE[] PathMap => PATHMAP;
            public override AREATYPE[] PathExtras => PATHEXTRA;

            public override uint LocType => LOCTYPE;

            public override int? LineIndex => 4;
            public override int? ZoneIndex => 5;
            public override int? ZAIndex => 6;
            public override int? ZSIndex => 7;

            protected override long xCreateUniqueID56Bit(int[] values)
            {
                return (values[(int) LineIndex] & 0x0000_00FF) | //5
                       ((values[(int) BoardIndex] & 0x0000_00FF) << 8) | //4
                       ((values[(int) PanelIndex] & 0x0000_00FF) << 16) | //3
                       ((values[(int) NetworkIndex] & 0x0000_00FF) << 24); //2
            }

            public new static readonly AREATYPE[] PATHMAP =
                new[] {AREATYPE.Network, AREATYPE.Panel, AREATYPE.Board, AREATYPE.Line};
            public new static readonly AREATYPE[] PATHEXTRA =
                new[] {AREATYPE.Zone, AREATYPE.ZA, AREATYPE.ZS};
        }

        /// <summary>
        /// The deepest kind: five levels plus three extras, Count 9, and five packed bytes (40
        /// bits).
        /// </summary>
        public class NetworkPanelBoardLineDevice : NetworkPanelBoardLine
        {
            public new const uint LOCTYPE = 11242100;

            public override Type ParentType => typeof(NetworkPanelBoardLine);
            public override AREATYPE[] PathMap => PATHMAP;
            public override AREATYPE[] PathExtras => PATHEXTRA;

            public override uint LocType => LOCTYPE;

            public override int? DeviceIndex => 5;
            public override int? ZoneIndex => 6;
            public override int? ZAIndex => 7;
            public override int? ZSIndex => 8;

            protected override long xCreateUniqueID56Bit(int[] values)
            {
                return (values[(int) DeviceIndex] & 0x0000_00FF) | //5
                       ((values[(int) LineIndex] & 0x0000_00FF) << 8) | //5
                       ((values[(int) BoardIndex] & 0x0000_00FF) << 16) | //4
                       ((long) (values[(int) PanelIndex] & 0x0000_00FF) << 24) | //3
                       ((long) (values[(int) NetworkIndex] & 0x0000_00FF) << 32); //2
            }

            public new static readonly AREATYPE[] PATHMAP =
                new[] {AREATYPE.Network, AREATYPE.Panel, AREATYPE.Board, AREATYPE.Line, AREATYPE.Device};
            public new static readonly AREATYPE[] PATHEXTRA =
                new[] {AREATYPE.Zone, AREATYPE.ZA, AREATYPE.ZS};
        }

        /// <summary>
        /// ZS takes slot 4 and 16 bits; with no extras, Count is 4 + 0 + 1 = 5.
        /// </summary>
        public class NetworkPanelBoardZS : NetworkPanelBoard
        {
            public new const uint LOCTYPE = 11243000;

            public override Type ParentType => typeof(NetworkPanelBoard);
            public override AREATYPE[] PathMap => PATHMAP;
            public override AREATYPE[] PathExtras => PATHEXTRA;

            public override uint LocType => LOCTYPE;

            public override int? ZSIndex => 4;

            /// <summary>
            /// Cleared because the inherited zone slot 4 and ZA slot 5 would point at the ZS slot
            /// and past the end of the 5-slot array; null makes GetAreaIndex report that this kind
            /// has no zone or ZA.
            /// </summary>
            public override int? ZoneIndex => null;
            public override int? ZAIndex => null;

            protected override long xCreateUniqueID56Bit(int[] values)
            {
                // 16 + 8 + 8 + 8 = 40 bits, the same width as NetworkPanelBoardLineDevice, so
                // CreateUniqueID's 24-bit shift still fits in 64 bits.
                return (values[(int) ZSIndex] & 0x0000_FFFF) | //4
                       ((values[(int) BoardIndex] & 0x0000_00FF) << 16) | //3
                       ((long) (values[(int) PanelIndex] & 0x0000_00FF) << 24) | //2
                       ((long) (values[(int) NetworkIndex] & 0x0000_00FF) << 32); //1
            }

            public new static readonly AREATYPE[] PATHMAP =
                new[] {AREATYPE.Network, AREATYPE.Panel, AREATYPE.Board, AREATYPE.ZS};

            public new static readonly AREATYPE[] PATHEXTRA = new AREATYPE[0];
        }

        /// <summary>
        /// ZA sits in slot 3 with 16 bits, below the panel and network bytes.
        /// </summary>
        public class NetworkPanelZA : NetworkPanel
        {
            public new const uint LOCTYPE = 11250000;

            public override Type ParentType => typeof(NetworkPanel);
            public override AREATYPE[] PathMap => PATHMAP;
            public override AREATYPE[] PathExtras => PATHEXTRA;

            public override uint LocType => LOCTYPE;

            public override int? ZAIndex => 3;

            protected override long xCreateUniqueID56Bit(int[] values)
            {
                return (values[(int) ZAIndex] & 0x0000_FFFF) | //4
                       ((values[(int) PanelIndex] & 0x0000_00FF) << 16) | //3
                       ((values[(int) NetworkIndex] & 0x0000_00FF) << 24); //2
            }

            public new static readonly AREATYPE[] PATHMAP =
                new[] {AREATYPE.Network, AREATYPE.Panel, AREATYPE.ZA};
            public new static readonly AREATYPE[] PATHEXTRA = new AREATYPE[0];
        }

        /// <summary>
        /// Same layout as NetworkPanelZA with ZS in slot 3.
        /// </summary>
        public class NetworkPanelZS : NetworkPanel
        {
            public new const uint LOCTYPE = 11260000;

            public override Type ParentType => typeof(NetworkPanel);
            public override AREATYPE[] PathMap => PATHMAP;
            public override AREATYPE[] PathExtras => PATHEXTRA;

            public override uint LocType => LOCTYPE;

            public override int? ZSIndex => 3;

            protected override long xCreateUniqueID56Bit(int[] values)
            {
                return (values[(int) ZSIndex] & 0x0000_FFFF) | //4
                       ((values[(int) PanelIndex] & 0x0000_00FF) << 16) | //3
                       ((values[(int) NetworkIndex] & 0x0000_00FF) << 24); //2
            }

            public new static readonly AREATYPE[] PATHMAP =
                new[] {AREATYPE.Network, AREATYPE.Panel, AREATYPE.ZS};
            public new static readonly AREATYPE[] PATHEXTRA = new AREATYPE[0];
        }

        #endregion Panel Range Types

        #region Abstract Implementation

        /// <summary>
        /// Maps each type code to the one shared instance of its kind; it is filled only by the
        /// static constructor and is only read afterwards.
        /// </summary>
        private static Dictionary<uint, FlexLocationType> msTypes;

        /// <summary>
        /// Runs once before first use of the class, so sGet always sees a filled table.
        /// </summary>
        static FlexLocationType()
        {
            var n = new Dictionary<uint, FlexLocationType>();
            foreach (var type in Reflection.ImplementorsOf(typeof(FlexLocationType)))
            {
                var item=Reflection.Create(type) as FlexLocationType;
                // Dictionary.Add throws on a repeated key, so two kinds declaring the same LOCTYPE
                // make type initialisation fail.
                n.Add(item.LocType, item);
            }
            // The table is built in a local and published only once it is complete.
            Interlocked.Exchange(ref msTypes,n);
        }
        /// <summary>
        /// Returns the shared kind for a type code; an unregistered code throws
        /// NotImplementedException rather than returning null.
        /// </summary>
        public static FlexLocationType sGet(uint locType)
        {
            if (!msTypes.TryGetValue(locType, out var n))
                throw new NotImplementedException(Resources.UnknownLocationType);
            return n;
        }

        public abstract Type ParentType { get; }

        public abstract uint LocType { get; }
        /// <summary>
        /// One slot for the type code plus one per path level and extra; for example
        /// NetworkPanelChannel gives 3 + 3 + 1 = 7.
        /// </summary>
        public virtual int Count => PathMap.Length + PathExtras.Length + 1;
        public abstract AREATYPE[] PathMap { get; }
        public abstract AREATYPE[] PathExtras { get; }
        /// <summary>
        /// Each index is the slot in the values array holding that level; null means the kind has
        /// no such level, and kinds override only the ones they use.
        /// </summary>
        public virtual int? NetworkIndex => null;
        public virtual int? PanelIndex => null;
        public virtual int? ZoneIndex => null;
        public virtual int? LoopIndex => null;
        public virtual int? DeviceIndex => null;
        public virtual int? BoardIndex => null;
        public virtual int? ChannelIndex => null;
        public virtual int? ZAIndex => null;
        public virtual int? ZSIndex => null;
        public virtual int? LineIndex => null;

        /// <summary>
        /// Each of these flags scans both the path levels and the extras, so a kind counts as zoned
        /// whether zone is a path level or only an extra.
        /// </summary>
        public virtual bool IsNetworked =>
            PathMap.Any(r => r == AREATYPE.Network) || PathExtras.Any(r => r == AREATYPE.Network);

        public virtual bool IsZoned =>
            PathMap.Any(r => r == AREATYPE.Zone) || PathExtras.Any(r => r == AREATYPE.Zone);

        public virtual bool IsZAed =>
            PathMap.Any(r => r == AREATYPE.ZA) || PathExtras.Any(r => r == AREATYPE.ZA);

        public virtual bool IsZSed =>
            PathMap.Any(r => r == AREATYPE.ZS) || PathExtras.Any(r => r == AREATYPE.ZS);

        /// <summary>
        /// The display name of the last path level, such as the device for NetworkPanelLoopDevice;
        /// a kind with no levels, like None, gives an empty string.
        /// </summary>
        public virtual string EndLocationDesc => PathMap?.Length > 0
            ? sToString(PathMap.LastOrDefault())
            : string.Empty;

        /// <summary>
        /// Packs the kind's levels from values into the low bits, at most 40 of them, so that
        /// CreateUniqueID can shift the result up by 24.
        /// </summary>
        protected abstract long xCreateUniqueID56Bit(int[] values);

        /// <summary>
        /// Maps a level to its display text; the panel text alone passes through
        /// Translations.Format, and a value outside the listed cases gives an empty string.
        /// </summary>
        public static string sToString(AREATYPE type)
        {
            switch (type)
            {
                case AREATYPE.Network:
                    return Resources.Network;
                case AREATYPE.Panel:
                    return Translations.Format(Resources.Panel);                    
                case AREATYPE.Loop:
                    return Resources.Loop;
                case AREATYPE.Zone:
                    return Resources.Zone;
                case AREATYPE.Device:
                    return Resources.Device;
                case AREATYPE.Board:
                    return Resources.Board;
                case AREATYPE.Channel:
                    return Resources.Channel;
                case AREATYPE.ZA:
                    return Resources.ZA;
                case AREATYPE.ZS:
                    return Resources.ZS;
                case AREATYPE.Line:
                    return Resources.Line;
            }
            return string.Empty;
        }

        #endregion Abstract Implementation

        #region Area Types

        /// <summary>
        /// These values name levels; they are not slot numbers in the values array, which each kind
        /// maps through GetAreaIndex.
        /// </summary>
        public enum AREATYPE
        {
            Network = 0,
            Panel,
            Loop,
            Zone,
            Device,
            Board,
            Channel,
            ZA,
            ZS,
            Line
        }

        #endregion Area Types

        #region Methods

        /// <summary>
        /// Builds an empty address for this kind, sized by Count with the type code in slot 0,
        /// ready for the caller to fill.
        /// </summary>
        public int[] CreateArray()
        {
            int[] r = new int[Count];
            r[0] = (int) LocType;
            // -1 marks an unset slot; if left unset it packs as 0xFF, or 0xFFFF in a 16-bit zone,
            // ZA or ZS field, so it still yields an ID.
            for (int i = 1; i < Count; ++i)
                r[i] = -1;
            return r;
        }

        /// <summary>
        /// Example for NetworkPanelLoop with values {11210000, 1, 2, 3}: 66051 &lt;&lt; 24 is
        /// 1,108,151,894,016, and adding 11,210,000 gives 1,108,163,104,016. In a 40-bit kind the
        /// network byte is the top byte, so a network of 128 or more sets bit 63 and the ID is
        /// negative.
        /// </summary>
        public long CreateUniqueID(int[] values)
        {
            //the packed levels take at most 40 bits (5 bytes), which leaves 24 bits for the whole
            //type code (40+24=64), as kinds can share its low byte
            long r = xCreateUniqueID56Bit(values) << 24;
            // Every LOCTYPE shown is below 2^24 = 16,777,216, so the mask leaves the type code
            // unchanged when slot 0 came from CreateArray.
            long id = (values[0] & 0x00FF_FFFF); //get type code
            return r | id;
        }

        /// <summary>
        /// Translates a level into this kind's slot number; a level the kind lacks returns null, so
        /// callers can test for support before reading or writing.
        /// </summary>
        public int? GetAreaIndex(AREATYPE type)
        {
            switch (type)
            {                
                case AREATYPE.Board:
                    return BoardIndex;                    
                case AREATYPE.Channel:
                    return ChannelIndex;
                case AREATYPE.Device:
                    return DeviceIndex;                    
                case AREATYPE.Line:
                    return LineIndex;
                case AREATYPE.Loop:
                    return LoopIndex;
                case AREATYPE.Network:
                    return NetworkIndex;                    
                case AREATYPE.Panel:
                    return PanelIndex;
                case AREATYPE.ZA:
                    return ZAIndex;
                case AREATYPE.ZS:
                    return ZSIndex;
                case AREATYPE.Zone:
                    return ZoneIndex;                    
            }
            return null;
        }

        /// <summary>
        /// Reads the slot for a level, or null when the kind lacks that level; an unfilled slot
        /// returns -1, not null.
        /// </summary>
        public int? GetAreaValue(AREATYPE type, int[] values)
        {
            var i = GetAreaIndex(type);
            return i != null ? values[(int) i] : (int?) null;
        }

        /// <summary>
        /// Gives the same text as EndLocationDesc.
        /// </summary>
        public override string ToString()
        {
            return PathMap?.Length > 0
                ? sToString(PathMap.LastOrDefault())
                : string.Empty;
        }        

        #endregion Methods
    }
}
