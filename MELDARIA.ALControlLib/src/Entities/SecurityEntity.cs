/*
 * Keeps the security levels for the user, for stack/speaker operation, for renaming and for beam
 * steering, and also keeps per-preset and per-speaker security entries. The four level properties
 * read and write fields of a SecurityConfigure that GetSecurityConfigure picks each time. It picks
 * the work-memory configuration when WorkMemoryOrigin is set, and the project parameter's
 * configuration otherwise. Setting WorkMemoryOrigin passes the same value to every preset and
 * speaker entry that exists at that moment. The 32 preset entries are built once in the
 * constructor, while speaker entries come and go with stacks through AddStack and RemoveStack.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using Livet;

using MELDARIA.ALControlLib.MainControlProcessorSection;
using MELDARIA.ALControlLib.ProjectParameterSection;

namespace MELDARIA.ALControlLib.Entities
{
    /// <summary>
    /// セキュリティの情報です
    /// </summary>
    public sealed class SecurityEntity: NotificationEntityBase
    {
        /// <summary>
        /// Assigning this field directly skips the loop in the WorkMemoryOrigin setter, so preset
        /// and speaker entries keep whatever origin they had before.
        /// </summary>
        public WorkMemorySecurityConfigure _workMemoryOrigin;

        /// <summary>
        /// 参照するワークメモリのセキュリティ設定 ( null の場合はプロジェクトの設定を参照する )
        /// </summary>
        public WorkMemorySecurityConfigure WorkMemoryOrigin
        {
            set
            {
                _workMemoryOrigin = value;
                // AddStack does not assign an origin to the speaker entries it creates, so only
                // entries present when this setter runs receive the value.
                foreach( var p in PresetsLevel )
                {
                    p.WorkMemoryOrigin = value;
                }
                foreach( var s in SpeakerLevel )
                {
                    s.WorkMemoryOrigin = value;
                }
            }
            // The getter is private because its only reader is GetSecurityConfigure, which uses a
            // null value to fall back to the project settings.
            private get
            {
                return _workMemoryOrigin;
            }
        }

        /// <summary>
        /// 現在のセキュリティユーザーレベル ( configure.userlvlsetting )
        /// </summary>
        public SecurityLevel UserLevel
        {
            get
            {
                var configure = GetSecurityConfigure();

                // The level is stored as the raw UInt16 of the enum. Casting it back does not
                // check that the number matches a defined SecurityLevel member.
                return (SecurityLevel)configure._userlvlsetting;
            }
            set
            {
                var configure = GetSecurityConfigure();
                configure._userlvlsetting = (UInt16)value;
            }
        }

        /// <summary>
        /// スタック・スピーカーの運用画面で設定をおこなうことが可能なユーザーレベルの設定 ( configure.chgitems )
        /// </summary>
        public SecurityLevel OperationStackSpeakerLevel
        {
            get
            {
                var configure = GetSecurityConfigure();

                return (SecurityLevel)configure._chgitems;
            }
            set
            {
                var configure = GetSecurityConfigure();
                configure._chgitems = (UInt16)value;
            }
        }

        /// <summary>
        ///  スタック・スピーカーの名称変更をおこなうことが可能なユーザーレベルの設定 ( configure.chgitemname )
        /// </summary>
        public SecurityLevel ChangeNameStackSpeakerLevel
        {
            get
            {
                var configure = GetSecurityConfigure();

                return (SecurityLevel)configure._chgitemname;
            }
            set
            {
                var configure = GetSecurityConfigure();
                configure._chgitemname = (UInt16)value;
            }
        }

        /// <summary>
        /// ビームステアリングの設定をおこなうことが可能なユーザーレベルの設定 ( configure.beamsteering )
        /// </summary>
        public SecurityLevel BeamSteeringLevel
        {
            get
            {
                var configure = GetSecurityConfigure();

                return (SecurityLevel)configure._beamsteering;
            }
            set
            {
                var configure = GetSecurityConfigure();
                configure._beamsteering = (UInt16)value;
            }
        }

        /// <summary>
        /// プリセット内容の状態と、プリセット毎のセキュリティレベルを持つ ( presets[] )
        /// </summary>
        private readonly SecurityPresetEntityManager _presetsSecurity;
        /// <summary>
        /// This is a read-only view of the manager's collection, so callers cannot add or remove
        /// entries here. The 32 preset entries exist from construction onwards.
        /// </summary>
        public ReadOnlyObservableCollection<SecurityPresetEntity> PresetsLevel
        {
            get
            {
                return _presetsSecurity.Collection;
            }
        }

        /// <summary>
        /// スピーカー毎のセキュリティレベルを持つ
        /// </summary>
        private readonly SecuritySpeakerEntityManager _speakerSecurity;
        /// <summary>
        /// Entries appear only through AddStack and disappear through RemoveStack or Clear.
        /// </summary>
        public ReadOnlyObservableCollection<SecuritySpeakerEntity> SpeakerLevel
        {
            get
            {
                return _speakerSecurity.Collection;
            }
        }


        public SecurityEntity()
        {
            _presetsSecurity = new SecurityPresetEntityManager();
            _speakerSecurity = new SecuritySpeakerEntityManager();

            // 最大32プリセットを生成する
            for( int i = 0; i < 32; i++ )
            {
                // Preset entries get indexes 0 to 31, in that order.
                var preset = new SecurityPresetEntity( i );
                _presetsSecurity.Add( preset );
            }
        }

        /// <summary>
        /// 全データをクリアする
        /// </summary>
        public void Clear()
        {
            // Only the speaker entries are removed. The 32 preset entries and their
            // WorkMemoryOrigin stay as they are.
            _speakerSecurity.Clear();
        }

        /// <summary>
        /// Stackに追加する
        /// </summary>
        /// <param name="entity"></param>
        public void AddStack( StackEntity entity )
        {
            foreach( var speaker in entity.SpeakerEntities )
            {
                // Each entry is keyed by the speaker's ID, which RemoveStack later uses to find
                // it.
                var securitye = new SecuritySpeakerEntity( speaker.ID );
                _speakerSecurity.Add( securitye );
            }
        }

        /// <summary>
        /// Stackを削除する
        /// </summary>
        /// <param name="entity"></param>
        public void RemoveStack( StackEntity entity )
        {
            foreach( var speaker in entity.SpeakerEntities )
            {
                // The entry is looked up by the same speaker ID that AddStack used as its key.
                var securitye = _speakerSecurity.Find( speaker.ID );
                _speakerSecurity.Remove( securitye );
            }
        }

        private SecurityConfigure GetSecurityConfigure()
        {
            // A null origin means the security settings come from the singleton project parameter
            // instead of from work memory.
            if( WorkMemoryOrigin == null )
            {
                return MainControlProcessor.GetInstance().ProjectParameterInterface.Parameter.SecurityManager.SecurityConfigure;
            }

            return WorkMemoryOrigin.Configure;
        }
    }
}
