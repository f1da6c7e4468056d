/*
 * Links one CobraNet input point to the route selector settings of a stack, so reading or changing
 * its bank area and channel goes directly to that stack's RouteCobraSelectorConfigure. The
 * entity's identity is its InputPoint. Its nested Source computes BundleArea and ChannelPoint on
 * every read from the selector channel at index (int)Input. It falls back to values fixed in its
 * constructor when there is no stack, no selector configuration, or an index outside 0 to 3.
 * Setting either value writes the selector channel, raises a change notification for InputSource
 * and marks the project as edited for preset. SetInput then asks the main control processor to
 * send the selection.
 */
using System;
using System.Linq;

using MELDARIA.ALControlLib.MainControlProcessorSection;
using MELDARIA.ALControlLib.ProjectParameterSection;

namespace MELDARIA.ALControlLib.Entities
{
    #region CobraNetInputEntity
    /// <summary>
    /// CobraNetエンティティクラス
    /// </summary>
    [Serializable]
    public sealed class CobraNetInputEntity : NotificationEntityBase
    {
        #region プロパティ

        /// <summary>
        /// ID
        /// </summary>
        public UInt16 ID { get; set; }

        /// <summary>
        /// 入力位置
        /// </summary>
        public InputPoint Input { get; private set; }

        /// <summary>
        /// 入力切替対象
        /// </summary>
        public Source InputSource { get; private set; }

        #endregion プロパティ

        #region コンストラクタ

        /// <summary>
        /// Input must be assigned before the Source is created, because the Source constructor
        /// reads Index, which is derived from this.Input, to compute its default channel.
        /// </summary>
        public CobraNetInputEntity(InputPoint input, StackEntity stack)
        {
            this.Input = input;
            this.InputSource = new Source(this, stack);
        }

        #endregion コンストラクタ

        #region メソッド

        /// <summary>
        /// 入力切替対象を設定
        /// </summary>
        /// <param name="bundleArea"></param>
        /// <param name="channelPoint"></param>
        public void SetInput(BundleArea bundleArea, ChannelPoint channelPoint)
        {
            // 設定値をセットする
            this.InputSource.BundleArea = bundleArea;
            // Each setter does nothing when the source has no stack, an index outside 0 to 3, or a
            // stack without selector configuration. Otherwise each writes the selector, notifies
            // and flags the project edited, so one SetInput call produces two notifications. The
            // request that follows passes Index + 1, so channel index 0 is sent as 1.
            this.InputSource.ChannelPoint = channelPoint;

            // スタック通知コマンド設定
            MainControlProcessor.GetInstance().Interface.RequestByCobraInputSelector(this.InputSource.Parent, this.InputSource.Index + 1);
        }

        #endregion メソッド

        #region オーバーライド メソッド

        /// <summary>
        /// インスタンスのハッシュコード値を取得します。
        /// </summary>
        /// <returns></returns>
        public sealed override int GetHashCode()
        {
            // The hash comes from Input alone, matching Equals, so entities with the same input
            // point hash alike even if they belong to different stacks.
            var tupleValue = this.CreateTuple();

            return tupleValue.GetHashCode();
        }

        /// <summary>
        /// 指定したオブジェクトのインスタンスが現在のインスタンスと等しいかどうかを示す値を返します。
        /// </summary>
        /// <param name="value">比較対象</param>
        /// <returns>true：等しい、false：異なる</returns>
        public sealed override bool Equals(object value)
        {
            // The as cast gives null for null or for another type. The == here goes through the
            // overloaded operator, which compares as object when either side is null, so this
            // check does not recurse into Equals(object).
            var instance = (value as CobraNetInputEntity);
            if (instance == default(CobraNetInputEntity))
            {
                return false;
            }

            var tupleValue = this.CreateTuple();
            var tupleInstance = instance.CreateTuple();

            // Equal exactly when both Input values are equal; ID and InputSource play no part.
            return tupleValue.Equals(tupleInstance);
        }

