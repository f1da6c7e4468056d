/*
 * Moves a whole project between disk and memory. That covers the project file and three related
 * sets of data: the operation log, the impediment log and the steering environment. The related
 * data sits in a folder named after the project with an "_output" suffix, next to the project
 * file. Import and Export derive every path from the one project path, run each step, and combine
 * the results into one success flag. They report Success or Failure both through CompleteCallback
 * and as the return value. CompleteCallback starts null, so SetCompleteCallback must be called
 * before Import, Export or ExportOpeartionLog, because each of them invokes it without checking.
 * The two CSV exporters write entity collections and do not use the callback.
 */
using MELDARIA.ALControlLib.ProjectParameterSection;
using MELDARIA.ALControlLib.LogProcessorSection;
using MELDARIA.ALControlLib.ImpedimentProcessorSection;
using MELDARIA.ALControlLib.Entities;
using System;
using System.IO;

namespace MELDARIA.ALControlLib.MainControlProcessorSection
{
    // Projectの処理モジュール
    public sealed class ProjectProcessor
    {
        //
        // インターフェースの型定数
        //
        public class Constant
        {
            /// <summary>
            /// The extensions are given without a dot, because Path.ChangeExtension adds it. For
            /// example, "C:\p\show.prj" maps to "C:\p\show_output\show.d8opr" and
            /// "C:\p\show_output\show.d8err".
            /// </summary>
            public const string LOG_FILE_EXT = "d8opr";
            public const string IMPEDIMENT_FILE_EXT = "d8err";
        }

        // プロジェクトの管理クラス
        public IProjectParameter ProjectParameterInterface
        {
            get;
            private set;
        }

        // ログの処理モジュール
        public ILogProcessor LogProcessorInterface
        {
            get;
            private set;
        }

        // インピーダンスログの処理モジュール
        public IImpedimentProcessor ImpedimentProcessorInterface
        {
            get;
            private set;
        }

        // 非同期処理待ち受けクラス
        public ProjectProcessorCompleteCallback CompleteCallback;

        // constructor
        public ProjectProcessor( IProjectParameter proj, ILogProcessor log, IImpedimentProcessor impLog )
        {
            // フィールド初期化
            CompleteCallback            = null;
            ProjectParameterInterface   = proj;
            LogProcessorInterface       = log;
            ImpedimentProcessorInterface = impLog;
        }

        // 非同期処理待ち受けクラス設定
        public void SetCompleteCallback( ProjectProcessorCompleteCallback callback )
        {
            CompleteCallback = callback;
        }

        // プロジェクトのインポート
        public int Import( uint requestId, string project_file )
        {
            bool      success;
            string    project;
            string    log;
            string    impediment;

            // Any exception from building paths, importing or the steering step is caught below,
            // and the whole result becomes Failure.
            try
            {
                // ファイルパスの取得
                project    = GetProjectFilePath( project_file );
                log        = GetLogFilePath( project_file );
                impediment = GetImpedimentFilePath( project_file );

                // プロジェクトファイルのインポート
                success    = ProjectParameterInterface.Import( project );
                // Everything below runs only if the project file itself imported. The in-memory
                // logs are cleared first, so a project without log files does not keep the
                // previous project's records. A missing log file is not an error: its import is
                // skipped and success keeps its value. A failed log import is ANDed into success
                // but does not stop the later steps. The result of the steering import is not
                // checked.
                if( success )
                {
                    // ファイルパスのストア
                    ProjectParameterInterface.Parameter.ProjFilePath      = project;

                    // ログ関連の初期化
                    LogProcessorInterface.DeleteAllLog();
                    ImpedimentProcessorInterface.DeleteAllImpedimentLog();

                    // ログファイルの存在確認
                    if( File.Exists( log ) )
                    {
                        // ファイルパスのストア
                        ProjectParameterInterface.Parameter.LogFileName       = log;
                        success &= LogProcessorInterface.Import( log );
                    }

                    // ログファイルの存在確認
                    if( File.Exists( impediment ) )
                    {
                        // ファイルパスのストア
                        ProjectParameterInterface.Parameter.ImpedimentFileName    = impediment;
                        success &= ImpedimentProcessorInterface.Import( impediment );
                    }

                    // 操舵環境情報のインポート
                    MainControlProcessor.GetInstance().SteeringProcessorInterface.Import( GetProjectSubFileDir( project ) );
                }
            }
            catch
            {
                success = false;
            }

            // The callback fires with the same code that is returned, on failure too. It also
            // carries the ImportProject control code, so the listener can tell which request
            // finished.
            int result = ( success ) ? ( (int)ResultENUM.Success ) : ( (int)ResultENUM.Failure );
            CompleteCallback( result, requestId, (ushort)MainControlProcessor.ControlCode.ImportProject );
            return result;
        }

