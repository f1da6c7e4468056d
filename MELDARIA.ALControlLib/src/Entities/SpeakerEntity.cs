/*
 * Presents one speaker unit to the user interface and builds its child entities: mute, trim, three
 * compressors, filter, crossover and EQ points, delay, levels, grouping, and status. Most state is
 * not stored here. Each property reads it on demand by ID from one of two sources: the project
 * parameters (name, address, stack master) or the speaker unit processor (live status). When the
 * unit processor has no record for the ID, the speaker counts as offline, and status getters
 * return neutral defaults while setters do nothing. Setters that affect the device write the local
 * status, raise a change notification, and then ask the main control processor to send a request.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using MELDARIA.ALControlLib.MainControlProcessorSection;

namespace MELDARIA.ALControlLib.Entities
{
    /// <summary>
    /// スピーカーのユーザーインターフェイスへのデータを格納するクラス
    /// </summary>
    [Serializable]
    public sealed class SpeakerEntity : NotificationEntityBase
    {
        /// <summary>
        /// IsSelectedフィールド変数
        /// </summary>
        private bool _isSelected;

        /// <summary>
        /// ローパス・ハイパスフィルターのEntity配列(要素数2)
        /// </summary>
        private readonly EQPointEntityManager _pfEntities;

        /// <summary>
        /// クロスオーバーのEntity配列(要素数4)
        /// </summary>
        private readonly EQPointEntityManager _xoverEntities;

        /// <summary>
        /// イコライザーのEntity配列(要素数8)
        /// </summary>
        private readonly EQPointEntityManager _eqEntities;

        /// <summary>
        /// ペアステイタスのEntity配列(要素数4)
        /// </summary>
        private readonly StatusPairEntityManager _pairStatusEntities;

        /// <summary>
        /// シングルステイタスのEntity配列(要素数8)
        /// </summary>
        private readonly StatusSingleEntityManager _singleStatusEntities;

        /// <summary>
        /// スピーカーユニットの識別子を取得する
        /// </summary>
        public ushort ID { get; private set; }

        /// <summary>
        /// 所属するスタックを取得する
        /// </summary>
        public StackEntity Parent { get; private set; }

        /// <summary>
        /// マスタースピーカかどうかを取得する
        /// </summary>
        /// <remarks>
        /// このEntityが保持しているスピーカーの識別子がスタックのマスタースピーカーである時、
        /// true、それ以外はfalseを返す。
        /// </remarks>
        public bool IsMain
        {
            get
            {
                // A speaker is the main speaker only when its stack's information exists and names
                // this ID as its master. Without a stack, the result is false.
                MELDARIA.ALControlLib.ProjectParameterSection.StackInformation st_info = this.GetStackInformation();
                if (st_info == null)
                    return false;
                if (this.ID != st_info._masterSpeaker)
                    return false;
                return true;
            }
        }

        /// <summary>
        /// 本スピーカーのIpアドレスを取得する
        /// </summary>
        /// <returns>本スピーカーのIpアドレス</returns>
        public string IpAddress
        {
            get
            {
                // Returns an empty string when the project holds no record for this ID.
                MELDARIA.ALControlLib.ProjectParameterSection.SpkInformation spk_info = this.GetSpkInformation();
                if (spk_info == null)
                    return String.Empty;
                // BitConverter gives the integer's bytes in machine order, which is low byte first
                // on little-endian hosts, and Reverse puts the high byte first. For example, a
                // four-byte value 0xC0A80001 becomes C0 A8 00 01, which prints as 192.168.0.1.
                IPAddress ip_addr = new IPAddress(
                    BitConverter.GetBytes(spk_info.LinkSpkInformation._spkAddress).Reverse<byte>().ToArray());
                return ip_addr.ToString();
            }
        }

        /// <summary>
        /// スピーカーのミュート情報の格納クラスを取得する
        /// </summary>
        public MuteEntity MuteEntity { get; private set; }

        /// <summary>
        /// スピーカーのトリム情報の格納クラスを取得を取得する
        /// </summary>
        public TrimEntity TrimEntity { get; private set; }

        /// <summary>
        /// 総合コンプの情報の格納クラスを取得する
        /// </summary>
        public CompLevelerEntity CompLevelerEntity { get; private set; }

        /// <summary>
        /// マルチバンド・ハイバンドコンプの情報の格納クラスを取得する
        /// </summary>
        public CompLevelerEntity HfCompLevelerEntity { get; private set; }

        /// <summary>
        /// マルチバンド・ローバンドコンプの情報の格納クラスを取得する
        /// </summary>
        public CompLevelerEntity LfCompLevelerEntity { get; private set; }

        /// <summary>
        /// ローパス・ハイパスフィルターのEntityコレクションを取得する
        /// </summary>
        public ReadOnlyCollection<EQPointEntity> LpfHpfPointEntities
        {
            get { return _pfEntities.Collection; }
        }

        /// <summary>
        /// クロスオーバーのEntityコレクションを取得する
        /// </summary>
        public ReadOnlyCollection<EQPointEntity> XoverPointEntities
        {
            get { return _xoverEntities.Collection; }
        }

        /// <summary>
        /// イコライザーののEntityコレクションを取得する
        /// </summary>
        public ReadOnlyCollection<EQPointEntity> EQPointEntities
        {
            get { return _eqEntities.Collection; }
        }

        /// <summary>
        /// ディレイのEntityを取得する
        /// </summary>
        public DelayEntity DelayEntity { get; private set; }

        /// <summary>
        /// 入力レベルステイタスのEntityを取得する
        /// </summary>
        public LevelStatusEntity InputLevelEntity { get; private set; }

        /// <summary>
        /// 出力レベルステイタスのEntityを取得する
        /// </summary>
        public LevelStatusEntity OutputLevelEntity { get; private set; }

        /// <summary>
        /// グルーピングのEntityを取得する
        /// </summary>
        public GroupingEntity GroupingEntity { get; private set; }

        /// <summary>
        /// ペアステイタスのEntityコレクションを取得する
        /// </summary>
        public ReadOnlyCollection<StatusPairEntity> StatusPairEntities
        {
            get { return _pairStatusEntities.Collection; }
        }

        /// <summary>
        /// シングルステイタスのEntityコレクションを取得する
        /// </summary>
        public ReadOnlyCollection<StatusSingleEntity> StatusSingleEntities
        {
            get { return _singleStatusEntities.Collection; }
        }

        /// <summary>
        /// スピーカー名を取得する
        /// </summary>
        public string Name
        {
            get
            {
                // The name lives in the project's speaker record, not in this entity. With no
                // record, the getter returns an empty string.
                MELDARIA.ALControlLib.ProjectParameterSection.SpkInformation spk_info = this.GetSpkInformation();
                if (spk_info == null)
                    return String.Empty;
                return spk_info._name;
            }
            set
            {
                // With no project record, the assignment is silently dropped, and no notification
                // or edited flag is set.
                MELDARIA.ALControlLib.ProjectParameterSection.SpkInformation spk_info = this.GetSpkInformation();
                if (spk_info == null)
                    return;
                spk_info._name = value;
                this.BeginRaisePropertyChanged(() => Name);

                // Any successful rename marks the project as edited for presets.
                MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
            }
        }

        /// <summary>
        /// Lan接続状態を取得する
        /// </summary>
        public bool IsLanEnabled
        {
            get
            {
                // The speaker counts as connected over LAN only when the TCP connection status is
                // exactly 1. Any other value, or no unit record, gives false.
                MELDARIA.ALControlLib.SpeakerUnitProcessorSection.SpeakerUnitInformation spk_info = this.GetSpeakerUnitInformation();
                if (spk_info == null)
                    return false;
                if (spk_info.TcpConnectionStatus != 1)
                    return false;
                return true;
            }
        }

        /// <summary>
        /// Cobra Net入力状態を取得する。
        /// </summary>
        public CobraState CobraStatus
        {
            get
            {
                // Only the main speaker reports a CobraNet state. Interface value 1 maps to
                // Input1, 2 maps to Input2, and anything else maps to None.
                if (!this.IsMain)
                    return CobraState.None;
                MELDARIA.ALControlLib.SpeakerUnitProcessorSection.SpeakerUnitInformation spk_info = this.GetSpeakerUnitInformation();
                if (spk_info == null)
                    return CobraState.None;
                if (spk_info.CobraStatus.CobraNetCurrentInterface == 1)
                    return CobraState.Input1;
                if (spk_info.CobraStatus.CobraNetCurrentInterface == 2)
                    return CobraState.Input2;
                return CobraState.None;
            }
        }

        /// <summary>
        /// Comp状態を取得する。
        /// </summary>
        public CompState CompState
        {
            get
            {
                // Any exception during the lookup falls back to Normal, so this getter never
                // throws.
                try
                {
                    MELDARIA.ALControlLib.SpeakerUnitProcessorSection.SpeakerUnitInformation spk_info = this.GetSpeakerUnitInformation();
                    if (spk_info == null)
                        return CompState.Normal;
                    // A single true entry in the limiter flags is enough to report Error.
                    bool comp_error = spk_info.CompRdStatus.IsLimiter.Any(status => status);
                    if (comp_error)
                        return CompState.Error;
                    return CompState.Normal;
                }
                catch (Exception)
                {
                    return CompState.Normal;
                }
            }
        }

        /// <summary>
        /// 機器の状態がロックされているかを取得する。
        /// </summary>
        /// <note>マスタ機器はロックされない</note>
        public bool IsLock
        {
            get
            {
                // The main speaker is never reported as locked. For other speakers, only the
                // lowest bit of CurrentStatus counts: 3 means locked, 2 means not locked.
                if (IsMain)
                    return false;
                MELDARIA.ALControlLib.SpeakerUnitProcessorSection.SpeakerUnitInformation spk_info = this.GetSpeakerUnitInformation();
                if (spk_info == null)
                    return false;
                if ((spk_info.CurrentStatus & 1) == 0)
                    return false;
                return true;
            }
        }

        /// <summary>
        /// COBRANET状態表示用Visible属性を取得する
        /// </summary>
        public bool IsCobraVisible
        {
            get
            {
                // IsCobraVisible and IsLockVisible are always opposites: CobraNet state shows only
                // on the main speaker, and lock state only on the others.
                return this.IsMain;
            }
        }

        /// <summary>
        /// LOCK状態表示用Visible属性を取得する
        /// </summary>
        public bool IsLockVisible
        {
            get
            {
                if (IsMain)
                    return false;
                return true;
            }
        }

        /// <summary>
        /// 出力レベルを取得する
        /// </summary>
        public int Level
        {
            get
            {
                return this.InputLevelEntity.Level;
            }
        }

        /// <summary>
        /// The speaker's own mute flag is non-zero when muted. Offline, the getter returns false
        /// and the setter does nothing.
        /// </summary>
        public bool IsMute
        {
            get
            {
                MELDARIA.ALControlLib.SpeakerUnitProcessorSection.SpeakerUnitInformation spk_info = this.GetSpeakerUnitInformation();
                if (spk_info == null)
                    return false;
                if (spk_info.MuteStatus.MuteSpeakerStatus == 0)
                    return false;
                return true;
            }
            set
            {
                MELDARIA.ALControlLib.SpeakerUnitProcessorSection.SpeakerUnitInformation spk_info = this.GetSpeakerUnitInformation();
                if (spk_info == null)
                    return;
                // The flag is stored as 1 or 0. The local value is updated before the request is
                // sent, so bound views show the new state immediately.
                spk_info.MuteStatus.MuteSpeakerStatus = (value) ? (byte)1 : (byte)0;
                this.BeginRaisePropertyChanged(() => IsMute);
                // The send goes through the main control processor, which receives this entity and
                // its ID.
                MainControlProcessor.GetInstance().Interface.RequestByMuteSpeaker(this);
            }
        }

        /// <summary>
        /// スタックのミュート状態を設定する
        /// </summary>
        public bool IsStackMute
        {
            get
            {
                MELDARIA.ALControlLib.SpeakerUnitProcessorSection.SpeakerUnitInformation spk_info = this.GetSpeakerUnitInformation();
                if (spk_info == null)
                    return false;
                if (spk_info.MuteStatus.MuteStackStatus == 0)
                    return false;
                return true;
            }
            // Unlike IsMute, this setter only updates the local byte: it raises no notification
            // and sends no request.
            set
            {
                MELDARIA.ALControlLib.SpeakerUnitProcessorSection.SpeakerUnitInformation spk_info = this.GetSpeakerUnitInformation();
                if (spk_info == null)
                    return;
                spk_info.MuteStatus.MuteStackStatus = (value) ? (byte)1 : (byte)0;
            }
        }

        /// <summary>
        /// ALLのミュート状態を設定する
        /// </summary>
        public bool IsAllMute
        {
            get
            {
                MELDARIA.ALControlLib.SpeakerUnitProcessorSection.SpeakerUnitInformation spk_info = this.GetSpeakerUnitInformation();
                if (spk_info == null)
                    return false;
                if (spk_info.MuteStatus.MuteAllStatus == 0)
                    return false;
                return true;
            }
            set
            {
                MELDARIA.ALControlLib.SpeakerUnitProcessorSection.SpeakerUnitInformation spk_info = this.GetSpeakerUnitInformation();
                if (spk_info == null)
                    return;
                // Like IsStackMute, this changes only the local flag and notifies no one.
                spk_info.MuteStatus.MuteAllStatus = (value) ? (byte)1 : (byte)0;
            }
        }

        /// <summary>
        /// 故障判定の真偽を取得する
        /// </summary>
        public bool IsFailure
        {
            get
            {
                // Any non-zero impediment value counts as a failure. For example, 0x1 makes
                // IsFailure true while IsFaultIn stays false.
                MELDARIA.ALControlLib.SpeakerUnitProcessorSection.SpeakerUnitInformation spk_info = this.GetSpeakerUnitInformation();
                if (spk_info == null)
                    return false;
                if (spk_info.CurrentImpediment == 0)
                    return false;
                return true;
            }
        }

        /// <summary>
        /// ダック判定の真偽を取得する
        /// </summary>
        public bool IsDuck
        {
            get
            {
                MELDARIA.ALControlLib.SpeakerUnitProcessorSection.SpeakerUnitInformation spk_info = this.GetSpeakerUnitInformation();
                if (spk_info == null)
                    return false;
                return spk_info.DuckerStatus.IsDucker;
            }
        }

        /// <summary>
        /// ダックの優先度を取得する
        /// </summary>
        public int DuckPriority
        {
            get
            {
                // The priority is 0 when the speaker is offline, the same as a fallback value.
                MELDARIA.ALControlLib.SpeakerUnitProcessorSection.SpeakerUnitInformation spk_info = this.GetSpeakerUnitInformation();
                if (spk_info == null)
                    return 0;
                return spk_info.DuckerStatus.DuckerPriority;
            }
        }

        /// <summary>
        /// 選択状態かどうかを取得・設定する
        /// </summary>
        /// <remarks>
        /// 選択中のスピーカーのときはtrue、選択中でないときはfalse
        /// </remarks>
        public bool IsSelected
        {
            get
            {
                return this._isSelected;
            }
            set
            {
                // Assigning the current value does nothing, which avoids redundant notifications
                // and the clearing loop below.
                if (this._isSelected == value)
                    return;
                // Selecting a speaker first clears the selection on every stack, and on every
                // other speaker, under the parent stack's own parent. Parent and Parent.Parent
                // must be non-null. Deselecting does not touch other entities.
                if (value == true)
                {
                    foreach (StackEntity st in Parent.Parent.StackEntities)
                    {
                        st.IsSelected = false;
                        foreach (SpeakerEntity spk in
                            st.SpeakerEntities.Where(spk => spk != this))
                        {
                            spk.IsSelected = false;
                        }
                    }
                }
                // The field is set after the loop, so this speaker's notification comes after the
                // other entities have been cleared.
                this._isSelected = value;
                this.BeginRaisePropertyChanged(() => IsSelected);
            }
        }

        /// <summary>
        /// 名称の編集ができるかどうか
        /// </summary>
        public bool CanChangeName
        {
            get
            {
                // Whether the name can be edited is decided by the parent stack, so Parent must be
                // set.
                return Parent.CanChangeName;
            }
        }

        /// <summary>
        /// 機器設定のコピーが可能か示す。
        /// </summary>
        public bool CanCopy
        {
            get
            {
                // Copying is allowed only while offline.
                return !MainControlProcessor.GetInstance().Interface.GetIsOnline();
            }
        }

        /// <summary>
        /// 機器設定のペーストが可能か示す。
        /// </summary>
        public bool CanPaste
        {
            get
            {
                // オンライン接続中は機器設定のペーストはできない。
                if (MainControlProcessor.GetInstance().Interface.GetIsOnline())
                    return false;

                // オンライン接続前は、メインコントロールプロセッサにたずねる
                return MainControlProcessor.GetInstance().Interface.CanPasteSpeaker(ID, true);
            }
        }

        /// <summary>
        /// プリセットの機器設定ペーストの可否を判定する
        /// </summary>
        internal bool CanPasteStack
        {
            get
            {
                // This differs from CanPaste: it passes false as the second argument and does not
                // check the online state itself.
                return MainControlProcessor.GetInstance().Interface.CanPasteSpeaker(ID, false);
            }
        }

        /// <summary>
        /// フェイルインジケーターの状態(機器の子機が接続されていない)かどうかを取得する
        /// </summary>
        public bool IsFaultIn
        {
            get
            {
                MELDARIA.ALControlLib.SpeakerUnitProcessorSection.SpeakerUnitInformation spk_info = this.GetSpeakerUnitInformation();
                if (spk_info == null)
                    return false;
                // Only the single bit 0x80000 of the impediment value is tested here. IsFailure
                // reacts to any bit.
                if ((spk_info.CurrentImpediment & 0x80000u) == 0)
                    return false;
                return true;
            }
        }

        /// <summary>
        /// フェイルインジケーターの灯火状態を取得・設定する
        /// </summary>
        public bool IsLedOn
        {
            get
            {
                MELDARIA.ALControlLib.SpeakerUnitProcessorSection.SpeakerUnitInformation spk_info = this.GetSpeakerUnitInformation();
                if (spk_info == null)
                    return false;
                // The LED counts as on only when its status is exactly 1.
                if (spk_info.LedStatus != 1)
                    return false;
                return true;
            }
            set
            {
                MELDARIA.ALControlLib.SpeakerUnitProcessorSection.SpeakerUnitInformation spk_info = this.GetSpeakerUnitInformation();
                if (spk_info == null)
                    return;
                spk_info.LedStatus = (value) ? (byte)1 : (byte)0;
                this.BeginRaisePropertyChanged(() => IsLedOn);
                // As with IsMute, the local value and notification come before the request to the
                // device.
                MainControlProcessor.GetInstance().Interface.RequestByLED(this);
            }
        }

        /// <summary>
        /// スピーカーもしくはスタックの情報の変更が不可能な状態にあるかどうかを取得する
        /// </summary>
        internal bool IsSecurityLockedChangeUnitName
        {
            get
            {
                // A speaker without a parent stack is never locked for renaming. Otherwise, the
                // stack decides.
                if (this.Parent == null)
                    return false;
                return this.Parent.IsSecurityLockedChangeUnitName;
            }

        }

        /// <summary>
        /// セキュリティレベルのコレクションを取得する
        /// </summary>
        public ReadOnlyObservableCollection<SecurityFilterEntity> SecurityFilterEntities
        {
            get
            {
                try
                {
                    // Single throws when no speaker or more than one speaker in the security data
                    // has this ID. Together with a null security entity, this ends in the catch,
                    // so callers must handle a null collection.
                    SecurityEntity sec_entity = MainControlProcessor.GetInstance().Interface.GetSecurityEntity();
                    SecuritySpeakerEntity spk_entity =
                        sec_entity.SpeakerLevel.Single(speaker => speaker.ID == this.ID);
                    return spk_entity.SpeakerFilterLevel;
                }
                catch
                {
                    // ※不正なSecurityデータがセットされたときなどに此処へ来る可能性がある。

                    return null;
                }
            }
        }

        /// <summary>
        /// スピーカーオンラインステータスを得る。（読み取りのみ）
        /// </summary>
        public bool IsOnline
        {
            get
            {
                // This lookup is the same one that every status property uses, so when it returns
                // false, those properties give their defaults.
                MELDARIA.ALControlLib.SpeakerUnitProcessorSection.SpeakerUnitInformation spk_info = this.GetSpeakerUnitInformation();
                return (spk_info != null);
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="id">スピーカーに割り当てられている識別子</param>
        /// <param name="parent">所属するスタックのEntityクラスへの参照</param>
        /// <param name="speakerIndex">スタックNo.内におけるスピーカーのリストのインデックス</param>
        public SpeakerEntity(ushort id, StackEntity parent, int speakerIndex)
        {
            // ID and Parent are assigned first because every child entity below is given the
            // parent stack and this speaker.
            this.ID = id;
            this.Parent = parent;

            // ミュート情報
            MuteEntity = new MuteEntity(this.Parent, this);
            // トリム情報
            TrimEntity = new TrimEntity(this.Parent, this);
            // 総合コンプ情報
            CompLevelerEntity = new CompLevelerEntity(this.Parent, this, ControlEntityBase.ControlType.Comp);
            // マルチバンド・ハイバンドコンプ情報
            HfCompLevelerEntity = new CompLevelerEntity(this.Parent, this, ControlEntityBase.ControlType.HFComp);
            // マルチバンド・ローバンドコンプ情報
            LfCompLevelerEntity = new CompLevelerEntity(this.Parent, this, ControlEntityBase.ControlType.LFComp);


            // ローパス・ハイパスフィルター情報
            _pfEntities = new EQPointEntityManager();
            // There are two filter points, indices 0 and 1. The index passed to each point is its
            // position in the collection.
            EQPointEntity pfEQPointEntity = new EQPointEntity(this.Parent,
                this, ControlEntityBase.ControlType.LpfHpf, 0);
            _pfEntities.Add(pfEQPointEntity);
            pfEQPointEntity = new EQPointEntity(this.Parent,
                this, ControlEntityBase.ControlType.LpfHpf, 1);
            _pfEntities.Add(pfEQPointEntity);

            // クロスオーバー情報
            _xoverEntities = new EQPointEntityManager();
            // There are four crossover points, indices 0 to 3.
            for (int i = 0; i < 4; i++)
            {
                EQPointEntity xoverEqEntity = new EQPointEntity(this.Parent,
                    this, ControlEntityBase.ControlType.Xover, i);
                _xoverEntities.Add(xoverEqEntity);
            }

            // イコライザー情報
            _eqEntities = new EQPointEntityManager();
            // There are eight EQ points, indices 0 to 7.
            for (int i = 0; i < 8; i++)
            {
                EQPointEntity eqEqEntity = new EQPointEntity(this.Parent,
                    this, ControlEntityBase.ControlType.EQ, i);
                _eqEntities.Add(eqEqEntity);
            }

            // ディレイ情報
            DelayEntity = new DelayEntity(this.Parent, this);
            // 入力レベルステイタス情報
            InputLevelEntity = new LevelStatusEntity(this.Parent, this, ControlEntityBase.ControlType.SpeakerInputLevel);
            // 出力レベルステイタス情報
            OutputLevelEntity = new LevelStatusEntity(this.Parent, this, ControlEntityBase.ControlType.SpeakerOutputLevel);
            // グルーピング情報
            GroupingEntity = new GroupingEntity(this.Parent, this);

            // ペアステイタス情報
            _pairStatusEntities = new StatusPairEntityManager();
            // There are four pair-status entities, indices 0 to 3. The single-status loop below
            // creates eight, indices 0 to 7.
            for (int i = 0; i < 4; i++)
            {
                StatusPairEntity pairStatusEntity = new StatusPairEntity(
                    this.Parent, this, i);
                _pairStatusEntities.Add(pairStatusEntity);
            }

            // シングルステイタス情報
            _singleStatusEntities = new StatusSingleEntityManager();
            for (int i = 0; i < 8; i++)
            {
                StatusSingleEntity singleStatusEntity = new StatusSingleEntity(
                    this.Parent, this, i);
                _singleStatusEntities.Add(singleStatusEntity);
            }
        }

        /// <summary>
        /// 親であるスタック用スピーカーの格納クラスへの参照を取得する
        /// </summary>
        /// <returns>親であるスタック用スピーカーの格納クラスへの参照</returns>
        public MELDARIA.ALControlLib.ProjectParameterSection.StackInformation GetStackInformation()
        {
            // Returns null for a speaker with no parent stack, which IsMain treats as not main.
            if (this.Parent == null)
                return null;
            return this.Parent.GetStackInformation();
        }

        /// <summary>
        /// スピーカー用情報の格納クラスへの参照を取得する
        /// </summary>
        /// <returns>スピーカー用情報の格納クラスへの参照</returns>
        public MELDARIA.ALControlLib.ProjectParameterSection.SpkInformation GetSpkInformation()
        {
            // The lookup runs on every call, with no caching, so results follow the current
            // project parameters. It can return null.
            return MainControlProcessor.GetInstance().ProjectParameterInterface.Parameter.SpkManager.ListFind(this.ID);
        }

        /// <summary>
        /// スピーカー単体の制御情報上の格納クラスへの参照を取得する
        /// </summary>
        /// <returns>スピーカー単体の制御情報上の格納クラスへの参照</returns>
        public MELDARIA.ALControlLib.SpeakerUnitProcessorSection.SpeakerUnitInformation GetSpeakerUnitInformation()
        {
            // The result is null when the unit processor holds no record for this ID. That null is
            // what every status property treats as offline.
            return MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.FindSpeaker(this.ID);
        }

        /// <summary>
        /// セキュリティ制御が有効な機能に、制御禁止を示すビットのうち最低一つに１が設定されているかどうかを調べる
        /// </summary>
        /// <returns>最低一つに１が設定されているときはtrue、ひとつもないときはfalse</returns>
        public bool IsSecurityLockedFilter()
        {
            // The checks run in order and stop at the first locked entity. They cover mute, trim,
            // filter points, EQ points, the three compressors and delay. Crossover points and
            // status entities are not checked.
            if (this.MuteEntity.IsSecurityLocked)
                return true;
            if (this.TrimEntity.IsSecurityLocked)
                return true;
            if (this.LpfHpfPointEntities.Any(PfPoint => PfPoint.IsSecurityLocked))
                return true;
            if (this.EQPointEntities.Any(PfPoint => PfPoint.IsSecurityLocked))
                return true;
            if (this.CompLevelerEntity.IsSecurityLocked)
                return true;
            if (this.LfCompLevelerEntity.IsSecurityLocked)
                return true;
            if (this.HfCompLevelerEntity.IsSecurityLocked)
                return true;
            if (this.DelayEntity.IsSecurityLocked)
                return true;
            return false;
        }

        /// <summary>
        /// このスピーカーに対し、ディレイグルーピング状態を同期させる
        /// </summary>
        /// <param name="group_no">ディレイグルーピングのグループNo</param>
        public void SetDelayGrouping(int group_no)
        {
            // Writes the group number through the grouping entity, then notifies both the grouping
            // Delay property and SecurityFilterEntities, so views bound to either one re-read
            // them.
            this.GroupingEntity.SetGrouping(6, group_no);
            this.GroupingEntity.BeginRaisePropertyChanged(() => this.GroupingEntity.Delay);
            this.BeginRaisePropertyChanged(() => SecurityFilterEntities);
        }

        /// <summary>
        /// レベル情報に関するPropertyChangedを発生させる
        /// </summary>
        public void RaiseLevelPropertiesChanged()
        {
            // 出力レベル算出用

            this.BeginRaisePropertyChanged(() => Level);

            // スピーカー

            this.InputLevelEntity.BeginRaisePropertyChanged(() => this.InputLevelEntity.Level);
            // Input and output levels are notified separately, even though Level itself only reads
            // the input entity.
            this.OutputLevelEntity.BeginRaisePropertyChanged(() => this.OutputLevelEntity.Level);

            // 総合コンプ
            this.CompLevelerEntity.BeginRaisePropertyChanged(() => this.CompLevelerEntity.PeakLevel);
            // Each compressor raises PeakLevel, RmsLevel and Reduction, so meters bound to any of
            // the three refresh together.
            this.CompLevelerEntity.BeginRaisePropertyChanged(() => this.CompLevelerEntity.RmsLevel);
            this.CompLevelerEntity.BeginRaisePropertyChanged(() => this.CompLevelerEntity.Reduction);

            // マルチバンド
            this.HfCompLevelerEntity.BeginRaisePropertyChanged(() => this.HfCompLevelerEntity.PeakLevel);
            this.HfCompLevelerEntity.BeginRaisePropertyChanged(() => this.HfCompLevelerEntity.RmsLevel);
            this.HfCompLevelerEntity.BeginRaisePropertyChanged(() => this.HfCompLevelerEntity.Reduction);
            this.LfCompLevelerEntity.BeginRaisePropertyChanged(() => this.LfCompLevelerEntity.PeakLevel);
            this.LfCompLevelerEntity.BeginRaisePropertyChanged(() => this.LfCompLevelerEntity.RmsLevel);
            this.LfCompLevelerEntity.BeginRaisePropertyChanged(() => this.LfCompLevelerEntity.Reduction);

            // The Parent check comes first. Only the main speaker forwards the refresh to its
            // stack, so a stack refreshes once per cycle, not once per speaker.
            if (this.Parent != null && this.IsMain)
            {
                // マスタースピーカーなら、スタックの方も更新する
                
                this.Parent.RaiseLevelPropertiesChanged();
            }

        }

    }
}
