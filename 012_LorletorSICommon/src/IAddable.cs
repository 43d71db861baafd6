/*
 * Declares read-only Icon16, Icon32 and Icon64 images plus a name and description.
 */
using System;
using WFImage = System.Drawing.Image;

namespace Lorletor.SI.Common
{
    public interface IAddable
    {
        WFImage Icon16 { get; }
        WFImage Icon32 { get; }
        WFImage Icon64 { get; }

        String Name { get; }
        String Description { get; }
    }
}
