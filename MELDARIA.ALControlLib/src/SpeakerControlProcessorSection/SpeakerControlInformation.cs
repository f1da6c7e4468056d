/*
 * Holds the state of one speaker control transaction: request and sequence IDs, target device,
 * control type, status, attribute and a timeout counter. SetDefault runs from the constructor and
 * fills the ID, type and status fields with maximum values. UInt32.MaxValue for the request ID and
 * UInt16.MaxValue for the sequence ID are the same values SpeakerControlManager rejects or ignores
 * as invalid.
 */
using System;

namespace MELDARIA.ALControlLib.SpeakerControlProcessorSection {
        public sealed class SpeakerControlInformation {
            #region プロパティ
            /// <summary>
            /// リクエストID
            /// </summary>
            public UInt32 RequestId { get; set; }
            /// <summary>
            /// シーケンスID
            /// </summary>
            public UInt16 SequenceId { get; set; }
            /// <summary>
            /// スピーカID
            /// </summary>
            public UInt16 DeviceId { get; set; }
            /// <summary>
            /// 制御タイプ
            /// </summary>
            public Int32 ControlType { get; set; }
            /// <summary>
            /// ステータス
            /// </summary>
            public UInt16 ControlStatus { get; set; }
            /// <summary>
            /// 制御内容
            /// </summary>
            public UInt32 ControlAttribute { get; set; }
            /// <summary>
            /// タイムアウトのカウンタ
            /// </summary>
            public UInt16 TimeoutCounter { get; set; }
            #endregion プロパティ

            #region コンストラクタ
            public SpeakerControlInformation() {
                SetDefault();
            }
            #endregion コンストラクタ

            #region メソッド
            /// <summary>
            /// ControlType is an Int32 but receives UInt16.MaxValue (65535), not Int32.MaxValue.
            /// TimeoutCounter starts from SpeakerControlProcessor.Constant.CONTROL_TIMEOUT_SEC, and
            /// ControlAttribute starts from 0.
            /// </summary>
            public void SetDefault() {
                RequestId = UInt32.MaxValue;
                SequenceId = UInt16.MaxValue;
                DeviceId = UInt16.MaxValue;
                ControlType = UInt16.MaxValue;
                ControlStatus = UInt16.MaxValue;
                ControlAttribute = 0;
                TimeoutCounter = SpeakerControlProcessor.Constant.CONTROL_TIMEOUT_SEC;
            }
        #endregion メソッド
    }
}