        /// <summary>
        /// 2 つのインスタンスが同一インスタンスであるかどうかを判定します
        /// </summary>
        /// <param name="left">左辺インスタンス</param>
        /// <param name="right">右辺インスタンス</param>
        /// <returns>true：同一、false：異なる</returns>
        internal static bool Equals(CobraNetInputEntity left, CobraNetInputEntity right)
        {
            // Casting to object makes the == comparisons below reference comparisons; the typed
            // operands would call operator == again and recurse without end. Two nulls are equal,
            // a single null is unequal, and otherwise Equals(object) decides.
            object lefta = left;
            object righta = right;

            return ((lefta == default(CobraNetInputEntity) || righta == default(CobraNetInputEntity)) ? (lefta == righta) : left.Equals(right));
        }

        /// <summary>
        /// 2 つのインスタンスが等しいかどうかを示す値を返します
        /// </summary>
        /// <param name="left">左辺インスタンス</param>
        /// <param name="right">右辺インスタンス</param>
        /// <returns>true：等しい、false：異なる</returns>
        public static bool operator ==(CobraNetInputEntity left, CobraNetInputEntity right)
        {
            // Compares by Input value through the internal Equals and handles null on either side.
            return CobraNetInputEntity.Equals(left, right);
        }

        /// <summary>
        /// 2 つのインスタンスが等しくないかどうかを示す値を返します
        /// </summary>
        /// <param name="left">左辺インスタンス</param>
        /// <param name="right">右辺インスタンス</param>
        /// <returns>true：異なる、false：等しい</returns>
        public static bool operator !=(CobraNetInputEntity left, CobraNetInputEntity right)
        {
            return !CobraNetInputEntity.Equals(left, right);
        }

        /// <summary>
        /// クラスのEquals用タプルを生成
        /// </summary>
        /// <returns></returns>
        private Tuple<InputPoint> CreateTuple()
        {
            // A one-element tuple, so equality and hashing use InputPoint's own Equals and
            // GetHashCode.
            return Tuple.Create(this.Input);
        }

        #endregion オーバーライド メソッド

        /// <summary>
        /// 入力切替対象クラス
        /// </summary>
        [Serializable]
        public sealed class Source
        {
            #region フィールド
            /// <summary>
            /// バンクエリア（スタック未設定時の値）
            /// </summary>
            private BundleArea _bundleAreaImp;

            /// <summary>
            /// チャンネル（スタック未設定時の値）
            /// </summary>
            private ChannelPoint _channelPointImp;
            #endregion フィールド

            #region プロパティ
            /// <summary>
            /// 入力切替対象を保持しているCobraNetエンティティ
            /// </summary>
            public CobraNetInputEntity ParentEntity { get; private set; }

            /// <summary>
            /// CobraNetエンティティが属しているスタックエンティティ
            /// </summary>
            public StackEntity Parent { get; private set; }

            /// <summary>
            /// 属性値：チャンネル番号
            /// </summary>
            public int Index { get { return (int)this.ParentEntity.Input; } }

