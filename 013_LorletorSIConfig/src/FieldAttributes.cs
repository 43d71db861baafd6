using System;

namespace Lorletor.SI.Config
{
    /// <summary>
    /// Names the panel-side field a settings member stands for, with its allowed range, its
    /// default or the type that translates its value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class FieldAttribute : Attribute
    {
        public string Name { get; }
        public int Min { get; }
        public int Max { get; }
        public object Default { get; }
        public Type Translator { get; }

        public FieldAttribute(string name, int min, int max)
        {
            Name = name;
            Min = min;
            Max = max;
        }

        public FieldAttribute(string name, object defaultValue)
        {
            Name = name;
            Default = defaultValue;
        }

        public FieldAttribute(string name, Type translator)
        {
            Name = name;
            Translator = translator;
        }
    }

    /// <summary>
    /// Places a section in the settings tree by its path ("@Loops", "@Loops/Loop"); a list takes
    /// one for itself and one for its items.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
    public class FieldTreeAttribute : Attribute
    {
        public string Path { get; }

        public FieldTreeAttribute(string path)
        {
            Path = path;
        }
    }

    /// <summary>
    /// Translator named by Field for TimeSpan times of day (DayStart, NightStart).
    /// </summary>
    public class TimeTranslator
    {
    }
}
