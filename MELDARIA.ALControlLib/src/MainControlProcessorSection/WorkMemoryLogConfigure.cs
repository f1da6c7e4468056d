/*
 * Same load, edit and store pattern as the CobraNet bundle, but for log filtering parameters. Load
 * copies the source into Configure and remembers it, and Store copies Configure back into it. Both
 * return false without copying when either object is missing. Store called before any successful
 * Load returns false.
 */
using MELDARIA.ALControlLib.ProjectParameterSection;

namespace MELDARIA.ALControlLib.MainControlProcessorSection
{
    // Log設定をワーキングメモリへ格納するクラス
    // Configureの値をワーキングエリアで編集し、後で内容を保存する。
    public sealed class WorkMemoryLogConfigure
    {
        // Configureの参照用
        private LogFilteringParameter Origin;
        // Log設定のワーキングエリア
        public LogFilteringParameter Configure
        {
            get;
            private set;
        }

        public WorkMemoryLogConfigure()
        {
            // フィールドの初期化
            Origin    = null;
            Configure = new LogFilteringParameter();
        }

        // ロード
        public bool Load( LogFilteringParameter origin )
        {
            // 引数のチェック
            if( origin == null )
            {
                return false;
            }

            // Configureの領域が保証できない場合は失敗
            if( Configure == null )
            {
                return false;
            }

            // The source is remembered only after both checks pass, so a failed Load leaves the
            // previous source in place for Store.
            Origin = origin;

            // Log設定クラスのパラメーターをローカルへコピーする
            Configure.Copy( origin );

            // 作成に成功
            return true;
        }

        // ストア
        public bool Store()
        {
            // Configureの参照用がNullの場合失敗
            if( Origin == null )
            {
                return false;
            }

            // Configureの領域が保証できない場合は失敗
            if( Configure == null )
            {
                return false;
            }

            // Writes the working values back into the object passed to Load, so every holder of
            // that reference sees the edits.
            Origin.Copy( Configure );

            return true;
        }
    }
}
