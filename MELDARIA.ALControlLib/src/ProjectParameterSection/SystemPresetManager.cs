/*
 * Remembers the current system preset number, 0 by default. Copy takes the number from another
 * instance and returns false only when that instance is null.
 */
namespace MELDARIA.ALControlLib.ProjectParameterSection
{
    // システムプリセット管理クラス
    public sealed class SystemPresetManager
    {
        // currentのデフォルト値
        private const ushort CURRENT_DEFAULT = 0;

        // 最新のシステムプリセット番号を保持する
        public ushort _current
        {
            get;
            set;
        }

        // constructor
        public SystemPresetManager()
        {
            // デフォルト値へ戻す
            SetDefault();
        }

        // 引数のパラメーターからコピーする
        public bool Copy( SystemPresetManager parameterClass )
        {
            if( parameterClass == null )
            {
                return false;
            }

            // コピー処理
            _current = parameterClass._current;

            return true;
        }

        // デフォルト値へ戻す
        public void SetDefault()
        {
            // デフォルト値設定
            _current = CURRENT_DEFAULT;
        }
    }
}
