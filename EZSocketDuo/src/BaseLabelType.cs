/*
 * Maps label data types between an enum and two text forms. SetTypeFromXml sets Type by searching
 * the XML name table for a matching string, and ToString reads the display table in the forward
 * direction. The abstract base holds only Type. The XmlInclude attributes let XmlSerializer handle
 * properties declared as the base type when the runtime object is a structure, array or primitive.
 * StructureType fixes its Type to Structure when constructed and shows a dash instead of a table
 * name.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace EZSocketDuo
{
    [XmlInclude(typeof(StructureType))]
    [XmlInclude(typeof(ArrayType))]
    [XmlInclude(typeof(PrimitiveType))]
    public abstract class BaseLabelType
    {
        /// <summary>
        /// Names used in the XML text for each type, with Array, Structure and Unknown mapped to an
        /// empty string. SetTypeFromXml searches this table by value, so these strings serve as
        /// lookup keys in reverse.
        /// </summary>
        private static readonly Dictionary<LabelTypes, string> replaceXmlTypeTabel =
            new Dictionary<LabelTypes, string>(){
                { LabelTypes.Unknown,""},
                { LabelTypes.Bit,"BOOL"},
                { LabelTypes.Int2, "INT"},
                { LabelTypes.Int4,"DINT"},
                { LabelTypes.UInt2,"WORD"},
                { LabelTypes.UInt4,"DWORD"},
                { LabelTypes.Real4,"REAL"},
                { LabelTypes.Real8,"LREAL"},
                { LabelTypes.String,"string"},
                { LabelTypes.StringUnicode,"wstring"},
                { LabelTypes.Time,"TIME"},
                { LabelTypes.Timer,"TIMER"},
                { LabelTypes.RetentiveTimer,"RETENTIVETIMER"},
                { LabelTypes.Counter,"COUNTER"},
                { LabelTypes.LongCounter,"LCOUNTER"},
                { LabelTypes.LongRetentiveTimer,"LRETENTIVETIMER"},
                { LabelTypes.LongTimer,"LTIMER"},
                { LabelTypes.Pointer,"POINTER"},
                { LabelTypes.Array,""},
                { LabelTypes.Structure,""},
            };
        /// <summary>
        /// Display names returned by ToString, one per enum member. Array, Structure and Unknown
        /// again give an empty string, so callers see nothing for them unless a subclass overrides
        /// ToString.
        /// </summary>
        private static readonly Dictionary<LabelTypes, string> replaceGxw2TypeTabel =
            new Dictionary<LabelTypes, string>(){
                { LabelTypes.Unknown,""},
                { LabelTypes.Bit,"Bit"},
                { LabelTypes.Int2, "Word[Signed]"},
                { LabelTypes.Int4,"Double Word[Signed]"},
                { LabelTypes.UInt2,"Word[Unsigned]/Bit String[16-bit]"},
                { LabelTypes.UInt4,"Double Word[Unsigned]/Bit String[32-bit]"},
                { LabelTypes.Real4,"Float (Single Precision)"},
                { LabelTypes.Real8,"Float (Double Precision)"},
                { LabelTypes.String,"String"},
                { LabelTypes.StringUnicode,"String [Unicode]"},
                { LabelTypes.Time,"Time"},
                { LabelTypes.Timer,"Timer"},
                { LabelTypes.RetentiveTimer,"Retentive Timer"},
                { LabelTypes.Counter,"Counter"},
                { LabelTypes.LongCounter,"Long Counter"},
                { LabelTypes.LongRetentiveTimer,"Long Retentive Timer"},
                { LabelTypes.LongTimer,"Long Timer"},
                { LabelTypes.Pointer,"Pointer"},
                { LabelTypes.Array,""},
                { LabelTypes.Structure,""},
            };

        public LabelTypes Type { get; set; }

        public override string ToString()
        {
            // The key check covers a Type outside the table, for example an integer cast to
            // LabelTypes. Such a value returns an empty string instead of throwing
            // KeyNotFoundException.
            if (replaceGxw2TypeTabel.ContainsKey(this.Type)) {
                return replaceGxw2TypeTabel[this.Type];
            }

            return string.Empty;
        }

        internal void SetTypeFromXml(string typeString)
        {
            // Reset first so that a string found in no entry leaves Unknown. The comparison is
            // case-sensitive: "INT" gives Int2 but "int" gives Unknown. The loop has no break, so
            // every entry is checked.
            this.Type = LabelTypes.Unknown;
            foreach (KeyValuePair<LabelTypes, string> pair in replaceXmlTypeTabel) {
                if (pair.Value == typeString) {
                    this.Type = pair.Key;
                }
            }
        }

        protected BaseLabelType()
        {
        }
    }

    /// <summary>
    /// 構造体
    /// </summary>
    public class StructureType : BaseLabelType
    {
        const string toStringBase = "-";

        /// <summary>
        /// メンバ一覧
        /// </summary>
        public List<InterfaceLabel> LabelList { get; set; }

        /// <summary>
        /// 引数なしコンストラクタ
        /// </summary>
        public StructureType()
            : base()
        {
            this.Type = LabelTypes.Structure;
        }

        /// <summary>
        /// Structures show a dash in place of a type name, since the display table maps Structure
        /// to an empty string.
        /// </summary>
        public override string ToString()
        {
            return toStringBase;
        }
    }

}