            /// <summary>
            /// 属性値：バンクエリア
            /// </summary>
            /// <remarks>当メソッドを使用せず、設定しない場合は、後述のBundleAreaImpに値が格納される</remarks>
            public BundleArea BundleArea
            {
                get
                {
                    // The range check keeps the lookup within the first four selector channels.
                    // For a Source built without an entity, Parent is null and || stops before
                    // Index, which would dereference the null ParentEntity, is evaluated.
                    if (this.Parent == default(StackEntity) || this.Index < 0 || this.Index >= 4)
                    {
                        return this._bundleAreaImp;
                    }

                    // The configuration is fetched on every read, so the value follows the stack's
                    // current selector state rather than a cached copy.
                    var routeCobraSelector = this.Parent.GetRouteCobraSelectorConfigure();
                    if (routeCobraSelector == default(RouteCobraSelectorConfigure))
                    {
                        return this._bundleAreaImp;
                    }

                    // Physical numbers 0 to 3 map to D1 to D4; any other number falls back to the
                    // constructor value, so 7 returns _bundleAreaImp.
                    switch (routeCobraSelector.Ch[this.Index]._physicalNo)
                    {
                        case 0:
                            return BundleArea.D1;

                        case 1:
                            return BundleArea.D2;

                        case 2:
                            return BundleArea.D3;

                        case 3:
                            return BundleArea.D4;

                        default:
                            return this._bundleAreaImp;
                    }
                }
                set
                {
                    // Without a stack, with an index outside 0 to 3, or without a selector
                    // configuration, the assignment is dropped: no field changes and no
                    // notification is raised.
                    if (this.Parent == default(StackEntity) || this.Index < 0 || this.Index >= 4)
                    {
                        return;
                    }

                    var routeCobraSelector = this.Parent.GetRouteCobraSelectorConfigure();
                    if (routeCobraSelector == default(RouteCobraSelectorConfigure))
                    {
                        return;
                    }

                    // A value other than D1 to D4 leaves _physicalNo unchanged, but the
                    // notification and the edited flag below still apply.
                    switch (value)
                    {
                        case BundleArea.D1:
                            routeCobraSelector.Ch[this.Index]._physicalNo = 0;
                            break;

                        case BundleArea.D2:
                            routeCobraSelector.Ch[this.Index]._physicalNo = 1;
                            break;

                        case BundleArea.D3:
                            routeCobraSelector.Ch[this.Index]._physicalNo = 2;
                            break;

                        case BundleArea.D4:
                            routeCobraSelector.Ch[this.Index]._physicalNo = 3;
                            break;
                    }

                    // Raises the notification for InputSource on the owning entity, not for
                    // BundleArea, so listeners must watch InputSource to see the change.
                    this.ParentEntity.BeginRaisePropertyChanged(() => this.ParentEntity.InputSource);

                    // Marks the project as changed for presets on every accepted assignment, even
                    // one that writes the value already stored.
                    MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
                }
            }

            /// <summary>
            /// 属性値：チャンネル
            /// </summary>
            /// <remarks>当メソッドを使用せず、設定しない場合は、後述のChannelPointImpに値が格納される</remarks>
            public ChannelPoint ChannelPoint
            {
                get
                {
                    if (this.Parent == default(StackEntity) || this.Index < 0 || this.Index >= 4)
                    {
                        return this._channelPointImp;
                    }

                    var routeCobraSelector = this.Parent.GetRouteCobraSelectorConfigure();
                    if (routeCobraSelector == default(RouteCobraSelectorConfigure))
                    {
                        return this._channelPointImp;
                    }

                    // The stored byte is cast directly to ChannelPoint with no mapping, unlike
                    // BundleArea; a stored 5 reads as (ChannelPoint)5.
                    return (ChannelPoint)routeCobraSelector.Ch[this.Index]._bundleCh;
                }
                set
                {
                    if (this.Parent == default(StackEntity) || this.Index < 0 || this.Index >= 4)
                    {
                        return;
                    }

                    var routeCobraSelector = this.Parent.GetRouteCobraSelectorConfigure();
                    if (routeCobraSelector == default(RouteCobraSelectorConfigure))
                    {
                        return;
                    }

                    // The enum value is stored as a byte, so only values 0 to 255 read back
                    // unchanged.
                    routeCobraSelector.Ch[this.Index]._bundleCh = (byte)value;

                    this.ParentEntity.BeginRaisePropertyChanged(() => this.ParentEntity.InputSource);

                    MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
                }
            }
            #endregion プロパティ

