/*
 * Supplies log entities with name and user-level lookups against the global project parameters and
 * security state, reached through the MainControlProcessor singleton on each call. The name
 * getters turn a failed lookup into an empty string, so display code never receives null from
 * them.
 */
using System;
using MELDARIA.ALControlLib.MainControlProcessorSection;
using MELDARIA.ALControlLib.ProjectParameterSection;

namespace MELDARIA.ALControlLib.Entities
{
    /// <summary>
    /// ログ収集用エンティティの基底クラス。
    /// </summary>
    [Serializable()]
    public abstract class LogEntityBase : NotificationEntityBase
    {
        #region Constructor

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        protected LogEntityBase()
        {
        }

        #endregion Constructor

        #region Public method

        /// <summary>
        /// Stack名を取得する。
        /// </summary>
        /// <param name="id">stackId。</param>
        /// <returns>Stack名。</returns>
        public string GetStackName(ushort id)
        {
            // Looks the ID up in the project's stack list on every call; nothing is cached, so a
            // renamed stack shows its current name.
            StackInformation lstack = GetStackInformation(id);
            if (lstack == null)
            {
                return string.Empty;
            }

            return lstack._name;
        }

        /// <summary>
        /// Speaker名を取得する。
        /// </summary>
        /// <param name="id">speakerId。</param>
        /// <returns>Speaker名。</returns>
        public string GetSpeakerName(ushort id)
        {
            // Same pattern as GetStackName but against the speaker list; an unknown ID yields an
            // empty string.
            SpkInformation lspeaker = GetSpkInformation(id);
            if (lspeaker == null)
            {
                return string.Empty;
            }

            return lspeaker._name;
        }

        /// <summary>
        /// Stack情報を取得する。
        /// </summary>
        /// <param name="id">stackId。</param>
        /// <returns>Stack情報。</returns>
        public StackInformation GetStackInformation(ushort id)
        {
            // Each link in this chain is dereferenced without a null check, so the singleton and
            // its project parameters must already be set up when this is called.
            return MainControlProcessor.GetInstance().ProjectParameterInterface.Parameter.StackManager.ListFind(id);
        }

        /// <summary>
        /// Speaker情報を取得する。
        /// </summary>
        /// <param name="id">speakerId。</param>
        /// <returns>Speaker情報。</returns>
        public SpkInformation GetSpkInformation(ushort id)
        {
            return MainControlProcessor.GetInstance().ProjectParameterInterface.Parameter.SpkManager.ListFind(id);
        }

        /// <summary>
        /// 現在のユーザレベルInfoを取得する。
        /// </summary>
        /// <returns>現在のユーザレベル。</returns>
        public ushort GetCurrentUserMode()
        {
            // Returns the security processor's current user mode as a raw ushort; no mapping to
            // named levels happens here.
            return MainControlProcessor.GetInstance().Interface.SecurityProcessor.CurrentUserMode;
        }

        #endregion Public method
    }
}
