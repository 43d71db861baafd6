/*
 * Holds a set of optional address parts for a panel network location, where -1 in a part means the
 * part is not used, and answers whether other locations fall inside it. The ten integer parts are
 * serialized as XML attributes, and each change raises two property-change names: one for the
 * value and one for its derived Use flag. The IsOnA* flags tell how specific a location is.
 * IsWithin, GenerateFlexLocation and the nested MatchSet each walk those flags from most to least
 * specific to pick a single comparison or location type. Copying, equality and hashing for the
 * settings base cover all ten raw parts.
 */
using FlexLocationType = Lorletor.Panels.Common.XML.FlexLocationType;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Lorletor.Utils;
using Lorletor.Utils.XML;
using Lorletor.Panels.Common.Properties;

namespace Lorletor.Panels.Common.XML
{
    /// <summary>
    /// Used to define criteria for matching a specific network panel location.
    /// </summary>
    [XmlRoot( "NetworkLocation" )]
    public class FlexLocationMatch : Settings, ISettingsUIMap, IFlexLocation
    {
        /// <summary>
        /// Used to aggregate values in a sorted list by matching a location.
        /// </summary>
        public class MatchSet<T>
        {
            #region Private Fields


            /// <summary>
            /// Pairs one added location with its item. Entries keep the order of Add calls and
            /// nothing merges equal locations, so adding the same location twice makes
            /// GetBestMatches yield both items.
            /// </summary>
            private class Entry
            {
                public FlexLocation Location
                {
                    get;
                    set;
                }
                public T Item
                {
                    get;
                    set;
                }
            }

            /// <summary>
            /// Backing list in insertion order. GetBestMatches scans all of it on every
            /// enumeration, so a lookup costs time linear in the number of entries.
            /// </summary>
            private List<Entry> mSource = new List<Entry>();

            #endregion // Private Fields


            /// <summary>
            /// Appends without checking loc or item. A null loc would only surface later, as a
            /// NullReferenceException when GetBestMatches calls a comparison on it.
            /// </summary>
            public void Add( FlexLocation loc, T item )
            {
                mSource.Add( new Entry { Location = loc, Item = item } );
            }


            /// <summary>
            /// Lazily yields, in insertion order, every item whose location agrees with criteria at
            /// the most specific level criteria carries. For each entry the criteria flags are
            /// tested from device down to zone, and the first flag that holds picks the one
            /// FlexLocation comparison used; continue then skips the rest, so a wider level is
            /// never tried as a fallback. The body runs only on enumeration, so a null criteria
            /// throws then rather than at the call, and an empty set never reads criteria at all.
            /// </summary>
            public IEnumerable<T> GetBestMatches( FlexLocation criteria )
            {
                foreach ( Entry e in mSource )
                {
                    // Device is tested first because it is the narrowest level. Criteria on panel
                    // 3, loop 2, device 5 returns only entries for which IsDevice(criteria) is
                    // true, and does not go on to try IsLoop for the rest.
                    if ( criteria.IsOnADevice )
                    {
                        if ( e.Location.IsDevice( criteria ) )
                        {
                            yield return e.Item;
                        }
                        continue;
                    }
                    if ( criteria.IsOnALoop )
                    {
                        if ( e.Location.IsLoop( criteria ) )
                        {
                            yield return e.Item;
                        }
                        continue;
                    }
                    // Board line device comes before board line, board ZS and board channel, so
                    // criteria carrying several board sub-parts is compared at the line-device
                    // level.
                    if ( criteria.IsOnAPanelBoardLineDevice )
                    {
                        if ( e.Location.IsPanelBoardLineDevice( criteria ) )
                        {
                            yield return e.Item;
                        }
                        continue;
                    }
                    if ( criteria.IsOnAPanelBoardLine )
                    {
                        if ( e.Location.IsPanelBoardLine( criteria ) )
                        {
                            yield return e.Item;
                        }
                        continue;
                    }
                    if ( criteria.IsOnAPanelBoardZS )
                    {
                        if ( e.Location.IsPanelBoardZS( criteria ) )
                        {
                            yield return e.Item;
                        }
                        continue;
                    }
                    if ( criteria.IsOnAPanelBoardChannel )
                    {
                        if ( e.Location.IsPanelBoardChannel( criteria ) )
                        {
                            yield return e.Item;
                        }
                        continue;
                    }
                    // Board alone is tried only after every board sub-part. Panel channel, panel
                    // zone, panel ZA and panel ZS follow it, all before plain panel.
                    if ( criteria.IsOnAPanelBoard )
                    {
                        if ( e.Location.IsPanelBoard( criteria ) )
                        {
                            yield return e.Item;
                        }
                        continue;
                    }
                    if ( criteria.IsOnAPanelChannel )
                    {
                        if ( e.Location.IsPanelChannel( criteria ) )
                        {
                            yield return e.Item;
                        }
                        continue;
                    }
                    if ( criteria.IsOnAPanelZone )
                    {
                        if ( e.Location.IsPanelZone( criteria ) )
                        {
                            yield return e.Item;
                        }
                        continue;
                    }
                    if ( criteria.IsOnAPanelZA )
                    {
                        if ( e.Location.IsPanelZA( criteria ) )
                        {
                            yield return e.Item;
                        }
                        continue;
                    }
                    if ( criteria.IsOnAPanelZS )
                    {
                        if ( e.Location.IsPanelZS( criteria ) )
                        {
                            yield return e.Item;
                        }
                        continue;
                    }
                    if ( criteria.IsOnAPanel )
                    {
                        if ( e.Location.IsPanel( criteria ) )
                        {
                            yield return e.Item;
                        }
                        continue;
                    }
                    // Zone without a panel is the last addressed level. Criteria holding only a ZA
                    // or ZS number and no panel has no branch here and drops to the network test
                    // below.
                    if ( criteria.IsOnAZone )
                    {
                        if ( e.Location.IsZone( criteria ) )
                        {
                            yield return e.Item;
                        }
                        continue;
                    }
                    // Network-only fallback: the entry must match criteria's network and itself
                    // report IsANetwork, which is read from the entry, not from criteria.
                    if ( e.Location.IsOnNetwork( criteria ) && e.Location.IsANetwork )
                    {
                        yield return e.Item;
                    }
                }
            }
        }


        #region Construction
        /// <summary>
        /// Starts every part at -1 so a new match uses nothing. This matters for network and board:
        /// 0 is a used value for them, so the int default would otherwise count as set.
        /// </summary>
        public FlexLocationMatch()
        {
            NetworkAddress = -1;
            PanelAddress = -1;
            Board = -1;
            LoopNumber = -1;
            DeviceAddress = -1;
            ZoneNumber = -1;
            ChannelNumber = -1;
            LineNumber = -1;
            ZANumber = -1;
            ZSNumber = -1;
        }
        #endregion // Construction


        #region IFlexLocation Implementation
        /// <summary>
        /// Every IsOn* overload compares raw stored values with plain equality, so unused parts
        /// match each other. For example, a match with network 2 and panel -1 passes IsOnPanel(2,
        /// -1). None of them consult the Use or IsOnA* flags.
        /// </summary>
        public bool IsOnNetwork( int network )
        {
            return
            (
                NetworkAddress == network
            );
        }

