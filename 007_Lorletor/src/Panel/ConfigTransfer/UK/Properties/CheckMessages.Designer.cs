namespace Lorletor.Panel.ConfigTransfer.UK.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0"), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class CheckMessages
    {
        private static System.Resources.ResourceManager resourceMan;

        private static System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal CheckMessages()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("Lorletor.Panel.ConfigTransfer.UK.Properties.CheckMessages", typeof(CheckMessages).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string AddressDensity
        {
            get
            {
                return ResourceManager.GetString("AddressDensity", resourceCulture);
            }
        }

        internal static string DeviceIsolatesItself
        {
            get
            {
                return ResourceManager.GetString("DeviceIsolatesItself", resourceCulture);
            }
        }

        internal static string DKAZ2DSources
        {
            get
            {
                return ResourceManager.GetString("DKAZ2DSources", resourceCulture);
            }
        }

        internal static string DoubleKnockSources
        {
            get
            {
                return ResourceManager.GetString("DoubleKnockSources", resourceCulture);
            }
        }

        internal static string EmptyIsolateList
        {
            get
            {
                return ResourceManager.GetString("EmptyIsolateList", resourceCulture);
            }
        }

        internal static string EmptyLoops
        {
            get
            {
                return ResourceManager.GetString("EmptyLoops", resourceCulture);
            }
        }

        internal static string IfcIndexesInvalid
        {
            get
            {
                return ResourceManager.GetString("IfcIndexesInvalid", resourceCulture);
            }
        }

        internal static string IsolateListEmptyOrBig
        {
            get
            {
                return ResourceManager.GetString("IsolateListEmptyOrBig", resourceCulture);
            }
        }

        internal static string OutputHasGlobalAndNonGlobal
        {
            get
            {
                return ResourceManager.GetString("OutputHasGlobalAndNonGlobal", resourceCulture);
            }
        }

        internal static string OutputTriggerSources
        {
            get
            {
                return ResourceManager.GetString("OutputTriggerSources", resourceCulture);
            }
        }

        internal static string SourceListSize
        {
            get
            {
                return ResourceManager.GetString("SourceListSize", resourceCulture);
            }
        }

        internal static string TextTooLong
        {
            get
            {
                return ResourceManager.GetString("TextTooLong", resourceCulture);
            }
        }

        internal static string TooManyIoUnits
        {
            get
            {
                return ResourceManager.GetString("TooManyIoUnits", resourceCulture);
            }
        }

        internal static string TooManySounders
        {
            get
            {
                return ResourceManager.GetString("TooManySounders", resourceCulture);
            }
        }

        internal static string TooManySoundersNumber
        {
            get
            {
                return ResourceManager.GetString("TooManySoundersNumber", resourceCulture);
            }
        }

        internal static string TypeCEmpty
        {
            get
            {
                return ResourceManager.GetString("TypeCEmpty", resourceCulture);
            }
        }

        internal static string ZoneGroupsLimit
        {
            get
            {
                return ResourceManager.GetString("ZoneGroupsLimit", resourceCulture);
            }
        }

        internal static string ZoneGroupsLimitNumber
        {
            get
            {
                return ResourceManager.GetString("ZoneGroupsLimitNumber", resourceCulture);
            }
        }
    }
}
