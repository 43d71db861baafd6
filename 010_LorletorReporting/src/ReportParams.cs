/*
 * Holds named string values passed to the stylesheet as parameters.
 */
namespace Lorletor.Reporting
{
    using System.Collections.Generic;

    public class ReportParams : Dictionary<string, string>
    {
        public ReportParams()
            : base()
        {
        }
    }
}