        /// <summary>
        /// The IFlexLocation overloads read the same parts from rhs and throw a
        /// NullReferenceException if rhs is null.
        /// </summary>
        public bool IsOnNetwork( IFlexLocation rhs )
        {
            return
            (
                NetworkAddress == rhs.NetworkAddress
            );
        }


        /// <summary>
        /// Network and panel must both be equal; board, loop and every grouping number are ignored.
        /// </summary>
        public bool IsOnPanel( int network, int panel )
        {
            return
            (
                NetworkAddress == network
                && PanelAddress == panel
            );
        }

        public bool IsOnPanel( IFlexLocation rhs )
        {
            return
            (
                NetworkAddress == rhs.NetworkAddress
                && PanelAddress == rhs.PanelAddress
            );
        }


        /// <summary>
        /// Channel is matched with network and panel but without board, so a board value on either
        /// side has no effect here.
        /// </summary>
        public bool IsOnPanelChannel( int network, int panel, int channel )
        {
            return
            (
                NetworkAddress == network
                && PanelAddress == panel
                && ChannelNumber == channel
            );
        }

        public bool IsOnPanelChannel( IFlexLocation rhs )
        {
            return
            (
                NetworkAddress == rhs.NetworkAddress
                && PanelAddress == rhs.PanelAddress
                && ChannelNumber == rhs.ChannelNumber
            );
        }


        public bool IsOnPanelBoard( int network, int panel, int board )
        {
            return
            (
                NetworkAddress == network
                && PanelAddress == panel
                && Board == board
            );
        }

        public bool IsOnPanelBoard( IFlexLocation rhs )
        {
            return
            (
                NetworkAddress == rhs.NetworkAddress
                && PanelAddress == rhs.PanelAddress
                && Board == rhs.Board
            );
        }


        /// <summary>
        /// Board channel needs all four parts equal. IsWithin and GenerateFlexLocation both test
        /// this level before board line device.
        /// </summary>
        public bool IsOnPanelBoardChannel( int network, int panel, int board, int channel )
        {
            return
            (
                NetworkAddress == network
                && PanelAddress == panel
                && Board == board
                && ChannelNumber == channel
            );
        }

        public bool IsOnPanelBoardChannel( IFlexLocation rhs )
        {
            return
            (
                NetworkAddress == rhs.NetworkAddress
                && PanelAddress == rhs.PanelAddress
                && Board == rhs.Board
                && ChannelNumber == rhs.ChannelNumber
            );
        }


        /// <summary>
        /// Board line matching leaves the device address out, so every device on that line agrees.
        /// </summary>
        public bool IsOnPanelBoardLine( int network, int panel, int board, int line )
        {
            return
            (
                NetworkAddress == network
                && PanelAddress == panel
                && Board == board
                && LineNumber == line
            );
        }

        public bool IsOnPanelBoardLine( IFlexLocation rhs )
        {
            return
            (
                NetworkAddress == rhs.NetworkAddress
                && PanelAddress == rhs.PanelAddress
                && Board == rhs.Board
                && LineNumber == rhs.LineNumber
            );
        }


        /// <summary>
        /// Board ZS compares the ZS number under one board, unlike IsOnPanelZS, which ignores the
        /// board.
        /// </summary>
        public bool IsOnPanelBoardZS( int network, int panel, int board, int zs )
        {
            return
            (
                NetworkAddress == network
                && PanelAddress == panel
                && Board == board
                && ZSNumber == zs
            );
        }

        public bool IsOnPanelBoardZS( IFlexLocation rhs )
        {
            return
            (
                NetworkAddress == rhs.NetworkAddress
                && PanelAddress == rhs.PanelAddress
                && Board == rhs.Board
                && ZSNumber == rhs.ZSNumber
            );
        }


        /// <summary>
        /// Five-part board line device check. It is separate from IsOnDevice, which keys on loop
        /// rather than on board and line.
        /// </summary>
        public bool IsOnPanelBoardLineDevice( int network, int panel, int board, int line, int device )
        {
            return
            (
                NetworkAddress == network
                && PanelAddress == panel
                && Board == board
                && LineNumber == line
                && DeviceAddress == device
            );
        }

        public bool IsOnPanelBoardLineDevice( IFlexLocation rhs )
        {
            return
            (
                NetworkAddress == rhs.NetworkAddress
                && PanelAddress == rhs.PanelAddress
                && Board == rhs.Board
                && LineNumber == rhs.LineNumber
                && DeviceAddress == rhs.DeviceAddress
            );
        }


        /// <summary>
        /// The panel ZA, ZS and zone methods each compare network, panel and one grouping number,
        /// leaving board, loop and device out.
        /// </summary>
        public bool IsOnPanelZA( int network, int panel, int za )
        {
            return
            (
                NetworkAddress == network
                && PanelAddress == panel
                && ZANumber == za
            );
        }

        public bool IsOnPanelZA( IFlexLocation rhs )
        {
            return
            (
                NetworkAddress == rhs.NetworkAddress
                && PanelAddress == rhs.PanelAddress
                && ZANumber == rhs.ZANumber
            );
        }


        public bool IsOnPanelZS( int network, int panel, int zs )
        {
            return
            (
                NetworkAddress == network
                && PanelAddress == panel
                && ZSNumber == zs
            );
        }

        public bool IsOnPanelZS( IFlexLocation rhs )
        {
            return
            (
                NetworkAddress == rhs.NetworkAddress
                && PanelAddress == rhs.PanelAddress
                && ZSNumber == rhs.ZSNumber
            );
        }


        /// <summary>
        /// Board is not compared, so a zone on a panel agrees whatever board either side names.
        /// </summary>
        public bool IsOnPanelZone( int network, int panel, int zone )
        {
            return
            (
                NetworkAddress == network
                && PanelAddress == panel
                && ZoneNumber == zone
            );
        }

        public bool IsOnPanelZone( IFlexLocation rhs )
        {
            return
            (
                NetworkAddress == rhs.NetworkAddress
                && PanelAddress == rhs.PanelAddress
                && ZoneNumber == rhs.ZoneNumber
            );
        }


        /// <summary>
        /// The zone, ZA and ZS overloads without a panel compare only network and the number, so
        /// equal zone numbers on different panels agree.
        /// </summary>
        public bool IsOnZone( int network, int zoneNo )
        {
            return
            (
                NetworkAddress == network
                && ZoneNumber == zoneNo
            );
        }

        public bool IsOnZone( IFlexLocation rhs )
        {
            return
            (
                NetworkAddress == rhs.NetworkAddress
                && ZoneNumber == rhs.ZoneNumber
            );
        }


        public bool IsOnZA( int network, int zaNo )
        {
            return
            (
                NetworkAddress == network
                && ZANumber == zaNo
            );
        }

        public bool IsOnZA( IFlexLocation rhs )
        {
            return
            (
                NetworkAddress == rhs.NetworkAddress
                && ZANumber == rhs.ZANumber
            );
        }


        public bool IsOnZS( int network, int zsNo )
        {
            return
            (
                NetworkAddress == network
                && ZSNumber == zsNo
            );
        }

        public bool IsOnZS( IFlexLocation rhs )
        {
            return
            (
                NetworkAddress == rhs.NetworkAddress
                && ZSNumber == rhs.ZSNumber
            );
        }


