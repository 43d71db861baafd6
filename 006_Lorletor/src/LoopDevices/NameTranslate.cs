/*
 * Expands each {key} in a name into the string stored under that key in the DeviceNames resources,
 * copying the text outside braces unchanged; the ResourceManager is created on first use and kept
 * in a shared static field.
 */
using System;
using System.Text;
using System.Resources;
using Lorletor.LoopDevices.Properties;

namespace Lorletor.LoopDevices
{
    public class NameTranslate
    {
        public static ResourceManager RM;
        public static string sTranlate(string name)
        {
            int leftIndex = name.IndexOf('{');
            // Names without an opening brace are returned as given, before any resource lookup
            // takes place.
            if (leftIndex == -1)
                return name;
            StringBuilder b = new StringBuilder();
            b.Append(name.Substring(0, leftIndex));
            if (RM == null)
                RM = new ResourceManager("Lorletor.LoopDevices.Properties.DeviceNames",
                        typeof(DeviceNames).Assembly);

            while (leftIndex > -1)
            {
                int rightIndex = name.IndexOf('}', leftIndex);
                // An unclosed brace or a key with no resource throws, with the whole name in the
                // message.
                if (rightIndex == -1)
                    throw new Exception(string.Format(Messages.TranslationNotExist, name));
                string key = name.Substring(leftIndex + 1, rightIndex - leftIndex - 1);
                string val = RM.GetString(key);
                if (val == null)
                    throw new Exception(string.Format(Messages.TranslationNotExist, name));
                b.Append(val);

                // The search resumes from the closing brace, so for "A{x}B" the trailing "B" is
                // appended after the value of x.
                leftIndex = name.IndexOf('{', rightIndex);
                if (leftIndex == -1)
                    b.Append(name.Substring(rightIndex + 1, name.Length - rightIndex - 1));
                else
                    b.Append(name.Substring(rightIndex + 1, leftIndex - rightIndex - 1));
            }

            return b.ToString();
        }
    }
}
