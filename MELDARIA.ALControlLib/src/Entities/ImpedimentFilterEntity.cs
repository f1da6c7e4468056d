/*
 * Exposes one on/off fault-output flag from a device configuration as a bindable bool. Each entity
 * holds a filter ID and a manager. IsOutput reads or writes the byte field in the manager's
 * Origin.Configure that matches the ID, where 1 means output and 0 means no output. Nothing is
 * cached, so every get and set goes to the manager's current configuration. Without a manager, or
 * with any missing link in that chain, reads give false and writes do nothing.
 */
namespace MELDARIA.ALControlLib.Entities
{
    using System;
    using Livet;

    /// <summary>
    /// DASHボードのフィルター情報を保存するEntityです。
    /// </summary>
    public class ImpedimentFilterEntity : NotificationObject
    {
        /// <summary>
        /// マネージャ情報
        /// </summary>
        private ImpedimentFilterEntityManager _manager;

        /// <summary>
        /// ID
        /// </summary>
        public UInt16 ID { get; set; }

        /// <summary>
        /// フィルタID
        /// </summary>
        public ImpedimentFilterID FilterID { get; private set; }

        /// <summary>
        /// フィルタの出力値
        /// </summary>
        public bool IsOutput
        {
            get
            {
                // Reads the configuration every time, so the value follows any change made to the
                // byte outside this entity.
                return this.GetFilterValue();
            }

            set
            {
                this.SetFilterValue(value);
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="filterID">フィルタID</param>
        public ImpedimentFilterEntity(ImpedimentFilterID filterID)
        {
            // An entity made this way has no manager, so IsOutput always reads false and ignores
            // writes.
            this._manager = null;
            this.FilterID = filterID;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="manager">フィルタエンティティマネージャ</param>
        /// <param name="filterID">フィルタID</param>
        public ImpedimentFilterEntity(ImpedimentFilterEntityManager manager, ImpedimentFilterID filterID)
        {
            // The manager supplies the configuration that IsOutput reads and writes. Passing null
            // here behaves like the single-argument constructor.
            this._manager = manager;
            this.FilterID = filterID;
        }

        /// <summary>
        /// マネージャから該当の値を取得
        /// </summary>
        /// <returns>フィルタの出力値(True：出力する、false：出力しない)</returns>
        private bool GetFilterValue()
        {
            // Any missing link from manager to Configure makes the flag read as off instead of
            // throwing.
            if (this._manager == null)
            {
                return false;
            }

            if (this._manager.Origin == null)
            {
                return false;
            }

            if (this._manager.Origin == null)
            {
                return false;
            }

            if (this._manager.Origin.Configure == null)
            {
                return false;
            }

            byte ret;
            // Each filter ID selects one byte field. An ID without a case here reads as false.
            switch (this.FilterID)
            {
                case ImpedimentFilterID.TemperatureError:
                    ret = this._manager.Origin.Configure._temperature;
                    break;

                case ImpedimentFilterID.OverCurrent:
                    ret = this._manager.Origin.Configure._overCurrent;
                    break;

                case ImpedimentFilterID.SupplyVoltageError:
                    ret = this._manager.Origin.Configure._vcc;
                    break;

                case ImpedimentFilterID.CobraNetDspError:
                    ret = this._manager.Origin.Configure._cobranetDsp;
                    break;

                case ImpedimentFilterID.DspError:
                    ret = this._manager.Origin.Configure._controlDsp;
                    break;

                case ImpedimentFilterID.FaultIn:
                    ret = this._manager.Origin.Configure._faultIn;
                    break;

                case ImpedimentFilterID.NetworkError:
                    ret = this._manager.Origin.Configure._network;
                    break;

                default:
                    return false;
            }

            // Only exactly 1 counts as on; 0 and any other byte, such as 2, read as off.
            if (ret != 1)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// マネージャに該当の値を設定
        /// </summary>
        /// <param name="is_output">出力するかどうか(True:出力する、false:出力しない)</param>
        private void SetFilterValue(bool is_output)
        {
            // The bool becomes 1 or 0 before the checks, so this setter only ever writes those two
            // values.
            byte value = is_output ? (byte)1 : (byte)0;

            // With no manager or configuration, the write is dropped silently.
            if (this._manager == null)
            {
                return;
            }

            if (this._manager.Origin == null)
            {
                return;
            }

            if (this._manager.Origin == null)
            {
                return;
            }

            if (this._manager.Origin.Configure == null)
            {
                return;
            }

            switch (this.FilterID)
            {
                case ImpedimentFilterID.TemperatureError:
                    this._manager.Origin.Configure._temperature = value;
                    break;

                case ImpedimentFilterID.OverCurrent:
                    this._manager.Origin.Configure._overCurrent = value;
                    break;

                case ImpedimentFilterID.SupplyVoltageError:
                    this._manager.Origin.Configure._vcc = value;
                    break;

                case ImpedimentFilterID.CobraNetDspError:
                    this._manager.Origin.Configure._cobranetDsp = value;
                    break;

                case ImpedimentFilterID.DspError:
                    this._manager.Origin.Configure._controlDsp = value;
                    break;

                case ImpedimentFilterID.FaultIn:
                    this._manager.Origin.Configure._faultIn = value;
                    break;

                case ImpedimentFilterID.NetworkError:
                    this._manager.Origin.Configure._network = value;
                    break;

                // An ID not listed above writes nothing.
                default:
                    break;
            }
        }
    }
}
