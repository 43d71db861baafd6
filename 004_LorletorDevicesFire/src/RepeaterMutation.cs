/*
 * Renames repeater configuration entries: ApplyTo skips any item that is not an IDAndName and
 * otherwise sets its Name to RepeaterName when RepeaterType matches.
 */
namespace Lorletor.Devices.Fire
{
    using Utils;

    public class RepeaterMutation : Mutation
    {
        public class IDAndName
        {
            public int ID { get; }

            public string Name { get; set; }

            public IDAndName(int id, string name)
            {
                ID = id;
                Name = name;
            }
        }

        public int? RepeaterType { get; }

        public string RepeaterName { get; }

        public RepeaterMutation(int? repeaterType, string repeaterName)
        {
            RepeaterType = repeaterType;
            RepeaterName = repeaterName;
        }

        public override void ApplyTo(object item)
        {
            if (!(item is IDAndName configData))
            {
                return;
            }

            // A null RepeaterType matches every ID; with RepeaterType 3, only an entry whose ID is
            // 3 is renamed.
            if ((!RepeaterType.HasValue) || (RepeaterType.Value == configData.ID))
            {
                configData.Name = RepeaterName;
            }
        }
    }
}
