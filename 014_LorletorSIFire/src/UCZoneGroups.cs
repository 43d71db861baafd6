/*
 * Edits the allocations of fire zone groups: the combo picks one group, and two list views split
 * the candidate panel and zone entries into unallocated (left) and allocated (right).
 * sCalculateAvailable builds the candidates, and xFillForSelected sorts them into the two lists
 * through xAddEntry. The arrow buttons move items and then call setting_Changed, which rewrites
 * the selected group's Allocated list and Comment from what the allocated list view holds. mIgnore
 * is the shared guard that stops this write-back while the lists are being filled by code, and
 * xDoDisables locks editing for panels managed by the grid map or by automatic zone groups.
 */
using static Lorletor.SI.Config.SISettings;
using Lorletor.SI.Fire.Properties;
using Lorletor.Utils;
using Lorletor.Utils.XML;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Lorletor.SI.Fire
{
  public partial class UCZoneGroups : UserControl
  {
    /// <summary>
    /// True while code fills the controls, so the TextChanged and SelectedIndexChanged handlers
    /// don't write half-built lists back into the group.
    /// </summary>
    private bool mIgnore;
    private readonly FireSite mSiteSettings;
    private readonly FirePanel mPanelSettings;
    private readonly FireZoneGroups mSettings;

    /// <summary>
    /// Builds the candidates in three passes: one entry per enumerated panel and zone, then one
    /// panel-0 "any panel" entry per distinct zone number in ascending order, then any existing
    /// entries not already produced. Example: panels 1 and 2, each with zones 1 and 2, and a group
    /// numbered 5 give four specific entries, then any-panel entries for zones 1, 2 and 5.
    /// </summary>
    public static IEnumerable<AllocatedEntry> sCalculateAvailable( FireSite site, IEnumerable<AllocatedEntry> existingEntries, FireZoneGroup forZoneGroup )
    {
      var retVal = new List<AllocatedEntry>();
      var anyPanelZones = new SortedList<int, int>();

      if ( forZoneGroup != null )
      {
        // The group's own number is added as an any-panel zone even when no panel has a zone with
        // that number.
        anyPanelZones[ forZoneGroup.Number ] = 1;
      }

      foreach( var panel in site.EnumerateFirePanels( true ) )
      {
        foreach( var zone in panel.EnumerateFireZones( true ) )
        {
          anyPanelZones[ zone.Number ] = 1;

          var entry = new AllocatedEntry();
          entry.Panel = panel.Address;
          entry.Zone = zone.Number;

          // Entries that AllocatedEntry.Equals treats as duplicates are skipped, so the first
          // description built for them is kept.
          if ( !retVal.Any( r => r.Equals( entry ) ) )
          {
            entry.Description = string.Format( Translations.Format( Resources.ZoneGroupEntryName ), panel.Address, panel.Text, panel.CalculateZone( zone ), zone.Text );
            retVal.Add( entry );
          }
        }
      }

      //add in entry for any panel and zone

      foreach( var zone in anyPanelZones.Keys )
      {
        var entry = new AllocatedEntry();
        entry.Panel = 0;  //any panel
        entry.Zone = zone;
        entry.Description = string.Format( Translations.Format( Resources.ZoneGroupEntryAnyPanelName ), zone );

        retVal.Add( entry );
      }


      //finally, readd the settings retvalue to the end

      if ( existingEntries != null )
      {
        // Stored allocations that match no enumerated entry are still listed, so they stay visible
        // and can be kept or removed. The description is written on the object Clone returns, not
        // on aeGroup.
        foreach( var aeGroup in existingEntries )
        {
          if ( !retVal.Any( r => r.Equals( aeGroup ) ) )
          {
            var fr = aeGroup.Clone() as AllocatedEntry;

            if ( aeGroup.Panel == 0 )
            {
              fr.Description = string.Format( Translations.Format( Resources.ZoneGroupEntryAnyPanelName ), aeGroup.Zone );
            }
            else
            {
              // The description format depends on what can still be found: panel and zone, the
              // panel only, or neither.
              var panel = site.FindPanel( aeGroup.Panel );
              var zone = panel == null ? null : panel.FindZone( aeGroup.Zone );

              if ( panel != null && zone != null )
              {
                fr.Description = string.Format( Translations.Format( Resources.ZoneGroupEntryName ), panel.Address, panel.Text, panel.CalculateZone( zone ), zone.Text );
              }
              else if ( panel != null )
              {
                fr.Description = string.Format( Translations.Format( Resources.ZoneGroupEntryNameNoZone ), panel.Address, panel.Text, panel.CalculateZone( aeGroup.Zone ) );
              }
              else
              {
                fr.Description = string.Format( Translations.Format( Resources.ZoneGroupEntryBasic ), aeGroup.Panel, aeGroup.Zone );
              }
            }

            retVal.Add( fr );
          }
        }
      }

      return retVal;
    }

    /// <summary>
    /// Fills the combo while mIgnore is set, so selecting the first item doesn't trigger a fill
    /// before the constructor finishes. The lists are then filled once, explicitly.
    /// </summary>
    public UCZoneGroups( FireSite siteSettings, FirePanel panelSettings, FireZoneGroups settings )
    {
      mSiteSettings = siteSettings;
      mPanelSettings = panelSettings;
      mSettings = settings;

      InitializeComponent();

      try
      {
        mIgnore = true;

        foreach( var zg in mSettings.Groups )
        {
          cboZoneGroup.Items.Add( new Option( zg, string.Format( Resources.ZoneGroupNumber, zg.Number ) ) );
        }

        if ( cboZoneGroup.Items.Count > 0 )
        {
          cboZoneGroup.SelectedIndex = 0;
        }
      }
      finally
      {
        mIgnore = false;
      }

      xFillForSelected();
      xDoDisables();
    }

    /// <summary>
    /// Returns null when nothing is selected, for example when the settings hold no groups.
    /// </summary>
    private FireZoneGroup xGetSelected()
    {
      var opt = cboZoneGroup.SelectedItem as Option;

      if ( opt != null )
      {
        return (FireZoneGroup)opt.Value;
      }

      return null;
    }

    /// <summary>
    /// Clears and refills both lists for the selected group. mIgnore stops the txtComment
    /// assignment from running setting_Changed, which would otherwise clear Allocated while the
    /// lists are still only partly filled. With no selection it returns before xDoDisables, and the
    /// finally block still clears the flag.
    /// </summary>
    private void xFillForSelected()
    {
      try
      {
        mIgnore = true;

        xReset();
        var selected = xGetSelected();

        if ( selected == null )
        {
          return;
        }

        foreach( var aes in sCalculateAvailable( mSiteSettings, selected.Allocated, selected ) )
        {
          xAddEntry( selected, aes );
        }

        txtComment.Text = selected.Comment;

        xSetText( Resources.Zones );
        xDoDisables();
      }
      finally
      {
        mIgnore = false;
      }
    }

    /// <summary>
    /// An entry goes to the allocated list when it equals any entry in selected.Allocated, and to
    /// the source list otherwise. Tag keeps the entry so setting_Changed can read it back.
    /// </summary>
    private void xAddEntry( FireZoneGroup selected, AllocatedEntry entry )
    {
      var lvi = new ListViewItem( entry.ToString() );
      lvi.Tag = entry;

      bool found = false;

      foreach( var aeAlloc in selected.Allocated )
      {
        if ( aeAlloc.Equals( entry ) )
        {
          found = true;
          break;
        }
      }

      if ( found )
      {
        lvAllocated.Items.Add( lvi );
      }
      else
      {
        lvSource.Items.Add( lvi );
      }
    }

    /// <summary>
    /// Resizes the columns first. The grid map check comes before the automatic range check, and
    /// both set the same flag. Example: with automatic groups 10 to 20, group 15 is locked and
    /// group 21 is not. The combo stays enabled, so locked groups can still be viewed.
    /// </summary>
    private void xDoDisables()
    {
      UCZoneGroups_Resize( null, null );

      var selected = xGetSelected();

      bool isUsedByGridMap = false;

      if ( mSiteSettings.GridMap.Enabled && mSiteSettings.GetPanelsEffectedByGridMap().Any( r => r.Address == mPanelSettings.Address ) )
      {
        lblErrorMsg.Text = Resources.GridMapManagedSetting;
        isUsedByGridMap = true;
      }
      else if ( mPanelSettings.EnableAutomaticZoneGroups && selected != null && ( selected.Number >= mPanelSettings.AutomaticZoneGroupsStart && selected.Number <= mPanelSettings.AutomaticZoneGroupsEnd ) )
      {
        lblErrorMsg.Text = Resources.AutoZGManagedSetting;
        isUsedByGridMap = true;
      }

      btAdd.Enabled = !isUsedByGridMap;
      btAddAll.Enabled = !isUsedByGridMap;
      btRemove.Enabled = !isUsedByGridMap;
      btRemoveAll.Enabled = !isUsedByGridMap;
      btReset.Enabled = !isUsedByGridMap;
      btResetAll.Enabled = !isUsedByGridMap;
      lblErrorMsg.Visible = isUsedByGridMap;
      txtComment.Enabled = !isUsedByGridMap;
    }

    private void xReset()
    {
      lvSource.Items.Clear();
      lvAllocated.Items.Clear();
    }

    private void xSetText( string itemName )
    {
      colSource.Text = string.Format( Resources.SourceText, itemName );
      colAllocated.Text = string.Format( Resources.AllocatedText, itemName );
    }

    /// <summary>
    /// The selection is copied into a list first, because removing items from source also changes
    /// its SelectedItems. The moved items are appended at the end of dest.
    /// </summary>
    private void xAdd( ListView source, ListView dest )
    {
      var items = new List<ListViewItem>();

      foreach( ListViewItem lvi in source.SelectedItems )
      {
        items.Add( lvi );
      }

      foreach( var item in items )
      {
        source.Items.Remove( item );
      }

      dest.Items.AddRange( items.ToArray() );

      setting_Changed( null, null );
    }

    /// <summary>
    /// Moves every item, appending it after the items dest already holds, so the order
    /// sCalculateAvailable produced isn't restored.
    /// </summary>
    private void xAddAll( ListView source, ListView dest )
    {
      var items = new List<ListViewItem>();

      foreach( ListViewItem lvi in source.Items )
      {
        items.Add( lvi );
      }

      source.Items.Clear();

      dest.Items.AddRange( items.ToArray() );

      setting_Changed( null, null );
    }

    /// <summary>
    /// Rewrites the selected group's Comment and its Allocated list, in the allocated list's
    /// display order. Does nothing while mIgnore is set or when no group is selected.
    /// </summary>
    private void setting_Changed( object sender, EventArgs e )
    {
      if ( mIgnore )
      {
        return;
      }

      var selected = xGetSelected();

      if ( selected == null )
      {
        return;
      }

      selected.Comment = txtComment.Text;

      selected.Allocated.Clear();

      foreach( ListViewItem lvi in lvAllocated.Items )
      {
        var ae = (AllocatedEntry)lvi.Tag;
        selected.Allocated.Add( ae );
      }
    }

    private void cboZoneGroup_SelectedIndexChanged( object sender, EventArgs e )
    {
      if ( mIgnore )
      {
        return;
      }

      xFillForSelected();
    }

    /// <summary>
    /// Each list has a single column, sized to the list's client width so it fills the view. This
    /// runs on the control's Resize and on each list's ClientSizeChanged.
    /// </summary>
    private void UCZoneGroups_Resize( object sender, EventArgs e )
    {
      colSource.Width = lvSource.ClientSize.Width;
      colAllocated.Width = lvAllocated.ClientSize.Width;
    }

    private void btAdd_Click( object sender, EventArgs e )
    {
      xAdd( lvSource, lvAllocated );
    }

    private void btAddAll_Click( object sender, EventArgs e )
    {
      xAddAll( lvSource, lvAllocated );
    }

    private void btRemove_Click( object sender, EventArgs e )
    {
      xAdd( lvAllocated, lvSource );
    }

    private void btRemoveAll_Click( object sender, EventArgs e )
    {
      xAddAll( lvAllocated, lvSource );
    }

    /// <summary>
    /// Asks for confirmation, then resets only the selected group and rebuilds the lists from its
    /// new state.
    /// </summary>
    private void btReset_Click( object sender, EventArgs e )
    {
      var selected = xGetSelected();

      if ( selected == null )
      {
        return;
      }

      if ( MessageBox.Show( this, Resources.ConfirmResetZoneGroup, Resources.PleaseConfirm, MessageBoxButtons.OKCancel, MessageBoxIcon.Question ) == DialogResult.Cancel )
      {
        return;
      }

      selected.ResetToDefault( false );

      xFillForSelected();
    }

    /// <summary>
    /// Resets every group through mSettings, but only the selected group is shown again afterwards.
    /// </summary>
    private void btResetAll_Click( object sender, EventArgs e )
    {
      if ( MessageBox.Show( this, Resources.ConfirmResetAllZoneGroups, Resources.PleaseConfirm, MessageBoxButtons.OKCancel, MessageBoxIcon.Question ) == DialogResult.Cancel )
      {
        return;
      }

      mSettings.ResetAllToDefault( false );

      xFillForSelected();
    }
  }
}
