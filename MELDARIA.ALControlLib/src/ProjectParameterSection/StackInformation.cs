/*
 * Models one speaker stack: its ID, circle, name, current preset number, and a fixed-size array of
 * speaker indexes filled from the front, with _speakerCnt of them in use. It also holds master and
 * source speakers and four sub-objects for system presets, stack sync, routing and steering
 * simulation. Copy moves everything, CopyParameter moves the sub-objects and the paired speakers'
 * parameters in the global SpkManager, and the two CopyCurrent methods move narrower subsets of
 * current values. Presets are numbered from 1 and map to index preset-1 in the routing preset
 * list. A small power-on memory setting class with a single byte value is also defined here.
 */
using System;
using MELDARIA.ALControlLib.Common;
using MELDARIA.ALControlLib.MainControlProcessorSection;

namespace MELDARIA.ALControlLib.ProjectParameterSection
{
    public sealed class StackInformation
    {
        #region private const
        private const UInt16 ID_DEFAULT = 0;
        private const UInt16 CIRCLE_DEFAULT = 0;
        private const String NAME_DEFAULT = "";
        /// <summary>
        /// Preset numbers start at 1, so a new stack points at the first preset.
        /// </summary>
        private const UInt16 CURRENT_PRESET_NO_DEFAULT = 1;
        private const UInt16 SPEAKER_CNT_DEFAULT = 0;
        private const UInt16 SPEAKER_DEFAULT = 0;
        private const UInt16 MASTER_SPEAKER_DEFAULT = 0;
        private const UInt16 SOURCE_SPEAKER_DEFAULT = 0;
        #endregion

        /// <summary>
        /// Only LoadPreset and StorePreset take this lock; the other members read and write state
        /// without it.
        /// </summary>
        private Object _sync;
        public UInt16 _id { get; set; }
        public UInt16 _circle { get; set; }
        public String _name { get; set; }
        public UInt16 _currentPresetNo { get; set; }
        public UInt16 _speakerCnt { get; set; }
        /// <summary>
        /// Holds SpkInformation._idx values that serve as keys for SpkManager.ListFind; only the
        /// first _speakerCnt slots are meaningful.
        /// </summary>
        public UInt16[] _speaker { get; private set; }
        public UInt16 _masterSpeaker { get; set; }
        public UInt16 _sourceSpeaker { get; set; }
        public SystemPresetInformation SystemPresetInformation { get; private set; }
        public StackSyncInformation StackSyncInformation { get; private set; }
        public RoutingManager RoutingManager { get; private set; }
        public SteeringSimulationManager SteeringSimulationManager { get; private set; }

