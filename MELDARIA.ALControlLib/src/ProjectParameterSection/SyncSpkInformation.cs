/*
 * Stores a single speaker value for synchronization, which defaults to 0 and can be copied from
 * another instance.
 */
namespace MELDARIA.ALControlLib.ProjectParameterSection
{
    public sealed class SyncSpkInformation
    {
        //-----------------------------------
        //定数
        //-----------------------------------
        const ushort SPK_DEFAULT = 0;

        //-----------------------------------
        //プロパティ
        //-----------------------------------
        public ushort _spk {
            get;
            set;
        }

        //-----------------------------------
        //パブリック メソッド
        //-----------------------------------
        //コンストラクタ
        public SyncSpkInformation() {
            this.SetDefault();
        }

        /// <summary>
        /// Returns false and changes nothing when the source is null.
        /// </summary>
        public bool Copy(SyncSpkInformation parameterClass) {
            if(parameterClass == null) {
                return false;
            }

            this._spk = parameterClass._spk;

            return true;
        }

        public void SetDefault() {
            this._spk = SPK_DEFAULT;
        }
    }
}
