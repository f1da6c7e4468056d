/*
 * Describes one item of communication with a unit: which preset slot, static data, system data or
 * current state it concerns, plus the id, content type and index kept by the base class. The kind
 * is fixed at construction. The Direction getter reads the project's IsEditedForPreset flag on
 * every call, so a unit-to-PC transfer of the current state is reported as None while the project
 * holds unsaved preset edits.
 */
using System;

using MELDARIA.ALControlLib.MainControlProcessorSection;

namespace MELDARIA.ALControlLib.Entities
{
	/// <summary>
	/// 通信詳細エンティティクラス
	/// </summary>
	[Serializable()] //UnitまるごとPreset保存でdeserializeするためMarking
	sealed public class CommunicationDetailEntity : CommunicationEntityBase
	{
        #region 列挙

        /// <summary>
        /// 通信詳細の種類
        /// </summary>
        public enum DetailKind
        {
            /// <summary>
            /// Preset slots are numbered from zero, so PresetN has the value N−1 (Preset1 = 0,
            /// Preset32 = 31); the three non-preset kinds follow at 32, 33 and 34.
            /// </summary>
            Preset1 = 0,
            Preset2 = 1,
            Preset3 = 2,
            Preset4 = 3,
            Preset5 = 4,
            Preset6 = 5,
            Preset7 = 6,
            Preset8 = 7,
            Preset9 = 8,
            Preset10 = 9,
            Preset11 = 10,
            Preset12 = 11,
            Preset13 = 12,
            Preset14 = 13,
            Preset15 = 14,
            Preset16 = 15,
            Preset17 = 16,
            Preset18 = 17,
            Preset19 = 18,
            Preset20 = 19,
            Preset21 = 20,
            Preset22 = 21,
            Preset23 = 22,
            Preset24 = 23,
            Preset25 = 24,
            Preset26 = 25,
            Preset27 = 26,
            Preset28 = 27,
            Preset29 = 28,
            Preset30 = 29,
            Preset31 = 30,
            Preset32 = 31,
            StaticData = 32,
            SystemData = 33,
            Current = 34,
        }
        #endregion

        #region 値

        private DetailKind _detail = DetailKind.Current;
        #endregion

        #region プロパティ

        /// <summary>
        /// Gets the detail.
        /// </summary>
        /// <value>The detail.</value>
        public DetailKind Detail
        {
            get { return _detail; }
        }

		public override DirectionKind Direction {
			// Only the combination of UnitToPc, Current and a set edit flag yields None; a Preset3
			// item going UnitToPc, for example, still reports UnitToPc whatever the edit flag
			// says.
			get {
				//Curentの場合、編集中であれば通知しないように変更
				if (base.Direction == CommunicationEntityBase.DirectionKind.UnitToPc&&
				    this.Detail == CommunicationDetailEntity.DetailKind.Current&&
				    MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset)
				{
					return CommunicationEntityBase.DirectionKind.None;
				}
				
				return base.Direction;
			}
		}
		#endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="detail">通信詳細の種類</param>
        internal CommunicationDetailEntity (DetailKind detail) : base (0,0,0)
        {
            // The detail-only constructor passes zero for id, content type and index to the base.
            _detail = detail;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="detail">通信詳細の種類</param>
        internal CommunicationDetailEntity (DetailKind detail, UInt16 id, Byte content_type, Byte index)
			: base (id, content_type, index)
        {
            _detail = detail;
        }
        #endregion
    }
}