        /// <summary>
        /// インスタンスを初期化する
        /// </summary>
        public StackInformation()
        {
            _sync = new Object();
            // The array and the sub-objects must be created before SetDefault, which writes every
            // slot and calls SetDefault on each sub-object.
            _speaker = new UInt16[Constant.SYS_STACK_SPK_MAX];
            SystemPresetInformation = new SystemPresetInformation();
            StackSyncInformation = new StackSyncInformation();
            RoutingManager = new RoutingManager();
            SteeringSimulationManager = new SteeringSimulationManager();
            SetDefault();
        }
        /// <summary>
        /// インスタンスを複製する
        /// </summary>
        /// <param name="parameterClass">複製する設定</param>
        /// <returns>成功した場合はtrue</returns>
        public Boolean Copy(StackInformation parameterClass)
        {
            if (parameterClass == null) { return false; }

            _id = parameterClass._id;
            _circle = parameterClass._circle;
            _name = parameterClass._name;
            _currentPresetNo = parameterClass._currentPresetNo;
            _speakerCnt = parameterClass._speakerCnt;
            // Copies the whole array, including unused slots beyond _speakerCnt, so both stacks
            // end up holding the same values.
            for (int cnt = 0; cnt < Constant.SYS_STACK_SPK_MAX; cnt++)
            {
                _speaker[cnt] = parameterClass._speaker[cnt];
            }
            _masterSpeaker = parameterClass._masterSpeaker;
            _sourceSpeaker = parameterClass._sourceSpeaker;
            // Copying stops at the first sub-object that fails, but the fields above have already
            // been overwritten, so false can mean a partial copy.
            if (!SystemPresetInformation.Copy(parameterClass.SystemPresetInformation)) { return false; }
            if (!StackSyncInformation.Copy(parameterClass.StackSyncInformation)) { return false; }
            if (!RoutingManager.Copy(parameterClass.RoutingManager)) { return false; }
            if (!SteeringSimulationManager.Copy(parameterClass.SteeringSimulationManager)) { return false; }
            return true;
        }
        /// <summary>
        /// 設定可能なパラメータのみ複製
        /// </summary>
        /// <param name="parameterClass">複製するパラメータ</param>
        /// <returns>成功した場合はtrue</returns>
        public Boolean CopyParameter(StackInformation parameterClass)
        {
            if (parameterClass == null) { return false; }

            // Speakers are paired by position, so the counts must match; a 3-speaker stack against
            // a 4-speaker one returns false before anything changes.
            if (_speakerCnt != parameterClass._speakerCnt) { return false; }
            SpkManager spkManager = GetCurrentSpkManager();
            for (int cnt = 0; cnt < parameterClass._speakerCnt; cnt++)
            {
                // Both lookups go through the project-wide SpkManager, so the speaker parameters
                // change in the shared SpkInformation entries and not in this object.
                SpkInformation targetSpkInfo = spkManager.ListFind(_speaker[cnt]);
                SpkInformation sourceSpkInfo = spkManager.ListFind(parameterClass._speaker[cnt]);
                // A missing entry stops the loop with the earlier speakers already updated.
                if (targetSpkInfo == null || sourceSpkInfo == null) { return false; }
                targetSpkInfo.CopyParameter(sourceSpkInfo, true);
            }
            if (!SystemPresetInformation.Copy(parameterClass.SystemPresetInformation)) { return false; }
            if (!StackSyncInformation.Copy(parameterClass.StackSyncInformation)) { return false; }
            if (!RoutingManager.Copy(parameterClass.RoutingManager)) { return false; }
            if (!SteeringSimulationManager.Copy(parameterClass.SteeringSimulationManager)) { return false; }
            return true;
        }
        /// <summary>
        /// 現在値のみ複製
        /// </summary>
        /// <param name="parameterClass">複製するパラメータ</param>
        /// <returns>成功した場合はtrue</returns>
        public Boolean CopyCurrentParameter(StackInformation parameterClass)
        {
            if (parameterClass == null) { return false; }

            // Stack sync is copied whole, while routing and steering take only their current
            // values; ID, name, speaker list and system presets stay unchanged.
            if (!StackSyncInformation.Copy(parameterClass.StackSyncInformation)) { return false; }
            if (!RoutingManager.CopyCurrentParameter(parameterClass.RoutingManager)) { return false; }
            if (!SteeringSimulationManager.CopyCurrentParameter(parameterClass.SteeringSimulationManager)) { return false; }
            return true;
        }
        /// <summary>
        /// 現在値(ビームステアリングパラメータのみ)を複製する
        /// </summary>
        /// <param name="parameterClass">複製するパラメータ</param>
        /// <returns>成功した場合はtrue</returns>
        public Boolean CopyCurrentBeamSteeringParameter(StackInformation parameterClass)
        {
            if (parameterClass == null) { return false; }

            // This is the narrowest copy, and WorkMemoryStackConfigure.Paste uses it when allFlg
            // is false.
            if (!SteeringSimulationManager.CopyCurrentParameter(parameterClass.SteeringSimulationManager)) { return false; }
            return true;
        }
        /// <summary>
        /// 既定値を設定
        /// </summary>
        public void SetDefault()
        {
            _id = ID_DEFAULT;
            _circle = CIRCLE_DEFAULT;
            _name = NAME_DEFAULT;
            _currentPresetNo = CURRENT_PRESET_NO_DEFAULT;
            _speakerCnt = SPEAKER_CNT_DEFAULT;
            for (int cnt = 0; cnt < Constant.SYS_STACK_SPK_MAX; cnt++)
            {
                _speaker[cnt] = SPEAKER_DEFAULT;
            }
            _masterSpeaker = MASTER_SPEAKER_DEFAULT;
            _sourceSpeaker = SOURCE_SPEAKER_DEFAULT;
            SystemPresetInformation.SetDefault();
            StackSyncInformation.SetDefault();
            RoutingManager.SetDefault();
            SteeringSimulationManager.SetDefault();
        }
        /// <summary>
        /// スタックにSpkを追加する
        /// </summary>
        /// <param name="spk">追加するSPk</param>
        /// <returns>失敗した場合はfalseを返す</returns>
        public Boolean AddSpeaker(SpkInformation spk)
        {
            if (spk == null) { return false; }
            if (_speakerCnt >= Constant.SYS_STACK_SPK_MAX) { return false; }
            // Post-increment stores at the current count and then raises it: with 2 speakers, the
            // new index goes to slot 2 and _speakerCnt becomes 3. Duplicates are not checked.
            _speaker[_speakerCnt++] = spk._idx;
            return true;
        }
        /// <summary>
        /// プリセットをロード
        /// </summary>
        /// <param name="preset_number">プリセットNo</param>
        public void LoadPreset(UInt16 preset_number)
        {
            // Valid numbers are 1 through SYS_SPK_PRESET_NUM; any other number returns without
            // doing anything.
            if (preset_number <= 0 || preset_number > Constant.SYS_SPK_PRESET_NUM) { return ; }
            lock (_sync)
            {
                RoutingConfigure current = GetCurrentRoutingConfigure();
                RoutingConfigure preset = GetPresetRoutingConfigure(preset_number);
                if (preset == null) { return; }
                // Loading copies the preset into the current routing, and StorePreset below copies
                // in the opposite direction.
                current.Copy(preset);
                // SteeringSimulationManager receives the same 1-based preset number as the routing
                // lookup.
                SteeringSimulationManager.LoadPreset(preset_number);
            }
        }
        /// <summary>
        /// プリセットを格納
        /// </summary>
        /// <param name="preset_number">プリセットNo</param>
        public void StorePreset(UInt16 preset_number)
        {
            if (preset_number <= 0 || preset_number > Constant.SYS_SPK_PRESET_NUM) { return ; }
            lock (_sync)
            {
                RoutingConfigure current = GetCurrentRoutingConfigure();
                RoutingConfigure preset = GetPresetRoutingConfigure(preset_number);
                if (preset == null) { return; }
                preset.Copy(current);
                SteeringSimulationManager.StorePreset(preset_number);
            }
        }
        /// <summary>
        /// 現在のSpk管理クラスを取得
        /// </summary>
        /// <returns>現在のSpk管理クラス</returns>
        private SpkManager GetCurrentSpkManager()
        {
            // Goes through the MainControlProcessor singleton, so CopyParameter needs it
            // initialized with a loaded project parameter.
            return MainControlProcessor.GetInstance().ProjectParameterInterface.Parameter.SpkManager;
        }
        /// <summary>
        /// 現在のルーティング設定を取得
        /// </summary>
        /// <returns>現在のルーティング設定</returns>
        private RoutingConfigure GetCurrentRoutingConfigure()
        {
            return RoutingManager.RoutingConfigure;
        }
        /// <summary>
        /// 指定されたプリセット番号のプリセットルーティング設定を取得
        /// </summary>
        /// <param name="preset_no">プリセット番号</param>
        /// <returns>プリセットルーティング設定</returns>
        private RoutingConfigure GetPresetRoutingConfigure(UInt16 preset_no)
        {
            if (preset_no <= 0 || preset_no > Constant.SYS_SPK_PRESET_NUM) { return null; }
            // Converts the 1-based preset number to a 0-based index: preset 1 reads
            // RoutingConfigure[0].
            return RoutingManager.RoutingPresetManager.RoutingConfigure[preset_no - 1];
        }
    }
    /// <summary>
    /// パワーオンメモリ設定クラス
    /// </summary>
    public sealed class PowerOnMemoryConfigure
    {
        /// <summary>
        /// SetDefault, which the constructor calls, starts Pom at this value.
        /// </summary>
        private const Byte POM_DEFAULT = 255;
        public Byte Pom { get; set; }
        /// <summary>
        ///　インスタンスを初期化する
        /// </summary>
        public PowerOnMemoryConfigure()
        {
            SetDefault();
        }
        /// <summary>
        /// インスタンスを複製
        /// </summary>
        /// <param name="parameterClass">複製するインスタンス</param>
        /// <returns>成功した場合はtrue</returns>
        public Boolean Copy(PowerOnMemoryConfigure parameterClass)
        {
            // A null source returns false and leaves Pom unchanged.
            if (parameterClass == null) { return false; }
            Pom = parameterClass.Pom;
            return true;
        }
        /// <summary>
        ///　既定値を設定
        /// </summary>
        public void SetDefault()
        {
            Pom = POM_DEFAULT;
        }
    }
}
