/*
 * Builds and owns the entities that view models share: the application and project entities, stack
 * links, security, log and impediment filters, preset names and CobraNet bundles and outputs. The
 * constructor seeds the fixed entries: 13 log filters, 6 impediment filters, the preset name
 * entries and one input bundle entity per project input bundle. PrepareProject clears the project
 * and registers stack link 1 as the default. Import and AddStack then turn each StackInformation
 * into a StackEntity with speakers and register it with unit names, security, CobraNet outputs,
 * bundles and the stack link. RemoveStack undoes that registration. Public methods take _lock and
 * delegate to the *Core methods, which do not lock themselves. Because the C# lock is reentrant,
 * calls that lock again from inside a locked section, such as ClearProjectEntitiesCore calling
 * ClearStacks, do not deadlock.
 */
using System;

using MELDARIA.ALControlLib.Entities;

namespace MELDARIA.ALControlLib.MainControlProcessorSection
{
    // ViewModel間で共有するデータを保持する、リスト、コレクションなどの宣言及び初期化クラスします
    public sealed class EntityManager
    {
        /// <summary>
        /// This is the ID of the only stack link that PrepareProject creates. FindStack,
        /// FindSpeaker(stack, speaker) and GetControlBaseEntity all search only this link.
        /// </summary>
        public const UInt16 DEFAULT_STACK_LINK_ENTITY_ID = 1;

        /// <summary>
        /// The public methods use this object to serialize access to the stack link, stack and
        /// speaker structures.
        /// </summary>
        private readonly object _lock;

        public readonly ApplicationEntity ApplicationEntityInstance;

        public readonly ProjectEntity ProjectEntityInstance;
        public readonly StackLinkEntityManager StackLinkEntitiesInterface;

        public readonly SecurityEntity SecurityEntityInterface;

        public readonly LogFilterEntityManager LogFilterEntitiesInterface;
        public readonly ImpedimentFilterEntityManager ImpedimentFilterEntitiesInterface;

        public readonly PresetEntityManager PresetNameEntitiesInterface;

        public readonly CobraNetBundleEntityManager CobraNetBundleEntitiesInterface;

        public readonly CobraNetOutputEntityManager CobraOutputEntitiesInterface;

        /// <summary>
        /// デフォルトStackLinkEntity
        /// </summary>
        public StackLinkEntity DefaultStackLink
        {
            get
            {
                // The default link is fetched from the manager on every access.
                // ClearProjectEntitiesCore, ClearStacksCore, Import, AddStackCore and
                // RemoveStackCore all stop early when it is null.
                return StackLinkEntitiesInterface.GetDefaultStackLinkEntity();
            }
        }