            #region  コンストラクタ

            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="bundleArea">接続先バンク</param>
            /// <param name="channelPoint">接続先チャンネル</param>
            public Source(BundleArea bundleArea, ChannelPoint channelPoint)
            {
                // Used when the source is not tied to an entity. ParentEntity and Parent stay
                // null, so the getters always return these two values and the setters do nothing.
                this._bundleAreaImp = bundleArea;
                this._channelPointImp = channelPoint;
            }

            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="parent">入力切替対象を保持しているCobraNetエンティティ</param>
            /// <param name="stack">スタックエンティティ</param>
            public Source(CobraNetInputEntity parent, StackEntity stack)
            {
                // ParentEntity must be assigned first because Index, which the fallback channel
                // uses, dereferences it.
                this.ParentEntity = parent;
                this.Parent = stack;
                _bundleAreaImp = BundleArea.D1;
                // The default channel is offset from D1 by the channel number, e.g. Index 2 gives
                // ChannelPoint.D1 + 2.
                _channelPointImp = ChannelPoint.D1 + this.Index;
            }

            #endregion コンストラクタ

            #region オーバーライド メソッド

            /// <summary>
            /// インスタンスのハッシュコード値を取得します。
            /// </summary>
            /// <returns></returns>
            public sealed override int GetHashCode()
            {
                // The hash is built from the live BundleArea and ChannelPoint, which can come from
                // the stack's selector configuration, so it changes whenever that configuration
                // changes.
                var tupleValue = this.CreateTuple();

                return tupleValue.GetHashCode();
            }

            /// <summary>
            /// 指定したオブジェクトのインスタンスが現在のインスタンスと等しいかどうかを示す値を返します。
            /// </summary>
            /// <param name="value">比較対象</param>
            /// <returns>true：等しい、false：異なる</returns>
            public sealed override bool Equals(object value)
            {
                var instance = (value as CobraNetInputEntity.Source);
                if (instance == default(CobraNetInputEntity.Source))
                {
                    return false;
                }

                var tupleValue = this.CreateTuple();
                var tupleInstance = instance.CreateTuple();

                // Two sources are equal when their current bank area and channel match, whatever
                // entity or stack they belong to.
                return tupleValue.Equals(tupleInstance);
            }

            /// <summary>
            /// 2 つのインスタンスが同一インスタンスであるかどうかを判定します
            /// </summary>
            /// <param name="left">左辺インスタンス</param>
            /// <param name="right">右辺インスタンス</param>
            /// <returns>true：同一、false：異なる</returns>
            internal static bool Equals(CobraNetInputEntity.Source left, CobraNetInputEntity.Source right)
            {
                // Uses the same object casts as CobraNetInputEntity.Equals, so nulls are compared
                // by reference without recursing into operator ==.
                object lefta = left;
                object righta = right;

                return ((lefta == default(CobraNetInputEntity.Source) || righta == default(CobraNetInputEntity.Source)) ? (lefta == righta) : left.Equals(right));
            }

            /// <summary>
            /// 2 つのインスタンスが等しいかどうかを示す値を返します
            /// </summary>
            /// <param name="left">左辺インスタンス</param>
            /// <param name="right">右辺インスタンス</param>
            /// <returns>true：等しい、false：異なる</returns>
            public static bool operator ==(CobraNetInputEntity.Source left, CobraNetInputEntity.Source right)
            {
                return CobraNetInputEntity.Source.Equals(left, right);
            }

            /// <summary>
            /// 2 つのインスタンスが等しくないかどうかを示す値を返します
            /// </summary>
            /// <param name="left">左辺インスタンス</param>
            /// <param name="right">右辺インスタンス</param>
            /// <returns>true：異なる、false：等しい</returns>
            public static bool operator !=(CobraNetInputEntity.Source left, CobraNetInputEntity.Source right)
            {
                return !CobraNetInputEntity.Source.Equals(left, right);
            }

            /// <summary>
            /// クラスのEquals用タプルを生成
            /// </summary>
            /// <returns></returns>
            private Tuple<BundleArea, ChannelPoint> CreateTuple()
            {
                // Reads both values through their getters, so the tuple reflects the selector
                // configuration at the moment of the call.
                return Tuple.Create(this.BundleArea, this.ChannelPoint);
            }

            #endregion オーバーライド メソッド
        }
    }
    #endregion CobraNetInputEntity
}
