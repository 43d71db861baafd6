/*
 * Pairs an integer with a display name. ToString shows the name, or an empty string while Name is
 * null, as it is after the parameterless constructor.
 */
using System.Xml.Serialization;

namespace Lorletor.Utils.XML
{
    public class ValueString
    {
        public int Value { get; set; }
        public string Name { get; set; }

        public ValueString(int value, string name)
        {
            Value = value;
            Name = name;
        }

        public ValueString()
        {
        }

        public override string ToString()
        {
            return Name != null ? Name : string.Empty;
        }
    }
}