        /// <summary>
        /// A loop is identified by network, panel and loop number alone; board plays no part.
        /// </summary>
        public bool IsOnLoop( int network, int panel, int loop )
        {
            return
            (
                NetworkAddress == network
                && PanelAddress == panel
                && LoopNumber == loop
            );
        }

        public bool IsOnLoop( IFlexLocation rhs )
        {
            return
            (
                NetworkAddress == rhs.NetworkAddress
                && PanelAddress == rhs.PanelAddress
                && LoopNumber == rhs.LoopNumber
            );
        }


        /// <summary>
        /// Device on a loop: network, panel, loop and device must all be equal.
        /// IsOnPanelBoardLineDevice is the board-and-line form.
        /// </summary>
        public bool IsOnDevice( int network, int panel, int loop, int device )
        {
            return
            (
                NetworkAddress == network
                && PanelAddress == panel
                && LoopNumber == loop
                && DeviceAddress == device
            );
        }

        public bool IsOnDevice( IFlexLocation rhs )
        {
            return
            (
                NetworkAddress == rhs.NetworkAddress
                && PanelAddress == rhs.PanelAddress
                && LoopNumber == rhs.LoopNumber
                && DeviceAddress == rhs.DeviceAddress
            );
        }


        /// <summary>
        /// Tells whether this match lies inside rhs. The network must agree first. Then the most
        /// specific level rhs carries, judged only by rhs's IsOnA* flags, selects one comparison,
        /// and its result is returned without trying a wider level. This object's own flags are
        /// never checked, so a part it leaves at -1 that the chosen comparison reads makes the
        /// result false. Example: rhs has network 1, panel 3, loop 2 and device -1. It fails
        /// IsOnADevice and passes IsOnALoop, so the answer is IsOnLoop(rhs), and this object's
        /// device is ignored.
        /// </summary>
        public bool IsWithin( FlexLocationMatch rhs )
        {
            // Network must match.
            if ( NetworkAddress != rhs.NetworkAddress )
            {
                return false;
            }

            // Check device first, as it is the most specific.
            if ( rhs.IsOnADevice )
            {
                return IsOnDevice( rhs );
            }

            // Check loop next, as it is more specific.
            if ( rhs.IsOnALoop )
            {
                return IsOnLoop( rhs );
            }

            // Check Panel Board Channel next, as it is more specific.
            if ( rhs.IsOnAPanelBoardChannel )
            {
                // Board channel is checked before board line device, so an rhs that sets both a
                // channel and a line device is compared on the channel; GetBestMatches tests these
                // two in the opposite order.
                return IsOnPanelBoardChannel( rhs );
            }
            
            // Check Panel Board Line Device next, as it is more specific.
            if ( rhs.IsOnAPanelBoardLineDevice )
            {
                return IsOnPanelBoardLineDevice( rhs );
            }
            // Check Panel Board Line next, as it is more specific.
            if ( rhs.IsOnAPanelBoardLine )
            {
                return IsOnPanelBoardLine( rhs );
            }
            // Check Panel Board ZS next, as it is more specific.
            if ( rhs.IsOnAPanelBoardZS )
            {
                return IsOnPanelBoardZS( rhs );
            }
            // Check Panel Channel next, as it is more specific.
            if ( rhs.IsOnAPanelChannel )
            {
                // Panel channel is tested ahead of panel board here, while GetBestMatches tests
                // panel board first.
                return IsOnPanelChannel( rhs );
            }

            // Check Panel Board next, as it is more specific.
            if ( rhs.IsOnAPanelBoard )
            {
                return IsOnPanelBoard( rhs );
            }

            // Check Panel Zone next, as it is more specific.
            if ( rhs.IsOnAPanelZone )
            {
                // The network was already compared at the top, so only panel and zone remain; the
                // result is the same as IsOnPanelZone(rhs).
                return (
                    PanelAddress == rhs.PanelAddress
                    && ZoneNumber == rhs.ZoneNumber
                );
            }
            if ( rhs.IsOnAPanelZA )
            {
                return IsOnPanelZA( rhs );
            }
            if ( rhs.IsOnAPanelZS )
            {
                return IsOnPanelZS( rhs );
            }

            // Check Panel next, as it is more specific.
            if ( rhs.IsOnAPanel )
            {
                return IsOnPanel( rhs );
            }

            // Check zone next, as it is more specific.
            if ( rhs.IsOnAZone )
            {
                // Zone, ZA and ZS without a panel compare just that number, the network having
                // passed at the top. Any panel on this object is then irrelevant.
                return (
                    ZoneNumber == rhs.ZoneNumber
                );
            }

            if ( rhs.IsOnAZA )
            {
                return (
                    ZANumber == rhs.ZANumber
                );
            }

            if ( rhs.IsOnAZS )
            {
                return (
                    ZSNumber == rhs.ZSNumber
                );
            }

            // Lastly, the match is just the network.
            return true;
        }


        /// <summary>
        /// Each Set*Only method keeps the parts that define its level and resets the others to -1
        /// through the properties, so every part that actually changes raises its notifications.
        /// This one keeps just the network.
        /// </summary>
        public void SetNetworkOnly()
        {
            PanelAddress = -1;
            Board = -1;
            LoopNumber = -1;
            DeviceAddress = -1;
            ZoneNumber = -1;
            ChannelNumber = -1;
            LineNumber = -1;
            ZANumber = -1;
            ZSNumber = -1;
        }


        /// <summary>
        /// Keeps network and panel.
        /// </summary>
        public void SetPanelOnly()
        {
            Board = -1;
            LoopNumber = -1;
            DeviceAddress = -1;
            ZoneNumber = -1;
            ChannelNumber = -1;
            LineNumber = -1;
            ZANumber = -1;
            ZSNumber = -1;
        }


        /// <summary>
        /// Keeps network, panel and channel. Board is cleared, matching the panel channel level,
        /// which has no board.
        /// </summary>
        public void SetPanelChannelOnly()
        {
            Board = -1;
            LoopNumber = -1;
            DeviceAddress = -1;
            ZoneNumber = -1;
            LineNumber = -1;
            ZANumber = -1;
            ZSNumber = -1;
        }


        /// <summary>
        /// Keeps network, panel and board.
        /// </summary>
        public void SetPanelBoardOnly()
        {
            LoopNumber = -1;
            DeviceAddress = -1;
            ZoneNumber = -1;
            ChannelNumber = -1;
            LineNumber = -1;
            ZANumber = -1;
            ZSNumber = -1;
        }


        /// <summary>
        /// Keeps network, panel, board and channel.
        /// </summary>
        public void SetPanelBoardChannelOnly()
        {
            LoopNumber = -1;
            DeviceAddress = -1;
            ZoneNumber = -1;
            LineNumber = -1;
            ZANumber = -1;
            ZSNumber = -1;
        }


        /// <summary>
        /// Keeps network, panel, board and loop. Board is not reset here, so a board set earlier
        /// survives alongside the loop.
        /// </summary>
        public void SetLoopOnly()
        {
            DeviceAddress = -1;
            ChannelNumber = -1;
            ZoneNumber = -1;
            LineNumber = -1;
            ZANumber = -1;
            ZSNumber = -1;
        }


