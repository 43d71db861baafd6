namespace Lorletor.Panel.ConfigTransfer.UK.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0"), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class DbSchemas
    {
        private static System.Resources.ResourceManager resourceMan;

        private static System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal DbSchemas()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("Lorletor.Panel.ConfigTransfer.UK.Properties.DbSchemas", typeof(DbSchemas).Assembly);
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

        internal static string DefaultSiteName
        {
            get
            {
                return ResourceManager.GetString("DefaultSiteName", resourceCulture);
            }
        }

        internal static string schema_0
        {
            get
            {
                return ResourceManager.GetString("schema_0", resourceCulture);
            }
        }

        internal static string schema_1
        {
            get
            {
                return ResourceManager.GetString("schema_1", resourceCulture);
            }
        }

        internal static string schema_10
        {
            get
            {
                return ResourceManager.GetString("schema_10", resourceCulture);
            }
        }

        internal static string schema_11
        {
            get
            {
                return ResourceManager.GetString("schema_11", resourceCulture);
            }
        }

        internal static string schema_12
        {
            get
            {
                return ResourceManager.GetString("schema_12", resourceCulture);
            }
        }

        internal static string schema_13
        {
            get
            {
                return ResourceManager.GetString("schema_13", resourceCulture);
            }
        }

        internal static string schema_14
        {
            get
            {
                return ResourceManager.GetString("schema_14", resourceCulture);
            }
        }

        internal static string schema_15
        {
            get
            {
                return ResourceManager.GetString("schema_15", resourceCulture);
            }
        }

        internal static string schema_16
        {
            get
            {
                return ResourceManager.GetString("schema_16", resourceCulture);
            }
        }

        internal static string schema_17
        {
            get
            {
                return ResourceManager.GetString("schema_17", resourceCulture);
            }
        }

        internal static string schema_18
        {
            get
            {
                return ResourceManager.GetString("schema_18", resourceCulture);
            }
        }

        internal static string schema_19
        {
            get
            {
                return ResourceManager.GetString("schema_19", resourceCulture);
            }
        }

        internal static string schema_2
        {
            get
            {
                return ResourceManager.GetString("schema_2", resourceCulture);
            }
        }

        internal static string schema_20
        {
            get
            {
                return ResourceManager.GetString("schema_20", resourceCulture);
            }
        }

        internal static string schema_21
        {
            get
            {
                return ResourceManager.GetString("schema_21", resourceCulture);
            }
        }

        internal static string schema_22
        {
            get
            {
                return ResourceManager.GetString("schema_22", resourceCulture);
            }
        }

        internal static string schema_23
        {
            get
            {
                return ResourceManager.GetString("schema_23", resourceCulture);
            }
        }

        internal static string schema_24
        {
            get
            {
                return ResourceManager.GetString("schema_24", resourceCulture);
            }
        }

        internal static string schema_25
        {
            get
            {
                return ResourceManager.GetString("schema_25", resourceCulture);
            }
        }

        internal static string schema_26
        {
            get
            {
                return ResourceManager.GetString("schema_26", resourceCulture);
            }
        }

        internal static string schema_27
        {
            get
            {
                return ResourceManager.GetString("schema_27", resourceCulture);
            }
        }

        internal static string schema_28
        {
            get
            {
                return ResourceManager.GetString("schema_28", resourceCulture);
            }
        }

        internal static string schema_29
        {
            get
            {
                return ResourceManager.GetString("schema_29", resourceCulture);
            }
        }

        internal static string schema_3
        {
            get
            {
                return ResourceManager.GetString("schema_3", resourceCulture);
            }
        }

        internal static string schema_30
        {
            get
            {
                return ResourceManager.GetString("schema_30", resourceCulture);
            }
        }

        internal static string schema_31
        {
            get
            {
                return ResourceManager.GetString("schema_31", resourceCulture);
            }
        }

        internal static string schema_32
        {
            get
            {
                return ResourceManager.GetString("schema_32", resourceCulture);
            }
        }

        internal static string schema_33
        {
            get
            {
                return ResourceManager.GetString("schema_33", resourceCulture);
            }
        }

        internal static string schema_34
        {
            get
            {
                return ResourceManager.GetString("schema_34", resourceCulture);
            }
        }

        internal static string schema_35
        {
            get
            {
                return ResourceManager.GetString("schema_35", resourceCulture);
            }
        }

        internal static string schema_4
        {
            get
            {
                return ResourceManager.GetString("schema_4", resourceCulture);
            }
        }

        internal static string schema_5
        {
            get
            {
                return ResourceManager.GetString("schema_5", resourceCulture);
            }
        }

        internal static string schema_6
        {
            get
            {
                return ResourceManager.GetString("schema_6", resourceCulture);
            }
        }

        internal static string schema_7
        {
            get
            {
                return ResourceManager.GetString("schema_7", resourceCulture);
            }
        }

        internal static string schema_8
        {
            get
            {
                return ResourceManager.GetString("schema_8", resourceCulture);
            }
        }

        internal static string schema_9
        {
            get
            {
                return ResourceManager.GetString("schema_9", resourceCulture);
            }
        }

        internal static string SchemaName
        {
            get
            {
                return ResourceManager.GetString("SchemaName", resourceCulture);
            }
        }
    }
}