        // プロジェクトのエキスポート
        public int Export( uint requestId, string project_file )
        {
            bool      success;
            string    project;
            string    log;
            string    impediment;

            // Before the project is written, its _output folder is created if needed and every
            // file directly inside it is deleted. This way stale log or steering files from an
            // earlier export do not remain. The project file sits one level up and is not touched.
            try
            {
                // ファイルパスの取得
                project    = GetProjectFilePath( project_file );
                log        = GetLogFilePath( project_file );
                impediment = GetImpedimentFilePath( project_file );

                // フォルダーを作成し、中身を削除する。
                MakeProjectSubFileDir( project );

                // プロジェクトファイルのエキスポート
                success    = ProjectParameterInterface.Export( project );
                // The stored paths are updated as soon as the project file is written, even if a
                // later log export fails. Both log exports are attempted whatever the first one
                // returns. The result of the steering export is not checked.
                if( success )
                {
                    // ファイルパスのストア
                    ProjectParameterInterface.Parameter.ProjFilePath      = project;
                    ProjectParameterInterface.Parameter.LogFileName       = log;
                    ProjectParameterInterface.Parameter.ImpedimentFileName = impediment;

                    success &= LogProcessorInterface.Export( log );
                    success &= ImpedimentProcessorInterface.Export( impediment ) ;

                    // 操舵環境情報のエキスポート
                    MainControlProcessor.GetInstance().SteeringProcessorInterface.Export( GetProjectSubFileDir( project ) );
                }
            }
            catch
            {
                success = false;
            }

            int result = ( success ) ? ( (int)ResultENUM.Success ) : ( (int)ResultENUM.Failure );
            CompleteCallback( result, requestId, (ushort)MainControlProcessor.ControlCode.ExportProject );
            return result;
        }

        // 操作ログのエキスポート
        public int ExportOpeartionLog( uint requestId )
        {
            // Uses the log path recorded by the last Export, or by the last successful Import that
            // found a log file. An empty path means no path is known: the call reports FatalError
            // (-1) and the log processor is not touched.
            string fileName = ProjectParameterInterface.Parameter.LogFileName;
            if( fileName.Length <= 0 )
            {
                CompleteCallback( (int)ResultENUM.FatalError, requestId, (ushort)MainControlProcessor.ControlCode.ExportOperationLog );
                return (int)ResultENUM.FatalError;
            }

            bool success = LogProcessorInterface.Export( fileName );
            if( success == false )
            {
                CompleteCallback( (int)ResultENUM.Failure, requestId, (ushort)MainControlProcessor.ControlCode.ExportOperationLog );
                return (int)ResultENUM.Failure;
            }

            CompleteCallback( (int)ResultENUM.Success, requestId, (ushort)MainControlProcessor.ControlCode.ExportOperationLog );

            return (int)ResultENUM.Success;
        }

        // Entityを使用して、ExportOperationCsvLogを実行する
        public int ExportOpeartionCsvLog( LogEntityManager entity, string fileName )
        {
            // A null entity returns FatalError. An empty collection returns Success without
            // creating or overwriting the file.
            if( entity == null )
            {
                return (int)ResultENUM.FatalError;
            }

            if( entity.Collection.Count == 0 )
            {
                // 取得件数が0件の場合も
                // 成功扱いにする
                return (int)ResultENUM.Success;
            }

            try
            {
                // The file is opened with append set to false, so an existing file is overwritten.
                // Any I/O exception returns Failure, and the using block closes the file either
                // way.
                using( StreamWriter writer = new StreamWriter( fileName, false ) )
                {
                    // ヘッダの書き込み
                    writer.WriteLine( "\"ID\",Date,Stack,Speaker,User,Operation,option1,option2,option3" );

                    // ログ情報を出力
                    foreach( LogEntity entry in entity.Collection )
                    {
                        // Each row is whatever the record's GetLogInformation().ToString()
                        // produces. The rows are written under the fixed nine-column header above.
                        writer.WriteLine( entry.GetLogInformation().ToString() );
                    }
                }

                return (int)ResultENUM.Success;
            }
            catch
            {
                return (int)ResultENUM.Failure;
            }
        }

