/*
 * Copies one kind of speaker setting between speakers that share a group sync number within the
 * same circle. The speaker list is read each time from the project parameters held by the
 * MainControlProcessor singleton. GetNewGroupSyncNo picks the lowest number from 1 to 16 that no
 * speaker uses yet for a given sync kind. Synchronize pushes the origin speaker's setting to every
 * other member of its group, updates each entity, and sends a device control request through the
 * callback set by SetControlSpeakerHandler, adding each request id to the caller's transaction.
 * Synchronized works the other way: it pulls the setting and security level from one existing
 * group member into a given speaker, and sends no device request.
 */
using System;
using System.Linq;

using MELDARIA.ALControlLib.Common;
using static MELDARIA.ALControlLib.Common.Enums;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.ALControlLib.ProjectParameterSection;
using MELDARIA.WpfLib.Common;

namespace MELDARIA.ALControlLib.MainControlProcessorSection
{
    /// <summary>
    /// SPEAKER CONFIGURE SYNCHRONIZE 처리를 담당하는 객체
    /// </summary>
    public sealed class GroupSyncProcessor
    {
        /// <summary>
        /// 고정 상수 모음
        /// </summary>
        public class Constant
        {
            /// <summary>
            /// GROUP SYNCHRONIZE 번호 할당 오류
            /// </summary>
            public const byte GROUP_SYNC_NUMBER_INVALID = 0xFF;
            /// <summary>
            /// GROUP SYNCHRONIZE 번호 비동기
            /// </summary>
            public const byte GROUP_SYNC_NUMBER_ASYNC = 0x00;
            /// <summary>
            /// GROUP SYNCHRONIZE 번호 최소값
            /// </summary>
            public const byte GROUP_SYNC_NUMBER_MIN = 0x01;
            /// <summary>
            /// GROUP SYNCHRONIZE 번호 최대값
            /// </summary>
            public const byte GROUP_SYNC_NUMBER_MAX = 0x10;
        }

        /// <summary>
        /// 엔터티 관리 객체
        /// </summary>
        private readonly EntityManager _entityManager;

        /// <summary>
        /// 트랜잭션 상태값 관리 객체
        /// </summary>
        private readonly TransactionManager _transactionManager;

        /// <summary>
        /// SPEAKER CONFIGURE SYNCHRONIZE 처리시 장치에 대한 CONTROL을 하기 위한 CALLBACK
        /// </summary>
        private ControlSpeakerTransactionHandler ControlSpeakerHandler;

        /// <summary>
        /// 생성자
        /// </summary>
        /// <param name="entity_manager">엔터티 관리 객체 포인터</param>
        /// <param name="transaction_manager">트랜잭션 상태값 관리 객체 포인터</param>
        public GroupSyncProcessor(EntityManager entity_manager, TransactionManager transaction_manager)
        {
            // Both managers are stored as given; the private Synchronize uses _entityManager in
            // every recognised case and SynchronizeControl uses _transactionManager.
            _entityManager = entity_manager;
            _transactionManager = transaction_manager;
            // Until SetControlSpeakerHandler is called, SynchronizeControl returns early, so
            // Synchronize still copies settings and updates entities but sends nothing to devices.
            ControlSpeakerHandler = null;
        }

        /// <summary>
        /// SPEAKER CONFIGURE SYNCHRONIZE 처리시 장치에 대한 CONTROL을 하기 위한 CALLBACK을 등록하는 함수입니다.
        /// </summary>
        /// <param name="handler">등록할 CALLBACK</param>
        public void SetControlSpeakerHandler(ControlSpeakerTransactionHandler handler)
        {
            // Replaces any earlier callback; passing null turns device control off again.
            ControlSpeakerHandler = handler;
        }