        /// <summary>
        /// Keeps network, panel, board, loop and device. Afterwards IsOnADevice holds only if
        /// panel, loop and device were already in use.
        /// </summary>
        public void SetDeviceOnly()
        {
            ZoneNumber = -1;
            ChannelNumber = -1;
            LineNumber = -1;
            ZANumber = -1;
            ZSNumber = -1;
        }


        /// <summary>
        /// Keeps network and zone, clearing panel so the zone is no longer tied to one panel.
        /// </summary>
        public void SetZoneOnly()
        {
            PanelAddress = -1;
            Board = -1;
            LoopNumber = -1;
            DeviceAddress = -1;
            ChannelNumber = -1;
            LineNumber = -1;
            ZANumber = -1;
            ZSNumber = -1;
        }


        /// <summary>
        /// Keeps network, panel and zone.
        /// </summary>
        public void SetPanelZoneOnly()
        {
            Board = -1;
            LoopNumber = -1;
            DeviceAddress = -1;
            ChannelNumber = -1;
            LineNumber = -1;
            ZANumber = -1;
            ZSNumber = -1;
        }


        /// <summary>
        /// Every stored part follows one pattern. The XML attribute name is shorter than the
        /// property name, and the setter does nothing when the value is unchanged. A change raises
        /// names for both the part and its Use flag, because the Use getter is computed from the
        /// same field. Network counts as used from 0 upward.
        /// </summary>
        [XmlAttribute( "Network" )]
		public int NetworkAddress
		{
			get { return mNetworkAddress; }
			set
			{
				if ( mNetworkAddress != value )
				{
					mNetworkAddress = value;

					xPropertyChanged( "NetworkAddress" );
					xPropertyChanged( "UseNetworkAddress" );
				}
			}
		}
        /// <summary>
        /// Written only by the NetworkAddress setter within this class, so each change goes through
        /// the notifications.
        /// </summary>
        private int mNetworkAddress;


        /// <summary>
        /// Panel counts as used only from 1 upward; 0 behaves like -1 for every flag and formatter
        /// here.
        /// </summary>
        [XmlAttribute( "Panel" )]
		public int PanelAddress
		{
			get { return mPanelAddress; }
			set
			{
				if ( mPanelAddress != value )
				{
					mPanelAddress = value;

					xPropertyChanged( "PanelAddress" );
					xPropertyChanged( "UsePanelAddress" );
				}
			}
		}
        private int mPanelAddress;
        

        /// <summary>
        /// Board, like network, counts as used from 0 upward.
        /// </summary>
        [XmlAttribute( "Board" )]
		public int Board
		{
			get { return mBoard; }
			set
			{
				if ( mBoard != value )
				{
					mBoard = value;

					xPropertyChanged( "Board" );
					xPropertyChanged( "UseBoard" );
				}
			}
		}
        private int mBoard;


        /// <summary>
        /// Loop, device, zone, channel, ZA, ZS and line all count as used only from 1 upward.
        /// </summary>
        [XmlAttribute( "Loop" )]
		public int LoopNumber
		{
			get { return mLoopNumber; }
			set
			{
				if ( mLoopNumber != value )
				{
					mLoopNumber = value;

					xPropertyChanged( "LoopNumber" );
					xPropertyChanged( "UseLoopNumber" );
				}
			}
		}
        private int mLoopNumber;


        [XmlAttribute( "Device" )]
		public int DeviceAddress
		{
			get { return mDeviceAddress; }
			set
			{
				if ( mDeviceAddress != value )
				{
					mDeviceAddress = value;

					xPropertyChanged( "DeviceAddress" );
					xPropertyChanged( "UseDeviceAddress" );
				}
			}
		}
        private int mDeviceAddress;


        [XmlAttribute( "Zone" )]
		public int ZoneNumber
		{
			get { return mZoneNumber; }
			set
			{
				if ( mZoneNumber != value )
				{
					mZoneNumber = value;

					xPropertyChanged( "ZoneNumber" );
					xPropertyChanged( "UseZoneNumber" );
				}
			}
		}
        private int mZoneNumber;


        [XmlAttribute( "Channel" )]
		public int ChannelNumber
		{
			get { return mChannelNumber; }
			set
			{
				if ( mChannelNumber != value )
				{
					mChannelNumber = value;

					xPropertyChanged( "ChannelNumber" );
					xPropertyChanged( "UseChannelNumber" );
				}
			}
		}
        private int mChannelNumber;
        

        [XmlAttribute( "ZA" )]
		public int ZANumber
		{
			get { return mZANumber; }
			set
			{
				if ( mZANumber != value )
				{
					mZANumber = value;

					xPropertyChanged( "ZANumber" );
					xPropertyChanged( "UseZANumber" );
				}
			}
		}
        private int mZANumber;


        [XmlAttribute( "ZS" )]
		public int ZSNumber
		{
			get { return mZSNumber; }
			set
			{
				if ( mZSNumber != value )
				{
					mZSNumber = value;

					xPropertyChanged( "ZSNumber" );
					xPropertyChanged( "UseZSNumber" );
				}
			}
		}
        private int mZSNumber;
        

        [XmlAttribute( "Line" )]
		public int LineNumber
		{
			get { return mLineNumber; }
			set
			{
				if ( mLineNumber != value )
				{
					mLineNumber = value;

					xPropertyChanged( "LineNumber" );
					xPropertyChanged( "UseLineNumber" );
				}
			}
		}
        private int mLineNumber;


        /// <summary>
        /// Nullable form of NetworkAddress; null when not set.
        /// </summary>
        [XmlIgnore]
		public int? NetworkAddressNulled
		{
			// Values below 0 read as null. Writing null or any negative stores the -1 marker,
			// while 0 is kept as a used network.
			get { return ( NetworkAddress < 0 ) ? ( null ) : ( NetworkAddress ); }
			set { if ( value == null || value.Value < 0 ) NetworkAddress = -1; else NetworkAddress = value.Value; }
		}


        /// <summary>
        /// Nullable form of PanelAddress; null when not set.
        /// </summary>
        [XmlIgnore]
		public int? PanelAddressNulled
		{
			// The threshold here is 1: writing 0 stores -1, so setting PanelAddressNulled to 0
			// reads back as null.
			get { return ( PanelAddress < 1 ) ? ( null ) : ( PanelAddress ); }
			set { if ( value == null || value.Value < 1 ) PanelAddress = -1; else PanelAddress = value.Value; }
		}
        

        /// <summary>
        /// Nullable form of Board; null when not set.
        /// </summary>
        [XmlIgnore]
		public int? BoardNulled
		{
			// Board keeps 0 as a real value, like network.
			get { return ( Board < 0 ) ? ( null ) : ( Board ); }
			set { if ( value == null || value.Value < 0 ) Board = -1; else Board = value.Value; }
		}


        /// <summary>
        /// Nullable form of LoopNumber; null when not set.
        /// </summary>
        [XmlIgnore]
		public int? LoopNumberNulled
		{
			// Loop and each part after it also use the threshold 1, so their Nulled setters fold 0
			// and negatives into -1.
			get { return ( LoopNumber < 1 ) ? ( null ) : ( LoopNumber ); }
			set { if ( value == null || value.Value < 1 ) LoopNumber = -1; else LoopNumber = value.Value; }
		}


