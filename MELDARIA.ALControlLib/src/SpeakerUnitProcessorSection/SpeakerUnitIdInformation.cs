/*
 * Stores a speaker unit id and an edit flag, which start as UInt16.MaxValue and false.
 */
using System;
namespace MELDARIA.ALControlLib.SpeakerUnitProcessorSection
{
    public sealed class SpeakerUnitIdInformation
    {
        //-----------------------------------
        //プロパティ
        //-----------------------------------
        public bool IsEdit {
            get;
            set;
        }
        public ushort UnitId {
            get;
            set;
        }

        //-----------------------------------
        //パブリック メソッド
        //-----------------------------------
        //コンストラクタ
        public SpeakerUnitIdInformation() {
            this.SetDefault();
        }

        //-----------------------------------
        //プライベート メソッド
        //-----------------------------------
        private void SetDefault() {
            IsEdit = false;
            UnitId = UInt16.MaxValue;
        }
    }
}
