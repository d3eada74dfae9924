// Stand-in for the Easychart.Finance charting library (not available from any registry): a drawing tool that an object type registers.
using System;

namespace Easychart.Finance.Objects
{
    public class ObjectInit
    {
        /// <summary>
        /// A tool placing a new objectType, then calling its public method initMethod (when not null)
        /// </summary>
        public ObjectInit(string name, Type objectType, string initMethod, string group, string icon)
        {
            Name = name;
            ObjectType = objectType;
            InitMethod = initMethod;
            Group = group;
            Icon = icon;
        }

        public string Name { get; }

        public Type ObjectType { get; }

        public string InitMethod { get; }

        public string Group { get; }

        public string Icon { get; }
    }
}