        /// <summary>
        /// Nullable form of DeviceAddress; null when not set.
        /// </summary>
        [XmlIgnore]
		public int? DeviceAddressNulled
		{
			get { return ( DeviceAddress < 1 ) ? ( null ) : ( DeviceAddress ); }
			set { if ( value == null || value.Value < 1 ) DeviceAddress = -1; else DeviceAddress = value.Value; }
		}


        /// <summary>
        /// Nullable form of ZoneNumber; null when not set.
        /// </summary>
        [XmlIgnore]
		public int? ZoneNumberNulled
		{
			get { return ( ZoneNumber < 1 ) ? ( null ) : ( ZoneNumber ); }
			set { if ( value == null || value.Value < 1 ) ZoneNumber = -1; else ZoneNumber = value.Value; }
		}


        /// <summary>
        /// Nullable form of ChannelNumber; null when not set.
        /// </summary>
        [XmlIgnore]
		public int? ChannelNumberNulled
		{
			get { return ( ChannelNumber < 1 ) ? ( null ) : ( ChannelNumber ); }
			set { if ( value == null || value.Value < 1 ) ChannelNumber = -1; else ChannelNumber = value.Value; }
		}
        

        /// <summary>
        /// Nullable form of ZANumber; null when not set.
        /// </summary>
        [XmlIgnore]
		public int? ZANumberNulled
		{
			get { return ( ZANumber < 1 ) ? ( null ) : ( ZANumber ); }
			set { if ( value == null || value.Value < 1 ) ZANumber = -1; else ZANumber = value.Value; }
		}


        /// <summary>
        /// Nullable form of ZSNumber; null when not set.
        /// </summary>
        [XmlIgnore]
		public int? ZSNumberNulled
		{
			get { return ( ZSNumber < 1 ) ? ( null ) : ( ZSNumber ); }
			set { if ( value == null || value.Value < 1 ) ZSNumber = -1; else ZSNumber = value.Value; }
		}
        

        /// <summary>
        /// Nullable form of LineNumber; null when not set.
        /// </summary>
        [XmlIgnore]
		public int? LineNumberNulled
		{
			get { return ( LineNumber < 1 ) ? ( null ) : ( LineNumber ); }
			set { if ( value == null || value.Value < 1 ) LineNumber = -1; else LineNumber = value.Value; }
		}


        /// <summary>
        /// Indicates if this object has the NetworkAddress field set.
        /// </summary>
        [XmlIgnore]
		public bool UseNetworkAddress
		{
			// Reading true needs network >= 0. Writing true on an unused network sets 0, its
			// lowest used value, and writing false sets -1. Writing the current state changes
			// nothing, so an existing address is kept.
			get { return ( NetworkAddress >= 0 ); }
			set
			{
				if ( value != UseNetworkAddress )
				{
					if ( value )
					{
						NetworkAddress = 0;
					}
					else
					{
						NetworkAddress = -1;
					}
				}
			}
		}


        /// <summary>
        /// Indicates if this object has the PanelAddress field set.
        /// </summary>
        [XmlIgnore]
		public bool UsePanelAddress
		{
			// Turning the panel on picks 1, because 0 would still read as unused.
			get { return ( PanelAddress >= 1 ); }
			set
			{
				if ( value != UsePanelAddress )
				{
					if ( value )
					{
						PanelAddress = 1;
					}
					else
					{
						PanelAddress = -1;
					}
				}
			}
		}
        

        /// <summary>
        /// Indicates if this object has the Board field set.
        /// </summary>
        [XmlIgnore]
		public bool UseBoard
		{
			// Board turns on at 0, its lowest used value.
			get { return ( Board >= 0 ); }
			set
			{
				if ( value != UseBoard )
				{
					if ( value )
					{
						Board = 0;
					}
					else
					{
						Board = -1;
					}
				}
			}
		}


        /// <summary>
        /// Indicates if this object has the LoopNumber field set.
        /// </summary>
        [XmlIgnore]
		public bool UseLoopNumber
		{
			// Loop and the later Use flags turn on at 1 and off at -1, matching their >= 1
			// getters.
			get { return ( LoopNumber >= 1 ); }
			set
			{
				if ( value != UseLoopNumber )
				{
					if ( value )
					{
						LoopNumber = 1;
					}
					else
					{
						LoopNumber = -1;
					}
				}
			}
		}


        /// <summary>
        /// Indicates if this object has the DeviceAddress field set.
        /// </summary>
        [XmlIgnore]
		public bool UseDeviceAddress
		{
			get { return ( DeviceAddress >= 1 ); }
			set
			{
				if ( value != UseDeviceAddress )
				{
					if ( value )
					{
						DeviceAddress = 1;
					}
					else
					{
						DeviceAddress = -1;
					}
				}
			}
		}


        /// <summary>
        /// Indicates if this object has the ZoneNumber field set.
        /// </summary>
        [XmlIgnore]
		public bool UseZoneNumber
		{
			get { return ( ZoneNumber >= 1 ); }
			set
			{
				if ( value != UseZoneNumber )
				{
					if ( value )
					{
						ZoneNumber = 1;
					}
					else
					{
						ZoneNumber = -1;
					}
				}
			}
		}


        /// <summary>
        /// Indicates if this object has the ChannelNumber field set.
        /// </summary>
        [XmlIgnore]
		public bool UseChannelNumber
		{
			get { return ( ChannelNumber >= 1 ); }
			set
			{
				if ( value != UseChannelNumber )
				{
					if ( value )
					{
						ChannelNumber = 1;
					}
					else
					{
						ChannelNumber = -1;
					}
				}
			}
		}
        

        /// <summary>
        /// Indicates if this object has the ZANumber field set.
        /// </summary>
        [XmlIgnore]
		public bool UseZANumber
		{
			get { return ( ZANumber >= 1 ); }
			set
			{
				if ( value != UseZANumber )
				{
					if ( value )
					{
						ZANumber = 1;
					}
					else
					{
						ZANumber = -1;
					}
				}
			}
		}


        /// <summary>
        /// Indicates if this object has the ZSNumber field set.
        /// </summary>
        [XmlIgnore]
		public bool UseZSNumber
		{
			get { return ( ZSNumber >= 1 ); }
			set
			{
				if ( value != UseZSNumber )
				{
					if ( value )
					{
						ZSNumber = 1;
					}
					else
					{
						ZSNumber = -1;
					}
				}
			}
		}
        

        /// <summary>
        /// Indicates if this object has the LineNumber field set.
        /// </summary>
        [XmlIgnore]
		public bool UseLineNumber
		{
			get { return ( LineNumber >= 1 ); }
			set
			{
				if ( value != UseLineNumber )
				{
					if ( value )
					{
						LineNumber = 1;
					}
					else
					{
						LineNumber = -1;
					}
				}
			}
		}


        /*
         * Readonly properties.
         */

        [XmlIgnore]
		public bool IsOnANetwork
		{
			// The IsOnA* flags only test whether the listed parts are in use, never compare them
			// with another location. This is the only flag that reads NetworkAddress, so the
			// panel-based flags can hold with no network set.
			get
			{
				return
				(
					NetworkAddress >= 0
				);
			}
		}
        