        /// <summary>
        /// SPEAKER GROUP SYNCHRONIZE 번호를 할당하는 함수입니다.
        /// </summary>
        /// <param name="sync_index">SYNC 번호</param>
        /// <returns>할당된 SYNCHRONIZE 번호 반환</returns>
        public byte GetNewGroupSyncNo(int sync_index)
        {
            // 인덱스를 벗어남
            if (sync_index < 0 || sync_index > 6)
            {
                // Valid sync indexes are 0 to 6, one per sync kind handled in Synchronize.
                return Constant.GROUP_SYNC_NUMBER_INVALID;
            }

            // The list is fetched on every call, so the result reflects whatever speaker set the
            // project parameters hold right now.
            SpkManager spkManager = MainControlProcessor.GetInstance().ProjectParameterInterface.Parameter.SpkManager;
            int spk_cnt = spkManager.ListSpkInformation.Count;

            // Candidates run from 1 to 16 inclusive. For example, if speakers already use 1, 2 and
            // 4 for this sync index, 1 and 2 are marked used and the scan stops at 3.
            byte num = Constant.GROUP_SYNC_NUMBER_MIN;

            // num is a byte, but the loop ends by 17 at the latest, so it cannot wrap around.
            for (; num <= Constant.GROUP_SYNC_NUMBER_MAX; num++)
            {
                bool used = false;

                // SPEAKER의 SYNCHRONIZE 번호가 중복되었는지를 비교함
                for (int index = 0; index < spk_cnt; index++)
                {
                    SpkInformation spk_configure = spkManager.ListSpkInformation[index];
                    // Null entries are skipped, and only the slot for this sync index is compared,
                    // so the same number may be in use for a different sync kind.
                    if (spk_configure != null && spk_configure.SpkConfigure.SpkGroupSyncConfigure._sync[sync_index] == num)
                    {
                        used = true;
                        break;
                    }
                }

                // The first number no speaker uses ends the search and is left in num as the
                // result.
                if (used == false)
                {
                    break;
                }
            }

            // 할당할 수 있는 GROUP SYNCHRONIZE 번호가 허용된 범위를 벗어남
            if (num > Constant.GROUP_SYNC_NUMBER_MAX)
            {
                return Constant.GROUP_SYNC_NUMBER_INVALID;
            }

            return num;
        }

        /// <summary>
        /// SPEAKER CONFIGURE SYNCHRONIZE을 수행하는 함수입니다.
        /// </summary>
        /// <param name="origin_spk">기준 SPEAKER</param>
        /// <param name="sync_index">SYNC 번호</param>
        /// <param name="entity_index">엔터티 인덱스</param>
        /// <param name="attr">동기화 대상의 ATTR 값</param>
        /// <param name="transaction">트랜잭션 관리 클래스 포인터</param>
        public void Synchronize(SpkInformation origin_spk, int sync_index, int entity_index, byte attr, TransactionInformation transaction)
        {
            // 기준 스피커가 NULL 이거나, 동기화 타입이 잘못되면 처리하지 않음
            if (origin_spk == null || sync_index < 0 || sync_index > 6)
            {
                return;
            }

            // GROUP_SYNCHRONIZE 번호가 0 이면, 동기화 하지 않음
            if (origin_spk.SpkConfigure.SpkGroupSyncConfigure._sync[sync_index] == Constant.GROUP_SYNC_NUMBER_ASYNC)
            {
                return;
            }

            SpkManager spkManager = MainControlProcessor.GetInstance().ProjectParameterInterface.Parameter.SpkManager;
            int spk_cnt = spkManager.ListSpkInformation.Count;

            for (int index = 0; index < spk_cnt; index++)
            {
                SpkInformation spk_configure = spkManager.ListSpkInformation[index];

                spk_configure = spkManager.ListSpkInformation[index];
                // A peer must be a different speaker (by _idx), be in the same circle, and have
                // the same group number at this sync index. Two speakers that both use number 3 in
                // different circles are not linked.
                if (spk_configure != null && spk_configure._idx != origin_spk._idx && spk_configure._circle == origin_spk._circle
                    && spk_configure.SpkConfigure.SpkGroupSyncConfigure._sync[sync_index] == origin_spk.SpkConfigure.SpkGroupSyncConfigure._sync[sync_index])
                {
                    // Each matching peer gets its own update and control request, so a group of N
                    // speakers adds N−1 request ids to the transaction.
                    Synchronize(origin_spk, spk_configure, sync_index, entity_index, attr, transaction);
                }
            }
        }

