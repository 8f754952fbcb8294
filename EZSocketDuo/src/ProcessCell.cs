using System.Collections.Generic;

namespace EZSocketDuo
{
    /// <summary>
    /// プロセスセルクラス
    /// </summary>
    public class ProcessCell
    {
        /// <summary>
        /// プロセスセル名
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// ユニットリスト
        /// </summary>
        public List<Unit> UnitList { get; set; }
    }
}