        [XmlIgnore]
		public bool IsOnAPanel
		{
			get
			{
				return
				(
					PanelAddress >= 1
				);
			}
		}
        

        /// <summary>
        /// Panel channel needs panel and channel and does not look at board, so it also holds for
        /// locations that set a board.
        /// </summary>
        [XmlIgnore]
		public bool IsOnAPanelChannel
		{
			get
			{
				return
				(
					PanelAddress >= 1
					&& ChannelNumber >= 1
				);
			}
		}
        

        /// <summary>
        /// Board 0 counts, so panel 2 with board 0 is on a panel board.
        /// </summary>
        [XmlIgnore]
        public bool IsOnAPanelBoard
        {
            get
            {
                return
                (
                    PanelAddress >= 1
                    && Board >= 0
                );
            }
        }


        /// <summary>
        /// Implies IsOnAPanelBoard and IsOnAPanelChannel, so every caller in this class tests it
        /// before both.
        /// </summary>
        [XmlIgnore]
        public bool IsOnAPanelBoardChannel
        {
            get
            {
                return
                (
                    PanelAddress >= 1
                    && Board >= 0
                    && ChannelNumber >= 1
                );
            }
        }


        /// <summary>
        /// Holds whenever panel, board and line are in use, whether or not a device is.
        /// </summary>
        [XmlIgnore]
        public bool IsOnAPanelBoardLine
        {
            get
            {
                return
                (
                    PanelAddress >= 1
                    && Board >= 0
                    && LineNumber >= 1
                );
            }
        }



        [XmlIgnore]
        public bool IsOnAPanelBoardZS
        {
            get
            {
                return
                (
                    PanelAddress >= 1
                    && Board >= 0
                    && ZSNumber >= 1
                );
            }
        }


        /// <summary>
        /// Needs panel, board, line and device all in use. It implies IsOnAPanelBoardLine, which is
        /// why each caller in this class tests it before that flag.
        /// </summary>
        [XmlIgnore]
        public bool IsOnAPanelBoardLineDevice
        {
            get
            {
                return
                (
                    PanelAddress >= 1
                    && Board >= 0
                    && LineNumber >= 1
                    && DeviceAddress >= 1
                );
            }
        }

        /// <summary>
        /// Loop needs only panel and loop; board is not required.
        /// </summary>
        [XmlIgnore]
		public bool IsOnALoop
		{
			get
			{
				return
				(
					PanelAddress >= 1
					&& LoopNumber >= 1
				);
			}
		}
        

        /// <summary>
        /// Device here means a loop device: panel, loop and device in use, which implies IsOnALoop.
        /// </summary>
        [XmlIgnore]
		public bool IsOnADevice
		{
			get
			{
				return
				(
					PanelAddress >= 1
					&& LoopNumber >= 1
					&& DeviceAddress >= 1
				);
			}
		}


        /// <summary>
        /// The zone, ZA and ZS flags need no panel; each holds whenever its number is 1 or more.
        /// </summary>
        [XmlIgnore]
		public bool IsOnAZone
		{
			get
			{
				return
				(
					ZoneNumber >= 1
				);
			}
		}


        [XmlIgnore]
        public bool IsOnAZA
        {
            get
            {
                return
                (
                    ZANumber >= 1
                );
            }
        }


        [XmlIgnore]
        public bool IsOnAZS
        {
            get
            {
                return
                (
                    ZSNumber >= 1
                );
            }
        }


        /// <summary>
        /// Panel zone implies both IsOnAPanel and IsOnAZone, so callers test it before either.
        /// </summary>
        [XmlIgnore]
		public bool IsOnAPanelZone
		{
			get
			{
				return
				(
					PanelAddress >= 1
					&& ZoneNumber >= 1
				);
			}
		}


        /// <summary>
        /// Panel ZA and panel ZS each imply IsOnAPanel and are tested before it everywhere in this
        /// class.
        /// </summary>
        [XmlIgnore]
        public bool IsOnAPanelZA
        {
            get
            {
                return
                (
                    PanelAddress >= 1
                    && ZANumber >= 1
                );
            }
        }


        [XmlIgnore]
        public bool IsOnAPanelZS
        {
            get
            {
                return
                (
                    PanelAddress >= 1
                    && ZSNumber >= 1
                );
            }
        }
        

        /// <summary>
        /// XmlIgnore keeps these formatted strings out of the serialized attributes.
        /// </summary>
        [XmlIgnore]
		public string AsString
		{
			get
			{
				return
				(
					ToString()
				);
			}
		}
		

        /// <summary>
        /// Because ToStringLong is virtual, this follows any subclass override.
        /// </summary>
        [XmlIgnore]
		public string AsStringLong
		{
			get
			{
				return
				(
					ToStringLong()
				);
			}
		}

        /// <summary>
        /// Removes every space from the ToString result, including any that come from the resource
        /// formats or the separator.
        /// </summary>
        public string ToStringShort()
        {
            return
            (
                ToString().Replace( " ", String.Empty )
            );
        }

        #endregion // IFlexLocation Implementation


        #region Public Overrides
        /// <summary>
        /// Lists only the used parts, each through its short resource format, in the fixed order
        /// network, panel, board, loop, channel, device, zone, ZA, ZS, line, joined by LocationSep.
        /// A match with nothing used gives an empty string; one with only network 0 gives just the
        /// network entry.
        /// </summary>
        public override string ToString()
        {
            List<String> locStrs = new List<string>();
            if ( NetworkAddress >= 0 )		locStrs.Add( String.Format( Resources.NNumber, NetworkAddress ) );
            if ( PanelAddress >= 1 )		locStrs.Add( String.Format( Resources.PNumber, PanelAddress ) );
            if ( Board >= 0 )				locStrs.Add( String.Format( Resources.BNumber, Board ) );
            if ( LoopNumber >= 1 )			locStrs.Add( String.Format( Resources.LNumber, LoopNumber ) );
            if ( ChannelNumber >= 1 )		locStrs.Add( String.Format( Resources.CNumber, ChannelNumber ) );
            if ( DeviceAddress >= 1 )		locStrs.Add( String.Format( Resources.DNumber, DeviceAddress ) );
            if ( ZoneNumber >= 1 )			locStrs.Add( String.Format( Resources.ZNumber, ZoneNumber ) );
            if ( ZANumber >= 1 )            locStrs.Add( String.Format( Resources.ZANumber, ZANumber ) );
            if ( ZSNumber >= 1 )            locStrs.Add( String.Format( Resources.ZSNumber, ZSNumber ) );
            if ( LineNumber >= 1 )          locStrs.Add( String.Format( Resources.LNNumber, LineNumber ) );
            return
            (
                String.Join( Resources.LocationSep, locStrs )
            );
        }



