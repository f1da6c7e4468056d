/*
 * Gives an editable working copy of a CobraNetManager. Load remembers the source and copies its
 * list into Configure. Edits then happen on Configure, and Store copies Configure's list back into
 * the remembered source.
 */
using MELDARIA.ALControlLib.ProjectParameterSection;

namespace MELDARIA.ALControlLib.MainControlProcessorSection
{
    // Cobanet設定をCobanet設定ワーキングメモリへ格納するクラス
    // Configureの値をワーキングエリアで編集し、後で内容を保存する。
    public sealed class WorkMemoryBundle
    {
        // Configureの参照用
        private CobraNetManager _origin;
        // Cobanet設定のワーキングエリア
        public CobraNetManager Configure
        {
            get; 
            private set;
        }

        public WorkMemoryBundle()
        {
            // フィールドの初期化
            _origin   = null;
            Configure = new CobraNetManager();
        }

        // ロード
        public bool Load( CobraNetManager origin )
        {
            // 引数のチェック
            if( origin == null )
            {
                // A null source is rejected. Any earlier source and the contents of Configure stay
                // as they were.
                return false;
            }

            // フィールドをセットする
            _origin = origin;

            // originのリストをConfigureへコピーする
            Configure.ListCopy( origin );
            
            // 作成に成功
            return true;
        }

        // ストア
        public bool Store()
        {
            // origin が null
            if( _origin == null )
            {
                // Until a Load has succeeded there is nothing to write back to, so Store returns
                // false.
                return false;
            }

            // コンフィグ値をorigin へ反映する
            _origin.ListCopy( Configure );

            return true;
        }
    }

}
