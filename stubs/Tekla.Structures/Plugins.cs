// Stand-in of the CAD host's API (Tekla.Structures.Plugins): the host is not rebuilt; the base of
// drawing plug-ins and the attributes that describe them.
using System;
using System.Collections.Generic;
using Tekla.Structures.Drawing;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Plugins
{
    public abstract class DrawingPluginBase
    {
        public class InputDefinition
        {
            internal ViewBase View;
            internal DrawingObject Object;
            internal Point Point;
        }

        public enum UpdateMode { INPUT_CHANGED }

        public abstract List<InputDefinition> DefineInput();
        public abstract bool Run(List<InputDefinition> Input);

        /// <summary>The host's markers of an attribute that holds no value.</summary>
        public const int DefaultInt = int.MinValue;
        public const double DefaultDouble = int.MinValue;

        public bool IsDefaultValue(int value) => value == DefaultInt;
        public bool IsDefaultValue(double value) => value == DefaultDouble;
        public bool IsDefaultValue(string value) => string.IsNullOrEmpty(value);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class PluginAttribute : Attribute
    {
        /// <summary>
        /// The name is dropped here, unlike Tekla's PluginAttribute, which keeps it as the
        /// plug-in's name.
        /// </summary>
        public PluginAttribute(string name) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class PluginUserInterfaceAttribute : Attribute
    {
        public string Description;
        public PluginUserInterfaceAttribute(string description) { Description = description; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class UpdateModeAttribute : Attribute
    {
        public UpdateModeAttribute(DrawingPluginBase.UpdateMode mode) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class StructuresFieldAttribute : Attribute
    {
        public string AttributeName;
        public StructuresFieldAttribute(string attributeName) { AttributeName = attributeName; }
    }
}