        /// <summary>
        /// Same parts, order and thresholds as ToString, but with the long resource formats. Only
        /// the panel format is passed through Translations.Format first.
        /// </summary>
        public virtual string ToStringLong()
        {
            List<String> locStrs = new List<string>();
            if ( NetworkAddress >= 0 )		locStrs.Add( String.Format( Resources.NetworkNumber, NetworkAddress ) );
            if ( PanelAddress >= 1 )		locStrs.Add( String.Format( Translations.Format( Resources.PanelNumber ), PanelAddress ) );
            if ( Board >= 0 )				locStrs.Add( String.Format( Resources.BoardNumber, Board ) );
            if ( LoopNumber >= 1 )			locStrs.Add( String.Format( Resources.LoopNo, LoopNumber ) );
            if ( ChannelNumber >= 1 )		locStrs.Add( String.Format( Resources.ChannelNo, ChannelNumber ) );
            if ( DeviceAddress >= 1 )		locStrs.Add( String.Format( Resources.DeviceNumber, DeviceAddress ) );
            if ( ZoneNumber >= 1 )			locStrs.Add( String.Format( Resources.ZoneNo, ZoneNumber ) );
            if ( ZANumber >= 1 )            locStrs.Add( String.Format( Resources.ZANumber, ZANumber ) );
            if ( ZSNumber >= 1 )            locStrs.Add( String.Format( Resources.ZSNumber, ZSNumber ) );
            if ( LineNumber >= 1 )          locStrs.Add( String.Format( Resources.LineNumber, LineNumber) );
            return
            (
                String.Join( Resources.LocationSep, locStrs )
            );
        }

        #endregion // Public Overrides


        #region Public Methods
        /// <summary>
        /// Converts the match into a FlexLocation whose type is the most specific level this
        /// object's flags support, copying only the parts that type uses. The order is device,
        /// loop, board channel, board line device, board line, board ZS, board, panel channel,
        /// panel ZA, panel ZS, panel zone, panel, zone, network, then None. Example: network 2,
        /// panel 4, zone 7 and nothing else fails every earlier test and matches IsOnAPanelZone. It
        /// becomes NetworkPanelZone with panel 4, and the zone is copied afterwards only if that
        /// type reports IsZoned.
        /// </summary>
        public FlexLocation GenerateFlexLocation()
        {
            FlexLocation retVal = new FlexLocation();

            if ( IsOnADevice )
            {
                // Parts are copied through the Nulled properties, which read as null for any part
                // below its used threshold.
                retVal.Set( new FlexLocationType.NetworkPanelLoopDevice() );
                retVal.PanelAddressNulled = PanelAddressNulled;
                retVal.LoopNumberNulled = LoopNumberNulled;
                retVal.DeviceAddressNulled = DeviceAddressNulled;
            }
            else if ( IsOnALoop )
            {
                retVal.Set( new FlexLocationType.NetworkPanelLoop() );
                retVal.PanelAddressNulled = PanelAddressNulled;
                retVal.LoopNumberNulled = LoopNumberNulled;
            }
            else if ( IsOnAPanelBoardChannel )
            {
                // Board channel wins over board line device when both are in use, as in IsWithin.
                retVal.Set( new FlexLocationType.NetworkPanelBoardChannel() );
                retVal.PanelAddressNulled = PanelAddressNulled;
                retVal.BoardNulled = BoardNulled;
                retVal.ChannelNumberNulled = ChannelNumberNulled;
            }
            else if ( IsOnAPanelBoardLineDevice )
            {
                retVal.Set( new FlexLocationType.NetworkPanelBoardLineDevice() );
                retVal.PanelAddressNulled = PanelAddressNulled;
                retVal.BoardNulled = BoardNulled;
                retVal.LineNumberNulled = LineNumberNulled;
                retVal.DeviceAddressNulled = DeviceAddressNulled;
            }
            else if ( IsOnAPanelBoardLine )
            {
                retVal.Set( new FlexLocationType.NetworkPanelBoardLine() );
                retVal.PanelAddressNulled = PanelAddressNulled;
                retVal.BoardNulled = BoardNulled;
                retVal.LineNumberNulled = LineNumberNulled;
            }
            else if ( IsOnAPanelBoardZS )
            {
                retVal.Set( new FlexLocationType.NetworkPanelBoardZS() );
                retVal.PanelAddressNulled = PanelAddressNulled;
                retVal.BoardNulled = BoardNulled;
                retVal.ZSNumberNulled = ZSNumberNulled;
            }
            else if ( IsOnAPanelBoard )
            {
                retVal.Set( new FlexLocationType.NetworkPanelBoard() );
                retVal.PanelAddressNulled = PanelAddressNulled;
                retVal.BoardNulled = BoardNulled;
            }
            else if ( IsOnAPanelChannel )
            {
                retVal.Set( new FlexLocationType.NetworkPanelChannel() );
                retVal.PanelAddressNulled =PanelAddressNulled;
                retVal.ChannelNumberNulled = ChannelNumberNulled;
            }
            else if ( IsOnAPanelZA )
            {
                // The panel ZA, ZS and zone branches copy only the panel; their grouping number
                // comes from the type checks after the chain.
                retVal.Set( new FlexLocationType.NetworkPanelZA() );
                retVal.PanelAddressNulled = PanelAddressNulled;
            }
            else if ( IsOnAPanelZS )
            {
                retVal.Set( new FlexLocationType.NetworkPanelZS() );
                retVal.PanelAddressNulled = PanelAddressNulled;
            }
            else if ( IsOnAPanelZone )
            {
                retVal.Set( new FlexLocationType.NetworkPanelZone() );
                retVal.PanelAddressNulled =PanelAddressNulled;
            }
            else if ( IsOnAPanel )
            {
                retVal.Set( new FlexLocationType.NetworkPanel() );
                retVal.PanelAddressNulled = PanelAddressNulled;
            }
            else if ( IsOnAZone )
            {
                // A zone without a panel copies nothing here. Network and zone are filled after
                // the chain if the type asks for them.
                retVal.Set( new FlexLocationType.NetworkZone() );
            }
            else if ( IsOnANetwork )
            {
                // A ZA or ZS number without a panel has no branch of its own. Such a match becomes
                // a Network location when the network is used, or None otherwise.
                retVal.Set( new FlexLocationType.Network() );
            }
            else
            {
                retVal.Set( new FlexLocationType.None() );
            }

            // These four copies depend on flags of the chosen location type rather than on this
            // object, so a part this object uses is dropped when the type does not take it.
            if ( retVal.LocType.IsNetworked )
            {
                retVal.NetworkAddressNulled = NetworkAddressNulled;
            }

            if ( retVal.LocType.IsZoned )
            {
                retVal.ZoneNumberNulled = ZoneNumberNulled;
            }

            if ( retVal.LocType.IsZAed )
            {
                retVal.ZANumberNulled = ZANumberNulled;
            }

            if ( retVal.LocType.IsZSed )
            {
                retVal.ZSNumberNulled = ZSNumberNulled;
            }

            return
            (
                retVal
            );
        }

        #endregion // Public Methods