        // Entityを使用して、ExportImpedimentCsvLogを実行する
        public int ExportImpedimentCsvLog( ImpedimentEntityManager entity, string fileName )
        {
            if( entity == null )
            {
                return (int)ResultENUM.FatalError;
            }

            if( entity.Collection.Count == 0 )
            {
                // 取得件数が0件の場合も成功扱いにする。
                return (int)ResultENUM.Success;
            }

            try
            {
                // The file is overwritten. The header is ImpLogInformation.HeaderString, whose
                // column list follows the order that ImpLogInformation.ToString writes.
                using( StreamWriter writer = new StreamWriter( fileName, false ) )
                {
                    // ヘッダの書き込み
                    writer.WriteLine( ImpLogInformation.HeaderString );

                    // ログ情報を出力
                    foreach( ImpedimentEntity entry in entity.Collection )
                    {
                        writer.WriteLine( entry.GetImpLogInformation().ToString() );
                    }
                }

                return (int)ResultENUM.Success;
            }
            catch
            {
                return (int)ResultENUM.Failure;
            }
        }

        //----------------------------
        // 処理結果区分
        //----------------------------
        internal enum ResultENUM
        {
            /// <summary>
            /// Public methods return these values cast to int. 0 means success and 1 an ordinary
            /// failure. -1 means an early stop, such as a null entity or an unknown log path.
            /// </summary>
            Success   = 0,    //成功
            Failure   = 1,    //失敗
            FatalError = -1,    //異常終了
        }

        // プロジェクトファイルパスの取得
        private string GetProjectFilePath( string project_file )
        {
            // 指定されたファイルパスをそのまま返す
            return project_file;
        }
        // 操作ログファイルパスの取得
        private string GetLogFilePath( string project_file )
        {
            // プロジェクトファイル出力先となるフォルダーを参照して、ファイル拡張子を変更したオペレーションログのファイル名を取得する
            try
            {
                // Joins the _output folder with the project's file name, then swaps the extension.
                // If the path APIs throw, the result is an empty string. Import then treats that
                // as a missing file, because File.Exists returns false for it.
                string model = Path.Combine( GetProjectSubFileDir( project_file ), Path.GetFileName( project_file ) );

                return Path.ChangeExtension( model, Constant.LOG_FILE_EXT );

            }
            catch( System.Exception )
            {
                return string.Empty;
            }
        }
        // 障害ログファイルパスの取得
        private string GetImpedimentFilePath( string project_file )
        {
            try
            {
                // Same steps as the log path, but with the impediment extension.
                string model = Path.Combine( GetProjectSubFileDir( project_file ), Path.GetFileName( project_file ) );

                return Path.ChangeExtension( model, Constant.IMPEDIMENT_FILE_EXT );

            }
            catch( System.Exception )
            {
                return string.Empty;
            }

        }

        // プロジェクト付属ファイルが収まるディレクトリ名を取得する
        private string GetProjectSubFileDir( string project_file )
        {
            // For example, "C:\p\show.prj" gives "C:\p\show_output". A bare file name has an empty
            // directory part, so the folder is resolved against the current directory.
            string dir  = Path.GetDirectoryName( project_file );
            string name = Path.GetFileNameWithoutExtension( project_file );
            string combine = Path.Combine( dir, name + "_output" );

            return combine;
        }

        // プロジェクト付属ファイルが収まるディレクトリを作成し、中のファイルを削除する
        private void MakeProjectSubFileDir( string project_file )
        {
            // ディレクトリ名を取得
            string dir = GetProjectSubFileDir( project_file );

            // ディレクトリの存在確認
            if( Directory.Exists( dir ) == false )
            {
                // ディレクトリ作成
                Directory.CreateDirectory( dir );
            }

            // すでに存在するファイルを削除
            string[] files = Directory.GetFiles( dir );
            // Only files are deleted; subfolders and their contents stay. If a file cannot be
            // deleted the call throws, and Export's catch turns that into Failure before the
            // project file is written.
            foreach( string file in files )
            {
                File.Delete( file );
            }
        } 
    }
}
