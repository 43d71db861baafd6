using System;
using System.Windows.Forms;
using Lorletor.SI.Config;

namespace Lorletor.SI.Common
{
    /// <summary>
    /// The page of a site: lists the site's child units of the given type (its panels) under the
    /// site's name, with add and delete going through the site unit.
    /// </summary>
    public class UCSite : UCChildList
    {
        public UCSite(Form parent, SiteUnit unit, SISettings.Site settings, Type showOnlyUnit)
            : base(parent, settings.Name, unit, showOnlyUnit)
        {
        }
    }
}
