/*
 * Holds a pair of values: a 16-bit unit id and a 32-bit request id, both set by the constructor
 * and both freely replaceable afterwards. The nested Constant class reserves values for
 * transaction and request ids. In each case 0 means undefined, UInt32.MaxValue means invalid, and
 * 1 is the smallest id in normal use.
 */
using System;
using System.ServiceModel;
using MELDARIA.ALControlLib.Common;
using MELDARIA.ALControlLib.MainControlProcessorSection;

namespace MELDARIA.ALControlLib.MainControlProcessorSection
{
    /// <summary>
    /// IPアドレス変更トランザクション情報
    /// </summary>
    public sealed class IpChangingTransactionInformation
    {
        #region プロパティ

        /// <summary>
        /// ユニットID
        /// </summary>
        public UInt16 DeviceId { get; set; }

        /// <summary>
        /// リクエストID
        /// </summary>
        public UInt32 RequestId { get; set; }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="device_id"></param>
        /// <param name="request_id"></param>
        public IpChangingTransactionInformation(UInt16 device_id, UInt32 request_id)
        {
            // No range check is made, so the reserved values 0 (UNKNOWN_REQUEST_ID) or
            // UInt32.MaxValue (INVALID_REQUEST_ID) can be stored as they are.
            this.DeviceId = device_id;
            this.RequestId = request_id;
        }

        #endregion

        #region 定数

        /// <summary>
        /// 定数定義
        /// </summary>
        public class Constant
        {
            /// <summary>未定義トランザクションID</summary>
            public const UInt32 UNKNOWN_TRANSACTION_ID = 0; // 0:未定義
            /// <summary>無効トランザクションID</summary>
            public const UInt32 INVALID_TRANSACTION_ID = UInt32.MaxValue; // 4294967295:無効値
            /// <summary>有効トランザクションID最小値</summary>
            public const UInt32 MIN_TRANSACTION_ID = 1; // 1:通常使用時の最小値

            /// <summary>未定義リクエストID</summary>
            public const UInt32 UNKNOWN_REQUEST_ID = 0; // 0:未定義
            /// <summary>無効リクエストID</summary>
            public const UInt32 INVALID_REQUEST_ID = UInt32.MaxValue; // 4294967295:無効値
            /// <summary>有効リクエストID最小値</summary>
            public const UInt32 MIN_REQUEST_ID = 1; // 1:通常使用時の最小値
        }

        #endregion
    }
}
