/*
 * Stores seven stack sync flags, all false by default, and copies them from another instance one
 * element at a time.
 */
namespace MELDARIA.ALControlLib.ProjectParameterSection
{
    public sealed class StackSyncInformation
    {
        //-----------------------------------
        //定数
        //-----------------------------------
        const bool SYNC_DEFAULT = false;
        const int STACK_SYNC_NUM = 7;

        //-----------------------------------
        //プロパティ
        //-----------------------------------
        public bool[] _sync {
            get;
            set;
        }

        //-----------------------------------
        //パブリック メソッド
        //-----------------------------------
        //コンストラクタ
        public StackSyncInformation()
        {
            this._sync = new bool[STACK_SYNC_NUM];

            this.SetDefault();
        }

        /// <summary>
        /// Copies values into this object's own array rather than sharing the source's, reading
        /// indices 0 through 6 of the source's _sync.
        /// </summary>
        public bool Copy(StackSyncInformation parameterClass) {
            if(parameterClass == null) {
                return false;
            }

            for(int i = 0; i < STACK_SYNC_NUM; i++) {
                this._sync[i] = parameterClass._sync[i];
            }

            return true;
        }

        public void SetDefault() {
            for (int i = 0; i < STACK_SYNC_NUM; i++) { 
                this._sync[i] = SYNC_DEFAULT;
            }
        }
    }
}
