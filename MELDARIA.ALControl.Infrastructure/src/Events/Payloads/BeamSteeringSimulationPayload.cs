namespace MELDARIA.ALControl.Infrastructure.Events.Payloads
{
    using System;
    using MELDARIA.CommonLib.Linq;
    using MELDARIA.ALControlLib.Entities;
    using MELDARIA.ALControl.Infrastructure.Properties;

    /// <summary>
    /// ビームステアリングシミュレーションで利用する情報の集合を示します。
    /// このクラスは継承できません。
    /// </summary>
    public sealed class BeamSteeringSimulationPayload
    {
        /// <summary>
        /// オブジェクトを初期化します。
        /// </summary>
        /// <remarks>
        /// Environment プロパティか Steering プロパティに null が指定された場合、このコンストラクターは ArgumentNullException を出力します。
        /// </remarks>
        /// <param name="stackID">対象とする SR-D8 スタック ID。</param>
        /// <param name="speakerCount">1 SR-D8 スタック に接続されたスピーカーの数。</param>
        /// <param name="environment">作成時の環境設定データ。</param>
        /// <param name="steering">作成時の制御設定データ。</param>
        public BeamSteeringSimulationPayload(ushort stackID, int speakerCount, SteeringEnvironmentEntity environment, SteeringEntity steering)
        {
            // Both null checks run before any property is set, so a payload never exists with a
            // null Environment or Steering, and consumers may dereference them without checking.
            if (environment == null)
            {
                // The parameter name comes from the lambda, so renaming the argument keeps the
                // exception's ParamName in step without editing a string literal.
                throw new ArgumentNullException(CommonLib.Linq.LinqUtility.GetMemberName(() => environment), MessageResources.ErrorParameterIsNull);
            }

            if (steering == null)
            {
                throw new ArgumentNullException(CommonLib.Linq.LinqUtility.GetMemberName(() => steering), MessageResources.ErrorParameterIsNull);
            }

            // StackID and SpeakerCount are stored unchecked; zero or negative speaker counts pass
            // through as given.
            this.StackID = stackID;
            this.SpeakerCount = speakerCount;
            // The entity references are kept as passed, so later changes to those objects are
            // visible through this payload.
            this.Environment = environment;
            this.Steering = steering;
        }

        /// <summary>
        /// 対象とする SR-D8 スタック ID を取得します。
        /// </summary>
        public ushort StackID
        {
            get;
            // Private setters leave the values fixed after construction for every holder of the
            // payload.
            private set;
        }

        /// <summary>
        /// 1 SR-D8 スタック に接続されたスピーカーの数を取得します。
        /// </summary>
        public int SpeakerCount
        {
            get;
            private set;
        }

        /// <summary>
        /// 作成時の環境設定データを取得します。
        /// </summary>
        public SteeringEnvironmentEntity Environment
        {
            get;
            private set;
        }

        /// <summary>
        /// 作成時の制御設定データを取得します。
        /// </summary>
        public SteeringEntity Steering
        {
            get;
            private set;
        }
    }
}