        #region ISettingsUIMap
        /// <summary>
        /// Adds one entry per part, in the order network, panel, board, loop, channel, device,
        /// zone, ZA, ZS, line. Each CheckSetting targets the part's Use flag and wraps a ValueInt
        /// on the raw value, and both are built with parentPropPath.
        /// </summary>
        public void GenerateUIMap( object data, string parentPropPath, ISettingsUIMapFramepartMulti map )
        {
            // The network range starts at 0 because 0 is a used network address. Switching the
            // check on goes through UseNetworkAddress and sets 0.
            map.Children.Add
            (
                new SettingsUIMap.CheckSetting( parentPropPath )
                {
                    Label = Resources.Network,
                        TargetProperty = "UseNetworkAddress",
                        Content = new SettingsUIMap.ValueInt( parentPropPath )
                        {
                            TargetProperty = "NetworkAddress",
                                MinValue = 0,
                                MaxValue = 255
                        }
                }
            );
            // The panel range starts at 1, the value UsePanelAddress sets on. Its label goes
            // through Translations.Format, as the panel format does in ToStringLong.
            map.Children.Add
            (
                new SettingsUIMap.CheckSetting( parentPropPath )
                {
                    Label = Translations.Format( Resources.Panel ),
                        TargetProperty = "UsePanelAddress",
                        Content = new SettingsUIMap.ValueInt( parentPropPath )
                        {
                            TargetProperty = "PanelAddress",
                                MinValue = 1,
                                MaxValue = 255
                        }
                }
            );
            // Board also allows 0, matching its >= 0 used threshold.
            map.Children.Add
            (
                new SettingsUIMap.CheckSetting( parentPropPath )
                {
                    Label = Resources.Board,
                        TargetProperty = "UseBoard",
                        Content = new SettingsUIMap.ValueInt( parentPropPath )
                        {
                            TargetProperty = "Board",
                                MinValue = 0,
                                MaxValue = 255
                        }
                }
            );
            // Loop and the entries after it start at 1, the value their Use flags set on.
            map.Children.Add
            (
                new SettingsUIMap.CheckSetting( parentPropPath )
                {
                    Label = Resources.Loop,
                        TargetProperty = "UseLoopNumber",
                        Content = new SettingsUIMap.ValueInt( parentPropPath )
                        {
                            TargetProperty = "LoopNumber",
                                MinValue = 1,
                                MaxValue = 255
                        }
                }
            );
            map.Children.Add
            (
                new SettingsUIMap.CheckSetting( parentPropPath )
                {
                    Label = Resources.Channel,
                        TargetProperty = "UseChannelNumber",
                        Content = new SettingsUIMap.ValueInt( parentPropPath )
                        {
                            TargetProperty = "ChannelNumber",
                                MinValue = 1,
                                MaxValue = 255
                        }
                }
            );
            map.Children.Add
            (
                new SettingsUIMap.CheckSetting( parentPropPath )
                {
                    Label = Resources.Device,
                        TargetProperty = "UseDeviceAddress",
                        Content = new SettingsUIMap.ValueInt( parentPropPath )
                        {
                            TargetProperty = "DeviceAddress",
                                MinValue = 1,
                                MaxValue = 255
                        }
                }
            );
            map.Children.Add
            (
                new SettingsUIMap.CheckSetting( parentPropPath )
                {
                    Label = Resources.Zone,
                        TargetProperty = "UseZoneNumber",
                        Content = new SettingsUIMap.ValueInt( parentPropPath )
                        {
                            TargetProperty = "ZoneNumber",
                                MinValue = 1,
                                MaxValue = 255
                        }
                }
            );
            map.Children.Add
            (
                new SettingsUIMap.CheckSetting( parentPropPath )
                {
                    Label = Resources.ZA,
                        TargetProperty = "UseZANumber",
                        Content = new SettingsUIMap.ValueInt( parentPropPath )
                        {
                            TargetProperty = "ZANumber",
                                MinValue = 1,
                                MaxValue = 255
                        }
                }
            );
            map.Children.Add
            (
                new SettingsUIMap.CheckSetting( parentPropPath )
                {
                    Label = Resources.ZS,
                        TargetProperty = "UseZSNumber",
                        Content = new SettingsUIMap.ValueInt( parentPropPath )
                        {
                            TargetProperty = "ZSNumber",
                                MinValue = 1,
                                MaxValue = 255
                        }
                }
            );
            map.Children.Add
            (
                new SettingsUIMap.CheckSetting( parentPropPath )
                {
                    Label = Resources.Line,
                        TargetProperty = "UseLineNumber",
                        Content = new SettingsUIMap.ValueInt( parentPropPath )
                        {
                            TargetProperty = "LineNumber",
                                MaxValue = 255
                        }
                }
            );
        }
        #endregion // ISettingsUIMap


        #region Settings Overrides
        /// <summary>
        /// Blank instance for the settings base, with every part at -1 (unused).
        /// </summary>
        protected override ISettings xNew()
        {
            return
            (
                new FlexLocationMatch()
            );
        }


        /// <summary>
        /// Copies the base state first. It then requires obj to be a FlexLocationMatch and throws
        /// InvalidCastException otherwise, by which point the base part has already been copied.
        /// </summary>
        protected override void xCopyFrom( Settings obj )
        {
            base.xCopyFrom( obj );

            FlexLocationMatch rhs = obj as FlexLocationMatch;
            if ( ReferenceEquals( rhs, null ) )
            {
                throw
                (
                    new InvalidCastException()
                );
            }

            // Parts are assigned through the properties, so only those that differ raise
            // notifications.
            NetworkAddress = rhs.NetworkAddress;
            PanelAddress = rhs.PanelAddress;
            Board = rhs.Board;
            LoopNumber = rhs.LoopNumber;
            DeviceAddress = rhs.DeviceAddress;
            ZoneNumber = rhs.ZoneNumber;
            ChannelNumber = rhs.ChannelNumber;
            ZANumber = rhs.ZANumber;
            ZSNumber = rhs.ZSNumber;
            LineNumber = rhs.LineNumber;
        }


        /// <summary>
        /// Equal only when the base agrees and all ten raw parts match, -1 markers included. A
        /// non-FlexLocationMatch, or any differing part, returns whatever xRetNotEqual yields.
        /// </summary>
        protected override bool xEquals( Settings obj )
        {
            if ( !base.xEquals( obj ) )
            {
                return
                (
                    false
                );
            }

            FlexLocationMatch rhs = obj as FlexLocationMatch;
            if ( ReferenceEquals( rhs, null ) )
            {
                return
                (
                    xRetNotEqual()
                );
            }

            return
            (
                (
                    NetworkAddress == rhs.NetworkAddress
                    && PanelAddress == rhs.PanelAddress
                    && Board == rhs.Board
                    && LoopNumber == rhs.LoopNumber
                    && DeviceAddress == rhs.DeviceAddress
                    && ZoneNumber == rhs.ZoneNumber
                    && ChannelNumber == rhs.ChannelNumber
                    && ZANumber == rhs.ZANumber
                    && ZSNumber == rhs.ZSNumber
                    && LineNumber == rhs.LineNumber
                )
                ||
                xRetNotEqual()
            );
        }


        /// <summary>
        /// XORs the base hash with a hash of the same ten raw parts that xEquals compares, so equal
        /// matches hash alike; changing any part can change the hash.
        /// </summary>
        protected override int xHashCode()
        {
            return
            (
                base.xHashCode()
                ^
                Hashing.sGenHashCode
                (
                    NetworkAddress,
                    PanelAddress,
                    Board,
                    LoopNumber,
                    DeviceAddress,
                    ZoneNumber,
                    ChannelNumber,
                    ZANumber,
                    ZSNumber,
                    LineNumber
                )
            );
        }
        #endregion // Settings Overrides
    }
}
