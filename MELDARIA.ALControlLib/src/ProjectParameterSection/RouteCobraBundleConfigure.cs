/*
 * Holds one Cobra bundle routing entry: an enable flag, four receive bundle numbers and one
 * transmit bundle number. All of them live in the _param field of type RouteCobraBundleTAG and are
 * reached through pass-through properties. GetBundle and SetBundle turn a physical port code from
 * Enums.CobraPhysicalENUM into the matching slot, Copy takes another instance's values, and
 * SetDefault zeroes everything. The constructor allocates the four-element Rx array first because
 * SetDefault writes into it.
 */
using MELDARIA.ALControlLib.Common;

namespace MELDARIA.ALControlLib.ProjectParameterSection
{
    public  sealed class RouteCobraBundleConfigure
    {
        public class Constant{
            public const int BUNDLE_PHYSICAL_INVALID = 65535;
        }
        private const byte   ENABLE_DEFAULT = 0;
	    private const ushort RX_DEFAULT	   = 0;
	    private const ushort TX_DEFAULT	   = 0;
        private RouteCobraBundleTAG _param;

        public byte Enable
        {
            get { return this._param._enable; }
            set { this._param._enable = value; }
        }

        /// <summary>
        /// The setter replaces the whole array. GetBundle, SetBundle, Copy and SetDefault all index
        /// 0 to 3, so any array assigned here needs at least four elements.
        /// </summary>
        public ushort[] Rx
        {
            get { return _param._rx; }
            set { _param._rx = value; }
        }

        public ushort Tx
        {
            get { return _param._tx; }
            set { _param._tx = value; }
        }

        public RouteCobraBundleConfigure()
        {
            Rx = new ushort[4];
            SetDefault();
        }

        /// <summary>
        /// RxA to RxD map to Rx[0] to Rx[3], and Tx maps to the single Tx value. For example, RxC
        /// returns Rx[2]. Any other code returns BUNDLE_PHYSICAL_INVALID (65535).
        /// </summary>
        public ushort GetBundle(byte physical)
        {
            ushort retvalue = (ushort)(Constant.BUNDLE_PHYSICAL_INVALID);

            switch (physical)
            {
                case (byte)Enums.CobraPhysicalENUM.RxA:
                    {
                        retvalue = this.Rx[0];
                    }
                    break;

                case (byte)Enums.CobraPhysicalENUM.RxB:
                    {
                        retvalue = this.Rx[1];
                    }
                    break;

                case (byte)Enums.CobraPhysicalENUM.RxC:
                    {
                        retvalue = this.Rx[2];
                    }
                    break;

                case (byte)Enums.CobraPhysicalENUM.RxD:
                    {
                        retvalue = this.Rx[3];
                    }
                    break;

                case (byte)Enums.CobraPhysicalENUM.Tx:
                    {
                        retvalue = this.Tx;
                    }
                    break;
            }
            return retvalue;
        }

        /// <summary>
        /// Uses the same mapping as GetBundle and returns true after storing bundle_no. When
        /// physical names no port, it returns false and nothing changes.
        /// </summary>
        public bool SetBundle(byte physical, ushort bundle_no)
        {
            bool retvalue = false;

            switch (physical)
            {
                case (byte)Enums.CobraPhysicalENUM.RxA:
                    {
                        this.Rx[0] = bundle_no;
                        retvalue = true;
                    }
                    break;

                case (byte)Enums.CobraPhysicalENUM.RxB:
                    {
                        this.Rx[1] = bundle_no;
                        retvalue = true;
                    }
                    break;

                case (byte)Enums.CobraPhysicalENUM.RxC:
                    {
                        this.Rx[2] = bundle_no;
                        retvalue = true;
                    }
                    break;

                case (byte)Enums.CobraPhysicalENUM.RxD:
                    {
                        this.Rx[3] = bundle_no;
                        retvalue = true;
                    }
                    break;

                case (byte)Enums.CobraPhysicalENUM.Tx:
                    {
                        this.Tx = bundle_no;
                        retvalue = true;
                    }
                    break;
            }

            return retvalue;
        }

        /// <summary>
        /// Returns false for null. Otherwise it copies values element by element into this
        /// instance's Rx array instead of taking the source's array reference.
        /// </summary>
        public bool Copy(RouteCobraBundleConfigure parameterClass)
        {
            if (parameterClass == null)
            {
                return false;
            }

            this.Enable = parameterClass.Enable;
            for (int index = 0; index < 4; ++index)
            {
                this.Rx[index] = parameterClass.Rx[index];
            }
            this.Tx = parameterClass.Tx;

            return true;
        }

        public void SetDefault()
        {
            this.Enable = ENABLE_DEFAULT;
            for (int index = 0; index < 4; ++index)
            {
                this.Rx[index] = RX_DEFAULT;
            }
            this.Tx = TX_DEFAULT;
        }
    }
}
