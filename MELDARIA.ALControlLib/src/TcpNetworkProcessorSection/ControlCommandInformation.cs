using System;
using System.Collections.Generic;

namespace MELDARIA.ALControlLib.TcpNetworkProcessorSection
{
    /// <summary>
    /// 矢東コントロール ネットワーク プロセッサ：フィルタ レコード
    /// </summary>
    public sealed class ControlFilterInformation
    {
        /// <summary>
        /// フィルタ ID
        /// </summary>
        public UInt16 FilterID { get; set; }
        /// <summary>
        /// 属性データ：Byte型1
        /// </summary>
        public Byte ByteAttribute1 { get; set; }
        /// <summary>
        /// 属性データ：Byte型2
        /// </summary>
        public Byte ByteAttribute2 { get; set; }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ControlFilterInformation()
        {
            // FilterID keeps its default of zero. Only the byte attributes are set here
            // explicitly.
            this.ByteAttribute1 = 0;
            this.ByteAttribute2 = 0;
            return;
        }
    }

    /// <summary>
    /// 矢東コントロール ネットワーク プロセッサ：コマンド レコード
    /// </summary>
    public sealed class ControlCommandInformation
    {
        /// <summary>
        /// 属性データ：Byte型1(主に、外し判定に用いる)
        /// </summary>
        public Byte ByteAttribute1 { get; set; }
        /// <summary>
        /// 属性データ：Byte型2
        /// </summary>
        public Byte ByteAttribute2 { get; set; }
        /// <summary>
        /// 属性データ：Byte型3
        /// </summary>
        public Byte ByteAttribute3 { get; set; }
        /// <summary>
        /// 属性データ：Byte型4
        /// </summary>
        public Byte ByteAttribute4 { get; set; }
        /// <summary>
        /// 属性データ：Byte型5
        /// </summary>
        public Byte ByteAttribute5 { get; set; }
        /// <summary>
        /// 属性データ：Byte型6
        /// </summary>
        public Byte ByteAttribute6 { get; set; }
        /// <summary>
        /// 属性データ：Byte型7
        /// </summary>
        public Byte ByteAttribute7 { get; set; }
        /// <summary>
        /// 属性データ：Byte型8
        /// </summary>
        public Byte ByteAttribute8 { get; set; }
        /// <summary>
        /// 属性データ：Word型1
        /// </summary>
        public UInt16 WordAttribute { get; set; }
        /// <summary>
        /// 属性データ：Word型2
        /// </summary>
        public UInt16 WordAttribute2 { get; set; }
        /// <summary>
        /// 属性データ：Uint型1
        /// </summary>
        public UInt32 UintAttribute { get; set; }
        /// <summary>
        /// 属性データ：Uint型2
        /// </summary>
        public UInt32 UintAttribute2 { get; set; }
        /// <summary>
        /// 属性データ：Ulong型1
        /// </summary>
        public UInt64 UlongAttribute { get; set; }
        /// <summary>
        /// コントロール フィルタパラメータ
        /// </summary>
        public List<ControlFilterInformation> ControlFilterParameters { get; private set; }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ControlCommandInformation()
        {
            // The list is created once and then only emptied. ControlFilterParameters keeps the
            // same instance for the object's lifetime, so outside references to it stay valid.
            this.ControlFilterParameters = new List<ControlFilterInformation>();
            // Clear also empties the filter list through ClearFilterParameters. Calling it on a
            // filled object therefore drops all of its filters.
            this.Clear();
            return;
        }
        /// <summary>
        /// クリア
        /// </summary>
        public void Clear()
        {
            this.ByteAttribute1 = 0;
            this.ByteAttribute2 = 0;
            this.ByteAttribute3 = 0;
            this.ByteAttribute4 = 0;
            this.ByteAttribute5 = 0;
            this.ByteAttribute6 = 0;
            this.ByteAttribute7 = 0;
            this.ByteAttribute8 = 0;
            this.WordAttribute = 0;
            this.WordAttribute2 = 0;
            this.UintAttribute = 0;
            this.UintAttribute2 = 0;
            this.UlongAttribute = 0;
            this.ClearFilterParameters();
            return;
        }
        /// <summary>
        /// フィルタパラメータのクリア
        /// </summary>
        public void ClearFilterParameters()
        {
            // This empties the list in place rather than replacing it, because the setter is
            // private and callers may hold the reference.
            this.ControlFilterParameters.Clear();
            return;
        }
    }
}
