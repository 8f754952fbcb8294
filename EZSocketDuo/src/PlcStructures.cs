/*
 * Declares a three-string record describing a PLC, and two label-list contracts that differ only
 * in requiring XmlGxw3Label or XmlGxw2Label labels. Both contracts expose settable name, title and
 * comment strings and a read-only Labels sequence.
 */
using System;
using System.Collections.Generic;

namespace EZSocketDuo
{
    public struct PlcInfo
    {
        public string Series;

        public string Name;

        public string InternalName;
    }

    interface IXmlLabelListGxw3<T> where T : XmlGxw3Label
    {
        String DataName { get; set; }

        String Title { get; set; }

        String Comment { get; set; }

        IEnumerable<T> Labels { get; }
    }

    interface IXmlLabelList<T> where T : XmlGxw2Label
    {
        String DataName { get; set; }

        String Title { get; set; }

        String Comment { get; set; }

        IEnumerable<T> Labels { get; }
    }
}