        public EntityManager()
        {
            _lock = new object();

            ApplicationEntityInstance = new ApplicationEntity();

            ProjectEntityInstance = new ProjectEntity();
            StackLinkEntitiesInterface = new StackLinkEntityManager();

            SecurityEntityInterface = new SecurityEntity();

            LogFilterEntitiesInterface = new LogFilterEntityManager();
            //
            // ログフィルタのエンティティの追加
            var lfe = new LogFilterEntity( LogFilterEntitiesInterface, LogFilterID.LoadProject );
            // Each filter entity receives a reference to its own manager. The thirteen filters are
            // added in the order listed here.
            LogFilterEntitiesInterface.Add( lfe );

            lfe = new LogFilterEntity( LogFilterEntitiesInterface, LogFilterID.SaveProject );
            LogFilterEntitiesInterface.Add( lfe );

            lfe = new LogFilterEntity( LogFilterEntitiesInterface, LogFilterID.ChangeSystemPreset );
            LogFilterEntitiesInterface.Add( lfe );

            lfe = new LogFilterEntity( LogFilterEntitiesInterface, LogFilterID.LoadPreset );
            LogFilterEntitiesInterface.Add( lfe );

            lfe = new LogFilterEntity( LogFilterEntitiesInterface, LogFilterID.SavePreset );
            LogFilterEntitiesInterface.Add( lfe );

            lfe = new LogFilterEntity( LogFilterEntitiesInterface, LogFilterID.SyncronousPreset );
            LogFilterEntitiesInterface.Add( lfe );

            lfe = new LogFilterEntity( LogFilterEntitiesInterface, LogFilterID.SyncronousPresetToPc );
            LogFilterEntitiesInterface.Add( lfe );

            lfe = new LogFilterEntity( LogFilterEntitiesInterface, LogFilterID.AddStack );
            LogFilterEntitiesInterface.Add( lfe );

            lfe = new LogFilterEntity( LogFilterEntitiesInterface, LogFilterID.RemoveStack );
            LogFilterEntitiesInterface.Add( lfe );

            lfe = new LogFilterEntity( LogFilterEntitiesInterface, LogFilterID.ModifyStack );
            LogFilterEntitiesInterface.Add( lfe );

            lfe = new LogFilterEntity( LogFilterEntitiesInterface, LogFilterID.MoveStack );
            LogFilterEntitiesInterface.Add( lfe );

            lfe = new LogFilterEntity( LogFilterEntitiesInterface, LogFilterID.Connected );
            LogFilterEntitiesInterface.Add( lfe );

            lfe = new LogFilterEntity( LogFilterEntitiesInterface, LogFilterID.Unconnected );
            LogFilterEntitiesInterface.Add( lfe );

            ImpedimentFilterEntitiesInterface = new ImpedimentFilterEntityManager();
            //
            // インぺ記録フィルタのエンティティの追加
            var impfe = new ImpedimentFilterEntity( ImpedimentFilterEntitiesInterface, ImpedimentFilterID.TemperatureError );
            // Six impediment filters are registered, and each one is given its manager as it is
            // built.
            ImpedimentFilterEntitiesInterface.Add( impfe );

            impfe = new ImpedimentFilterEntity( ImpedimentFilterEntitiesInterface, ImpedimentFilterID.OverCurrent );
            ImpedimentFilterEntitiesInterface.Add( impfe );

            impfe = new ImpedimentFilterEntity( ImpedimentFilterEntitiesInterface, ImpedimentFilterID.CobraNetDspError );
            ImpedimentFilterEntitiesInterface.Add( impfe );

            impfe = new ImpedimentFilterEntity( ImpedimentFilterEntitiesInterface, ImpedimentFilterID.DspError );
            ImpedimentFilterEntitiesInterface.Add( impfe );

            impfe = new ImpedimentFilterEntity( ImpedimentFilterEntitiesInterface, ImpedimentFilterID.FaultIn );
            ImpedimentFilterEntitiesInterface.Add( impfe );

            impfe = new ImpedimentFilterEntity( ImpedimentFilterEntitiesInterface, ImpedimentFilterID.NetworkError );
            ImpedimentFilterEntitiesInterface.Add( impfe );

            PresetNameEntitiesInterface = new PresetEntityManager();
            for( var i = 0; i < Common.LibConstant.PRESET_FUNC_LEN; i++ )
            {
                // Each entry receives both the one-based position i + 1 and the zero-based index
                // i. For the third entry these are 3 and 2.
                var pe = new PresetEntity( PresetNameEntitiesInterface, null, i + 1, i );
                PresetNameEntitiesInterface.Add( pe );
            }


            CobraNetBundleEntitiesInterface = new CobraNetBundleEntityManager();
            // The number of input bundles is read once, at construction time. Bundles added to the
            // project entity later do not get an entity here.
            for( int i = 0; i < ProjectEntityInstance._inputCobraBundles.Collection.Count; i++ )
            {
                var cnbe = new CobraNetBundleEntity( i, CobraNetBundleType.InputEdit );
                CobraNetBundleEntitiesInterface.Add( cnbe );
            }

            // Output entities are not seeded here. AddStackCore adds them per stack, and
            // RemoveStackCore removes them per stack.
            CobraOutputEntitiesInterface = new CobraNetOutputEntityManager();
        }

