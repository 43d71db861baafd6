/*
 * Fills a read-only grid with the sanity-check findings for one site, listing every error before
 * any warning, and picks the large image and title from them. The constructor does all the work,
 * so the dialog is ready to show once built.
 */
using System.Drawing;
using System.Windows.Forms;
using Lorletor.SI.Common.Properties;
using static Lorletor.SI.Config.SanityTests;
using static Lorletor.SI.Config.SISettings;
using System.Collections.Generic;
using Lorletor.Utils;
using Panel = Lorletor.SI.Config.SISettings.Panel;

namespace Lorletor.SI.Common
{
	/// <summary>
	/// A dialog showing errors detected during sanity checks on a site.
	/// </summary>
	public partial class DlgErrorChecks : Form
	{
		public DlgErrorChecks( string siteName, IEnumerable< FoundError > errors )
		{
			InitializeComponent();

			Image warningImage = Resources.warning16;
			Image errorImage = Resources.noentry16;

			bool hasErrors = false;

			// Errors and warnings are read in two passes over the same sequence so errors come
			// first in the grid; only the error pass sets hasErrors.
			foreach( FoundError foundError in errors ) {
				if( !foundError.IsWarning ) {
					hasErrors = true;

					dgvErrors.Rows.Add(
						errorImage,
						string.Format( Resources.TextBracketText, string.Format( Translations.Format( Resources.PanelNumber ), ( ( Panel ) foundError.Panel ).Address ), ( ( Panel ) foundError.Panel ).Text ),
						foundError.Location,
						foundError.Error );
				}
			}

			foreach( FoundError foundError in errors ) {
				if( foundError.IsWarning ) {
					dgvErrors.Rows.Add(
						warningImage,
						string.Format( Resources.TextBracketText, string.Format( Translations.Format( Resources.PanelNumber ), ( ( Panel ) foundError.Panel ).Address ), ( ( Panel ) foundError.Panel ).Text ),
						foundError.Location,
						foundError.Error );
				}
			}

			dgvErrors.ClearSelection();

			// The large image shows the error icon when at least one non-warning was found,
			// otherwise the warning icon, even when the list was empty.
			pbError.Image = hasErrors ? Resources.noentry64 : Resources.warning64;

			Text = string.Format( Resources.TextBracketText, Text, siteName );
			colPanel.HeaderText = Lorletor.Utils.Translations.Format( colPanel.HeaderText );
		}
	}
}