        /// <summary>
        /// Pulls settings into spk from the first other speaker in the same circle whose group
        /// number at sync_index equals group_no. The number is passed in rather than read from spk,
        /// so it can be used before spk holds that number. Returns true when a source was found and
        /// copied, and false when there is no match, the input is invalid or group_no is 0.
        /// </summary>
        public bool Synchronized(SpkInformation spk, int sync_index, int group_no)
        {
            // 스피커가 NULL 이거나, 동기화 타입이 잘못되면 처리하지 않음
            if (spk == null || sync_index < 0 || sync_index > 6)
            {
                return false;
            }

            // GROUP_SYNCHRONIZE 번호가 0 이면, 동기화 하지 않음
            if (group_no == Constant.GROUP_SYNC_NUMBER_ASYNC)
            {
                return false;
            }

            SpkManager spkManager = MainControlProcessor.GetInstance().ProjectParameterInterface.Parameter.SpkManager;
            int spk_cnt = spkManager.ListSpkInformation.Count;

            for (int index = 0; index < spk_cnt; index++)
            {
                SpkInformation spk_configure = spkManager.ListSpkInformation[index];

                if (spk_configure != null && spk_configure._idx != spk._idx && spk_configure._circle == spk._circle
                    && spk_configure.SpkConfigure.SpkGroupSyncConfigure._sync[sync_index] == group_no)
                {
                    // Only the first match in list order is used as the source, and the loop stops
                    // there.
                    Synchronized(spk, spk_configure, sync_index);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// SPEAKER CONFIGURE SYNCHRONIZE을 수행하는 함수입니다.
        /// </summary>
        /// <param name="origin_spk">기준 SPEAKER</param>
        /// <param name="dst_spk">동기화 대상 SPEAKER</param>
        /// <param name="sync_index">SYNC 번호</param>
        /// <param name="entity_index">ENTITY 인덱스</param>
        /// <param name="attr">동기화 대상의 ATTR 값</param>
        /// <param name="transaction">트랜잭션 관리 클래스 포인터</param>
        private void Synchronize(SpkInformation origin_spk, SpkInformation dst_spk, int sync_index, int entity_index, byte attr, TransactionInformation transaction)
        {
            // 스피커가 NULL 이거나, 동기화 타입이 잘못되면 처리하지 않음
            if (origin_spk == null || dst_spk == null || sync_index < 0 || sync_index > 6)
            {
                return;
            }

            // Used only by the LPF/HPF case, to map attr to a filter slot.
            int index;

            switch (sync_index)
            {
                // SPEAKER MUTE SYNC
                case (int)SyncFilterENUM.Mute:
                    // Mute, gain, compressor and delay copy the whole section and update their
                    // entity with item 0, and the control request carries attr 0.
                    dst_spk.SpkConfigure.SpkMuteConfigure.Copy(origin_spk.SpkConfigure.SpkMuteConfigure);
                    _entityManager.UpdateEntity(dst_spk._stack, dst_spk._idx, (uint)SetControlPacketParameterID.MUTE_SW, 0);
                    SynchronizeControl(dst_spk, ControlParameterFormatProcessor.ControlFilterTypeConstant.MUTE, 0, transaction);
                    break;

                // SPEAKER GAIN SYNC
                case (int)SyncFilterENUM.Gain:
                    dst_spk.SpkConfigure.SpkGainConfigure.Copy(origin_spk.SpkConfigure.SpkGainConfigure);
                    _entityManager.UpdateEntity(dst_spk._stack, dst_spk._idx, (uint)SetControlPacketParameterID.SRC_GAIN, 0);
                    SynchronizeControl(dst_spk, ControlParameterFormatProcessor.ControlFilterTypeConstant.GAIN, 0, transaction);
                    break;

                // LPF/HPF SYNC
                case (int)SyncFilterENUM.Pf:
                    // For LPF/HPF only the one filter slot that GetIndex derives from attr is
                    // copied. entity_index picks the entity item and attr goes into the control
                    // request.
                    index = origin_spk.SpkConfigure.SpkFilterConfigure.GetIndex(attr);
                    dst_spk.SpkConfigure.SpkFilterConfigure.Param[index] = origin_spk.SpkConfigure.SpkFilterConfigure.Param[index];
                    _entityManager.UpdateEntity(dst_spk._stack, dst_spk._idx, (uint)SetControlPacketParameterID.XO_FA, entity_index);
                    SynchronizeControl(dst_spk, ControlParameterFormatProcessor.ControlFilterTypeConstant.LPF_HPF, attr, transaction);
                    break;

                // PEQ SYNC
                case (int)SyncFilterENUM.Eq:
                    // attr is used directly as the PEQ band index, so it must be within the Param
                    // array bounds or the indexer throws.
                    dst_spk.SpkConfigure.SpkEqConfigure.Param[attr] = origin_spk.SpkConfigure.SpkEqConfigure.Param[attr];
                    _entityManager.UpdateEntity(dst_spk._stack, dst_spk._idx, (uint)SetControlPacketParameterID.EQ_FILTER, entity_index);
                    SynchronizeControl(dst_spk, ControlParameterFormatProcessor.ControlFilterTypeConstant.EQ, attr, transaction);
                    break;

                // COMPRESSOR SYNC
                case (int)SyncFilterENUM.Comp:
                    dst_spk.SpkConfigure.SpkCompConfigure.Copy(origin_spk.SpkConfigure.SpkCompConfigure);
                    _entityManager.UpdateEntity(dst_spk._stack, dst_spk._idx, (uint)SetControlPacketParameterID.COMP_PARAM, 0);
                    SynchronizeControl(dst_spk, ControlParameterFormatProcessor.ControlFilterTypeConstant.COMP, 0, transaction);
                    break;

                // BAND COMPRESSOR SYNC
                case (int)SyncFilterENUM.Fcomp:
                    // The whole band compressor section is copied, but attr chooses what is
                    // reported: 0 sends the LPF compressor entity and band 0, and any other value
                    // sends the HPF compressor entity and band 1.
                    dst_spk.SpkConfigure.SpkBandCompConfigure.Copy(origin_spk.SpkConfigure.SpkBandCompConfigure);
                    if (attr == 0)
                    {
                        _entityManager.UpdateEntity(dst_spk._stack, dst_spk._idx, (uint)SetControlPacketParameterID.LPF_COMP_PARAM, 0);
                        SynchronizeControl(dst_spk, ControlParameterFormatProcessor.ControlFilterTypeConstant.BAND_COMP, 0, transaction);
                    }
                    else
                    {
                        _entityManager.UpdateEntity(dst_spk._stack, dst_spk._idx, (uint)SetControlPacketParameterID.HPF_COMP_PARAM, 0);
                        SynchronizeControl(dst_spk, ControlParameterFormatProcessor.ControlFilterTypeConstant.BAND_COMP, 1, transaction);
                    }
                    break;

                // DELAY SYNC
                case (int)SyncFilterENUM.Delay:
                    dst_spk.SpkConfigure.SpkDelayConfigure.Copy(origin_spk.SpkConfigure.SpkDelayConfigure);
                    _entityManager.UpdateEntity(dst_spk._stack, dst_spk._idx, (uint)SetControlPacketParameterID.DELAY_TIME, 0);
                    SynchronizeControl(dst_spk, ControlParameterFormatProcessor.ControlFilterTypeConstant.DELAY, 0, transaction);
                    break;

                // A sync index that matches no case leaves the destination unchanged.
                default:
                    break;
            }
        }

        /// <summary>
        /// SPEAKER CONFIGURE SYNCHRONIZE을 수행하는 함수입니다.
        /// </summary>
        /// <param name="spk">SPEAKER</param>
        /// <param name="filter">SYNC Filter</param>
        /// <param name="attr_param">동기화 대상의 ATTR 값</param>
        /// <param name="transaction">트랜잭션 관리 클래스 포인터</param>
        private void SynchronizeControl(SpkInformation spk, ushort filter, byte attr_param, TransactionInformation transaction)
        {
            // When this returns early, no request id is taken and the transaction is not changed.
            if (ControlSpeakerHandler == null || transaction == null || spk == null)
            {
                return;
            }

            // The new id is added to the transaction before the handler is invoked, so the
            // transaction already lists it when the request goes out.
            uint request_id = _transactionManager.GetRequestId();

            transaction.AddRequestId(request_id);

            // attr1 carries the filter type and attr2 the sub-index (filter attr, PEQ band or band
            // 0/1); the other fields are always zero here.
            ControlSpeakerParamTAG param = new ControlSpeakerParamTAG
            {
                attr1 = filter,
                attr2 = attr_param,
                attr3 = 0,
                iattr1 = 0,
                iattr2 = 0,
                ulattr = 0
            };

            // SPEAKER PARAMETERS SYNCHRONIZE
            ControlSpeakerHandler(request_id, spk.LinkSpkInformation._spkID, ControlId.CONTROL_FILTER, param);
        }

        /// <summary>
        /// 동일 그룹에 대해서 동기화를 처리하는 함수입니다.
        /// </summary>
        /// <param name="dst_spk">동기화 대상 SPEAKER</param>
        /// <param name="src_spk">기준 SPEAKER</param>
        /// <param name="sync_index">SYNC 번호</param>
        private void Synchronized(SpkInformation dst_spk, SpkInformation src_spk, int sync_index)
        {
            // Uses the same guards as the other overload; here dst_spk receives the settings and
            // src_spk supplies them.
            if (dst_spk == null || src_spk == null || sync_index < 0 || sync_index > 6)
            {
                return;
            }

            // Copies one security level entry, indexed by the security type, from the source
            // speaker to the destination.
            Action<SpeakerSecurityTypeENUM> se = (filter) =>
            {
                // 보안레벨 설정
                dst_spk.SpkConfigure.SpkSecurityConfigure.SecurityLevel[(int)(filter)] = src_spk.SpkConfigure.SpkSecurityConfigure.SecurityLevel[(int)(filter)];
            };

            // Looks up the security entity whose ID equals dst_spk._idx, then its filter entry for
            // the category, and raises a change notification for Level. Single throws if there is
            // no match or more than one, and the empty catch then skips the notification without
            // an error.
            Action<SecurityCategory> sec = (category) =>
            {
                try
                {
                    SecuritySpeakerEntity securitySpeakerEntity = MainControlProcessor.GetInstance().Interface.GetSecurityEntity().SpeakerLevel.Single(sp => sp.ID == dst_spk._idx);
                    SecurityFilterEntity target = securitySpeakerEntity.SpeakerFilterLevel.Single(filter => filter.Category == category);

                    // 보안레벨 변경 알림
                    target.BeginRaisePropertyChanged(() => target.Level);
                }
                catch
                {
                }
            };

            // Unlike the other overload, every case copies the whole section together with its
            // security level and sends no device request. Only the mute case also updates an
            // entity.
            switch (sync_index)
            {
                case (int)SyncFilterENUM.Mute:
                    // 스피커 뮤트
                    dst_spk.SpkConfigure.SpkMuteConfigure.Copy(src_spk.SpkConfigure.SpkMuteConfigure);
                    se(SpeakerSecurityTypeENUM.Mute);
                    sec(SecurityCategory.Mute);
                    _entityManager.UpdateEntity(dst_spk._stack, dst_spk._idx, (uint)SetControlPacketParameterID.MUTE_SW, 0);
                    break;

                case (int)SyncFilterENUM.Gain:
                    // 스피커 게인
                    dst_spk.SpkConfigure.SpkGainConfigure.Copy(src_spk.SpkConfigure.SpkGainConfigure);
                    se(SpeakerSecurityTypeENUM.Gain);
                    sec(SecurityCategory.Gain);
                    break;

                // Here the full filter section is copied, not just the one slot chosen by attr as
                // in Synchronize.
                case (int)SyncFilterENUM.Pf:
                    // LPF/HPF
                    dst_spk.SpkConfigure.SpkFilterConfigure.Copy(src_spk.SpkConfigure.SpkFilterConfigure);
                    se(SpeakerSecurityTypeENUM.LpfHpf);
                    sec(SecurityCategory.LpfHpf);
                    break;

                // EQ
                case (int)SyncFilterENUM.Eq:
                    dst_spk.SpkConfigure.SpkEqConfigure.Copy(src_spk.SpkConfigure.SpkEqConfigure);
                    se(SpeakerSecurityTypeENUM.EQ);
                    sec(SecurityCategory.EQ);
                    break;

                // Compressor
                case (int)SyncFilterENUM.Comp:
                    dst_spk.SpkConfigure.SpkCompConfigure.Copy(src_spk.SpkConfigure.SpkCompConfigure);
                    se(SpeakerSecurityTypeENUM.Comp);
                    sec(SecurityCategory.Comp);
                    break;

                // BandCompressor
                case (int)SyncFilterENUM.Fcomp:
                    dst_spk.SpkConfigure.SpkBandCompConfigure.Copy(src_spk.SpkConfigure.SpkBandCompConfigure);
                    se(SpeakerSecurityTypeENUM.BandComp);
                    sec(SecurityCategory.BandComp);
                    break;

                // DELAY
                case (int)SyncFilterENUM.Delay:
                    dst_spk.SpkConfigure.SpkDelayConfigure.Copy(src_spk.SpkConfigure.SpkDelayConfigure);
                    se(SpeakerSecurityTypeENUM.Delay);
                    sec(SecurityCategory.Delay);
                    break;

                // An unrecognised sync index copies nothing and raises no notification.
                default:
                    break;
            }
        }
    }
}