        /// <summary>
        /// プロジェクトを初期化します
        /// </summary>
        public void PrepareProject()
        {
            // スタックリンクの生成
            lock( _lock )
            {
                // ClearProjectEntities takes the same lock again, which is allowed because C#
                // locks are reentrant. It does nothing when no default stack link exists yet.
                ClearProjectEntities();
                
                // Clearing empties the stacks inside the default link but does not remove links
                // from StackLinkEntitiesInterface.
                var stack_link_entity = new StackLinkEntity( DEFAULT_STACK_LINK_ENTITY_ID );
                StackLinkEntitiesInterface.Add( stack_link_entity );
                //
                // デフォルトのスタックリンク
                ProjectEntityInstance.DefaultStackLink = StackLinkEntitiesInterface.GetDefaultStackLinkEntity();
            }
        }

        /// <summary>
        /// プロジェクトを初期化します
        /// </summary>
        public void ClearProjectEntities()
        {
            lock( _lock )
            {
                // This enters ClearProjectEntitiesCore, which clears security speaker entries,
                // CobraNet outputs, the project entity and the default link's stacks, in that
                // order.
                ClearProjectEntitiesCore();
            }
        }

        /// <summary>
        /// プロジェクトのスタックを初期化します
        /// </summary>
        public void ClearStacks()
        {
            lock( _lock )
            {
                ClearStacksCore();
            }
        }

        /// <summary>
        /// IDから、StackLinkEntityを取得します
        /// </summary>
        /// <param name="id">指定するID</param>
        /// <returns>見つかったStackEntity</returns>
        public StackLinkEntity FindStackLink( UInt16 id )
        {
            StackLinkEntity stack_link_entity;

            lock( _lock )
            {
                stack_link_entity = FindStackLinkCore( id );
            }

            return stack_link_entity;
        }

        /// <summary>
        /// IDから、StackEntityを取得します( ProjectParameter で ID=0 は存在しないという仕様について注意 )
        /// </summary>
        /// <param name="id">指定するID</param>
        /// <returns>見つかったStackEntity</returns>
        public StackEntity FindStack( UInt16 id )
        {
            StackEntity stack_entity;

            lock( _lock )
            {
                // Only stacks in stack link 1 are searched. Stacks in any other link are not found
                // through this method.
                stack_entity = FindStackCore( DEFAULT_STACK_LINK_ENTITY_ID, id );
            }

            return stack_entity;
        }

        /// <summary>
        /// IDから、全スタックで探して最初に見付かった SpeakerEntity を取得します
        /// </summary>
        /// <param name="id">指定するID</param>
        /// <returns>見つかったStackEntity</returns>
        public SpeakerEntity FindSpeaker( UInt16 id )
        {
            SpeakerEntity speaker_entity;

            lock( _lock )
            {
                // The search covers every link and every stack, so if the same speaker ID exists
                // in two stacks, the one met first in collection order is returned.
                speaker_entity = FindSpeakerCore( id );
            }

            return speaker_entity;
        }

        /// <summary>
        /// IDから、見つかったStack内のSpeakerEntityを取得します
        /// </summary>
        /// <param name="stack_id">StackEntityのID</param>
        /// <param name="speaker_id">SpeakerEntityのID</param>
        /// <returns>見つかったStackEntity</returns>
        public SpeakerEntity FindSpeaker( UInt16 stack_id, UInt16 speaker_id )
        {
            SpeakerEntity speaker_entity;

            lock( _lock )
            {
                speaker_entity = FindSpeakerCore( DEFAULT_STACK_LINK_ENTITY_ID, stack_id, speaker_id );
            }

            return speaker_entity;
        }

