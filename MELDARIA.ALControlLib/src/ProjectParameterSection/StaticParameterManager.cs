/*
 * Groups the project's static settings: the CobraNet routing configuration and the power-on memory
 * configuration, plus a timestamp. SetDefault, which the constructor also runs, stamps the current
 * local time in the packed ulong form and resets both parts. So each new instance carries its
 * creation time. Copy takes the timestamp and both parts from another instance.
 */
using MELDARIA.ALControlLib.Common;
using System;

namespace MELDARIA.ALControlLib.ProjectParameterSection
{
    // プロジェクトの静的パラメーターを管理するクラス
    public sealed class StaticParameterManager
    {
        // 更新日時
        public ulong _timeStamp
        {
            get;
            set;
        }
        // Cobra Cfg
        public RouteCobraCfg RouteCobraCfg
        {
            get;
            private set;
        }
        public PowerOnMemoryConfigure PowerOnMemoryConfigure
        {
            get;
            private set;
        }

        // constructor
        public StaticParameterManager()
        {
            // フィールド初期化
            RouteCobraCfg             = new RouteCobraCfg();
            PowerOnMemoryConfigure    = new PowerOnMemoryConfigure();

            // デフォルトへリセット
            SetDefault();
        }

        // 引数のパラメーターからコピーする
        public bool Copy( StaticParameterManager parameterClass )
        {
            // パラメーターのnullチェック
            if( parameterClass == null )
            {
                return false;
            }

            // パラメーターのコピー
            _timeStamp = parameterClass._timeStamp;

            // Only the power-on memory copy can make Copy return false. By that point the
            // timestamp and routing have already been overwritten.
            RouteCobraCfg.Copy( parameterClass.RouteCobraCfg );
            if( PowerOnMemoryConfigure.Copy( parameterClass.PowerOnMemoryConfigure ) == false )
            {
                return false;
            }

            return true;
        }

        // パラメータのデフォルト値を設定する
        public void SetDefault()
        {
            // タイム・スタンプを現在の値に
            _timeStamp = UtilityProcessor.ConvertDateTime2Ulong( DateTime.Now );

            // 各設定をデフォルト値に設定する
            RouteCobraCfg.SetDefault();
            PowerOnMemoryConfigure.SetDefault();
        }
    }
}
