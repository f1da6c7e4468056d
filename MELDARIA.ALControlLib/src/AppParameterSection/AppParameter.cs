/*
 * Groups every application-level settings section into one serializable object, along with a table
 * of initial steering settings keyed by stack size. The constructor only creates the section
 * objects and sizes that table; it does not call SetDefault itself. SetDefault then passes down to
 * each section and to every entry of every list in the table, resetting them in place. Because the
 * dictionary is filled once in the constructor, its keys and list lengths stay the same for the
 * life of the object.
 */
using System;
using System.Windows;
using MELDARIA.ALControlLib;
using MELDARIA.ALControlLib.AppParameterSection;
using MELDARIA.ALControlLib.ProjectParameterSection;
using System.Collections.Generic;

namespace MELDARIA.ALControlLib.AppParameterSection
{
    /// <summary>
    /// アプリケーション設定の保存クラス
    /// </summary>
    [Serializable]
    public sealed class AppParameter
    {
        /// <summary>
        /// Registry subkey path constants; the main-window path is this base path with one more
        /// level under it.
        /// </summary>
        public const string REG_SUBKEY_PATH = "SOFTWARE\\MELDARIA Corporation\\D8CONTROL";
        public const string REG_MAINWINDOWSUBKEY_PATH = "SOFTWARE\\MELDARIA Corporation\\D8CONTROL\\MainWindow";

        /// <summary>
        /// アプリケーションローカル設定
        /// </summary>
        public AppSystemConfig SystemConfig { get; private set; }

        /// <summary>
        /// 操作設定
        /// </summary>
        public AppControlConfig ControlConfig { get; private set; }

        /// <summary>
        /// 遅延補正設定
        /// </summary>
        public AppDelayConfig DelayConfig { get; private set; }

        /// <summary>
        /// セキュリティー設定
        /// </summary>
        public AppSecurityConfig SecurityConfig { get; private set; }

        /// <summary>
        /// ログ出力設定
        /// </summary>
        public AppLogConfig LogConfig { get; private set; }

        /// <summary>
        /// ネットワーク設定
        /// </summary>
        public AppNetworkConfig NetworkConfig { get; private set; }

        /// <summary>
        /// ドライバユニット設定
        /// </summary>
        public SpeakerUnitConfig SpeakerUnit { get; private set; }

        /// <summary>
        /// ステアリングシミュレーションパラメータ
        /// </summary>
        public SteeringSimulateParameter SteeringParameter { get; private set; }

        /// <summary>
        /// スピーカーコンポーネントステアリングイニシャルアングル設定情報プロパティ インスタンス
        /// </summary>
        /// <remarks>
        /// ドライバユニット数 = KEY
        /// KEYの要素数 = ドライバユニット数 と同数
        /// </remarks>
        public Dictionary<uint, List<SpkSteeringInitialConfigure>> SpkSteeringInitialConfig { get; private set; }

        public AppParameter()
        {
            this.SystemConfig = new AppSystemConfig();
            this.ControlConfig = new AppControlConfig();
            this.DelayConfig = new AppDelayConfig();
            this.SecurityConfig = new AppSecurityConfig();
            this.LogConfig = new AppLogConfig();
            this.NetworkConfig = new AppNetworkConfig();
            this.SpeakerUnit = new SpeakerUnitConfig();
            this.SteeringParameter = new SteeringSimulateParameter();

            // Each key n maps to a list holding exactly n entries, one per unit in a stack of n.
            // For example, if SYS_STACK_SPK_MAX were 3, the keys would be 1, 2 and 3, with 1 + 2 +
            // 3 = 6 entries in all.
            this.SpkSteeringInitialConfig = new Dictionary<uint, List<SpkSteeringInitialConfigure>>();
            // Keys start at 1, not 0, so a lookup with 0 finds nothing. If SYS_STACK_SPK_MAX is 0,
            // the dictionary stays empty.
            for (uint uiUnitCnt = 1; uiUnitCnt <= Common.Constant.SYS_STACK_SPK_MAX; uiUnitCnt++)
            {
                List<SpkSteeringInitialConfigure> list = new List<SpkSteeringInitialConfigure>();
                // The list is added before it is filled; entries added afterwards are still seen
                // through the dictionary, because the dictionary stores a reference to the same
                // list.
                this.SpkSteeringInitialConfig.Add(uiUnitCnt, list);
                for (int forCnt = 0; forCnt < uiUnitCnt; forCnt++)
                {
                    list.Add(new SpkSteeringInitialConfigure());
                }
            }
        }

        /// <summary>
        /// デフォルト値設定メソッド
        /// </summary>
        public void SetDefault()
        {
            //アプリケーションローカル設定
            this.SystemConfig.SetDefault();
            //操作設定
            this.ControlConfig.SetDefault();
            //遅延補正設定
            this.DelayConfig.SetDefault();
            //セキュリティー設定
            this.SecurityConfig.SetDefault();
            //ログ出力設定
            this.LogConfig.SetDefault();
            //ネットワーク設定
            this.NetworkConfig.SetDefault();
            //ドライバユニット設定
            this.SpeakerUnit.SetDefault();
            //ステアリングシミュレーションパラメータ設定
            this.SteeringParameter.SetDefault();

            // Only existing entries are reset here; no keys or entries are added or removed, so
            // the shape built by the constructor is kept.
            foreach (List<SpkSteeringInitialConfigure> tmpList in this.SpkSteeringInitialConfig.Values)
            {
                foreach (SpkSteeringInitialConfigure tmpClass in tmpList)
                {
                    tmpClass.SetDefault();
                }
            }
        }

    }//Classの終了

}//Namespaceの終了