        /// <summary>
        /// 指定したIDをもとに、エンティティ情報を更新します
        /// </summary>
        /// <param name="stack_id">StackEntityのID</param>
        /// <param name="speaker_id">SpeakerEntityのID</param>
        /// <param name="filter_id">エンティティ情報のフィルタ用ID</param>
        /// <param name="entity_index">フィルタ内のインデックス</param>
        /// <returns>正常に見つかって情報を更新できたか</returns>
        /// <remarks>ご参考：AnalogLiveの場合は、SpeakerEntityに対してエンティティ更新処理に成功していたか</remarks>
        public bool UpdateEntity( UInt16 stack_id, UInt16 speaker_id, UInt32 filter_id, Int32 entity_index )
        {
            bool isSuccess = false;

            lock( _lock )
            {
                // A null result covers three cases: an unknown stack, an unknown speaker, or a
                // filter_id with no mapped entity.
                var entity_base = GetControlBaseEntity( stack_id, speaker_id, filter_id, entity_index );
                if( entity_base == null )
                {
                    // Returning from inside the lock block still releases the lock.
                    return false;
                }

                entity_base.BeginRaiseAllPropertyChanged();

                // The DSP-mute notification depends only on entity_index being 0, whatever the
                // filter_id, so the stack's IsDspMuteOn is refreshed for index 0 of any filter.
                if( entity_index == 0 )
                {
                    // DSPミュートスイッチはマスター1つのみのため
                    entity_base.Stack.BeginRaisePropertyChanged( () => entity_base.Stack.IsDspMuteOn );
                }

                isSuccess = true;
            }
            // isSuccess is set to true only after the entity is found and refreshed, so this method
            // returns false when it is not found.
            return isSuccess;
        }

        /// <summary>
        /// エンティティに Stack を追加します
        /// </summary>
        /// <param name="stack"></param>
        /// <returns></returns>
        public bool AddStack(MELDARIA.ALControlLib.ProjectParameterSection.StackInformation stack)
        {
            lock( _lock )
            {
                // The lock covers the whole registration, so other threads never see a stack that
                // is only partly registered.
                return AddStackCore( stack );
            }
        }

        /// <summary>
        /// エンティティから Stack を削除します
        /// </summary>
        /// <param name="stack_id"></param>
        /// <returns></returns>
        public bool RemoveStack(UInt16 stack_id)
        {
            lock( _lock )
            {
                return RemoveStackCore( stack_id );
            }
        }

        /// <summary>
        /// ProjectParameter から、エンティティを作成します
        /// </summary>
        /// <param name="project_param"></param>
        /// <returns></returns>
        public bool Import(ProjectParameterSection.ProjectParameter project_param)
        {
            lock( _lock )
            {
                // The default link is checked before project_param, so with both missing the
                // method returns false at the first check.
                var stack_link = DefaultStackLink;
                if( stack_link == null )
                {
                    return false;
                }

                if( project_param == null )
                {
                    return false;
                }


                //
                // StackInformation ごと
                //
                int cnt = project_param.StackManager.ListStackInformation.Count;
                // Existing stacks are kept, because this loop only adds stacks. To start from an
                // empty set, call PrepareProject or ClearProjectEntities first.
                for( int si = 0; si < cnt; si++ )
                {
                    var stack = project_param.StackManager.ListStackInformation[si];
                    if( stack != null )
                    {
                        // The result of AddStackCore is ignored, so Import returns true even if a
                        // stack fails to register.
                        AddStackCore( stack );
                    }
                }

                return true;
            }
        }



        public void ClearProjectEntitiesCore()
        {
            if( DefaultStackLink == null )
            {
                return;
            }

            // Security keeps its preset entries; only its speaker entries are removed here.
            SecurityEntityInterface.Clear();
            CobraOutputEntitiesInterface.Clear();

            // 問題が無ければ、ProjectEntity、StackLry、StackEntity、SpeakerEntity、各種Entityを初期化する
            ProjectEntityInstance.ClearProject();
            // ClearStacks takes _lock, which is allowed here because the lock is reentrant.
            ClearStacks();
        }

        public void ClearStacksCore()
        {
            if( DefaultStackLink == null )
            {
                return;
            }

            // Only the stacks of the default link are cleared. Stack links themselves stay
            // registered.
            DefaultStackLink.ClearStacks();
        }

        private StackLinkEntity FindStackLinkCore( UInt16 id )
        {
            return StackLinkEntitiesInterface.Find( id );
        }

        private StackEntity FindStackCore( UInt16 stack_link_id, UInt16 id )
        {
            var stack_link_entity = FindStackLinkCore( stack_link_id );
            if( stack_link_entity == null )
            {
                return null;
            }

            return stack_link_entity.FindStack( id );
        }

