/*
 * Contract for an object that holds a ProjectParameter, reads and writes project files by
 * directory and name or by full path, and resets to defaults.
 */
namespace MELDARIA.ALControlLib.ProjectParameterSection
{
    public interface IProjectParameter
    {
        // パラメータオブジェクトを返す
        ProjectParameter Parameter { get; }

        // プロジェクトファイルを読み込む
        bool Import(string path, string filename);
        bool Import(string filepath);

        // プロジェクトファイルを出力する
        bool Export(string path, string filename);
        bool Export(string filepath);

        void SetDefault();
    }
}