        private SpeakerEntity FindSpeakerCore( UInt16 id )
        {
            SpeakerEntity speaker_entity = null;


            // This is a triple nested search over links, then stacks, then speakers. Each level
            // breaks out once speaker_entity is set. For example, if link 1 holds stacks A and B
            // and both contain speaker 5, the search stops at A's speaker 5 and never looks at B.
            int link_count = StackLinkEntitiesInterface.Collection.Count;
            for( int li = 0; li < link_count; li++ )
            {
                var stack_link_entity = StackLinkEntitiesInterface.Collection[li];
                // Null links are skipped, but stacks and speakers are not checked for null.
                if( stack_link_entity != null )
                {
                    int stack_count = stack_link_entity.StackEntities.Count;
                    for( var si = 0; si < stack_count; si++ )
                    {
                        var stack_entity = stack_link_entity.StackEntities[si];

                        int speaker_count = stack_entity.SpeakerEntities.Count;
                        for( int spi = 0; spi < speaker_count;spi++ )
                        {
                            if( stack_entity.SpeakerEntities[spi].ID == id )
                            {
                                speaker_entity = stack_entity.SpeakerEntities[spi];
                                break;
                            }
                        }
                        if( speaker_entity != null )
                        {
                            break;
                        }
                    }
                    if( speaker_entity != null )
                    {
                        break;
                    }
                }
            }

            return speaker_entity;
        }

        private SpeakerEntity FindSpeakerCore( UInt16 stack_link_id, UInt16 stack_id, UInt16 speaker_id )
        {
            // Both the stack and the speaker lookups use the given link ID, so a missing link,
            // stack or speaker all give null.
            var stack_entity = FindStackCore( stack_link_id, stack_id );
            if( stack_entity == null )
            {
                return null;
            }

            return stack_entity.FindSpeaker( speaker_id );
        }

        private bool AddStackCore(ProjectParameterSection.StackInformation stack)
        {
            if( stack == null )
            {
                return false;
            }

            var stack_link = DefaultStackLink;
            if( stack_link == null )
            {
                return false;
            }

            //
            // StackInformation から、 StackEntity を再構築します
            //
            var stack_entity = new StackEntity( stack._id, stack_link );
            // The first _speakerCnt entries of _speaker are used, and each position si is passed
            // to the speaker entity. For example, _speakerCnt = 3 creates speakers from
            // _speaker[0], _speaker[1] and _speaker[2] at positions 0, 1 and 2.
            for( int si = 0; si < stack._speakerCnt; si++ )
            {
                var speaker_entity = new SpeakerEntity( stack._speaker[si], stack_entity, si );
                stack_entity.AddSpeaker( speaker_entity, false );

                // SetMainSpeaker is called for every position whose speaker ID equals
                // _sourceSpeaker. If no ID matches, it is never called.
                if( stack._sourceSpeaker == stack._speaker[si] )
                {
                    stack_entity.SetMainSpeaker( speaker_entity );
                }

                // ユニット名の登録
                ProjectEntityInstance._unitNames.Add( new UnitNameEntity( stack._speaker[si], stack_entity ) );
            }

            // The speakers are all added before this call, because SecurityEntity.AddStack creates
            // one entry for each speaker already in the stack.
            SecurityEntityInterface.AddStack( stack_entity );
            CobraOutputEntitiesInterface.AddStack( stack_entity );

            // CobraNetのバンドル初期化
            ProjectEntityInstance._outputCobraBundles.AddStack( stack_entity, stack_link._stackManager );

            ProjectEntityInstance._inputCobraBundles.AddStack( stack_entity );

            // 新規エンティティをスタックマネージャにインポートする
            // ＜注意＞
            //      現在はリンク=1のみのためこのまま登録するが、
            //      リンク2以上を識別することになったらそれに応じて
            //      スタックリンクエンティティに登録する必要がある
            //
            stack_link.AddStack( stack_entity );
            return true;
        }

        private bool RemoveStackCore( UInt16 stack_id )
        {
            var stack_link = DefaultStackLink;
            if( stack_link == null )
            {
                return false;
            }

            // The stack is found through the default link's stack manager, so stacks in other
            // links cannot be removed by this method.
            var findStackEntity = stack_link._stackManager.Find( stack_id );
            if( findStackEntity == null )
            {
                return false;
            }

            for( int j = 0; j < findStackEntity.SpeakerEntities.Count; j++ )
            {
                var speaker_entity = findStackEntity.SpeakerEntities[j];
                if( speaker_entity != null )
                {
                    // ユニット名を削除する
                    ProjectEntityInstance._unitNames.Remove( speaker_entity.ID );
                }
            }

            // SecurityEntity removes entries by walking the speakers of the stack entity, so it is
            // given the entity rather than the ID.
            SecurityEntityInterface.RemoveStack( findStackEntity );
            CobraOutputEntitiesInterface.RemoveStack( stack_id );

            // スタックを削除したら、出力 CobraNet バンドル管理も削除する
            ProjectEntityInstance._outputCobraBundles.RemoveStack( stack_id );
            // For output bundles, both RemoveStack and RemoveStackBundle run for the same stack
            // ID.
            ProjectEntityInstance._outputCobraBundles.RemoveStackBundle( stack_id );

            ProjectEntityInstance._inputCobraBundles.RemoveStack( stack_id );

            // スタックを削除する
            return stack_link._stackManager.Remove( stack_id );
        }

        private ControlEntityBase GetControlBaseEntity( UInt16 stack_id, UInt16 speaker_id, UInt32 filter_id, Int32 entity_index )
        {
            // SpeakerEntity内を更新する
            var stack_entity = FindStackCore( DEFAULT_STACK_LINK_ENTITY_ID, stack_id );
            if( stack_entity == null )
            {
                return null;
            }

            // A stack-level update such as FADER_IN_GAIN still needs a valid speaker_id, because a
            // missing speaker returns null before the switch runs.
            var speaker_entity = FindSpeakerCore( DEFAULT_STACK_LINK_ENTITY_ID, stack_id, speaker_id );
            if( speaker_entity == null )
            {
                return null;
            }

            ControlEntityBase entity_base = null;
            switch( filter_id )
            {
                case (uint)SetControlPacketParameterID.MUTE_SW:
                    entity_base = speaker_entity.MuteEntity;
                    break;
                case (uint)SetControlPacketParameterID.SRC_GAIN:
                    entity_base = speaker_entity.TrimEntity;
                    break;
                case (uint)SetControlPacketParameterID.XO_FA:
                    // entity_index is used directly as an indexer without a range check here. The
                    // crossover, EQ, automix, fader and mixer cases all index this way.
                    entity_base = speaker_entity.XoverPointEntities[entity_index];
                    break;
                case (uint)SetControlPacketParameterID.EQ_FILTER:
                    entity_base = speaker_entity.EQPointEntities[entity_index];
                    break;
                case (uint)SetControlPacketParameterID.COMP_PARAM:
                    entity_base = speaker_entity.CompLevelerEntity;
                    break;
                case (uint)SetControlPacketParameterID.LPF_COMP_PARAM:
                    entity_base = speaker_entity.LfCompLevelerEntity;
                    break;
                case (uint)SetControlPacketParameterID.HPF_COMP_PARAM:
                    entity_base = speaker_entity.HfCompLevelerEntity;
                    break;
                case (uint)SetControlPacketParameterID.DELAY_TIME:
                    entity_base = speaker_entity.DelayEntity;
                    break;
                case (uint)SetControlPacketParameterID.AUTOMIX_SW:
                    entity_base = stack_entity.AutomixInEntities[entity_index];
                    break;
                case (uint)SetControlPacketParameterID.FADER_IN_GAIN:
                    entity_base = stack_entity.FaderInEntities[entity_index];
                    break;
                case (uint)SetControlPacketParameterID.FADER_OUT_GAIN:
                    entity_base = stack_entity.FaderOutEntities[entity_index];
                    break;
                case (uint)SetControlPacketParameterID.MIXER_MATRIX:
                    entity_base = stack_entity.MixerMatrixEntities[entity_index];
                    break;
                // APF_COMP_PARAM, BEAM_FORMER_PARAM and any unknown filter_id leave entity_base
                // null, which makes UpdateEntity return false.
                case (uint)SetControlPacketParameterID.APF_COMP_PARAM:
                case (uint)SetControlPacketParameterID.BEAM_FORMER_PARAM:
                default:
                    break;
            }

            return entity_base;
        }
    }
}
