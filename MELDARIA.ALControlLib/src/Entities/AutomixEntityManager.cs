/*
 * Keeps a list of automix entities that callers add to, remove from and search by ID, and every
 * operation on that list runs under one private lock. Outside code sees the list only through a
 * read-only wrapper over the same list, so it observes changes but cannot make them; reads through
 * that wrapper do not take the lock. SetSpeaker passes one speaker to each held entity, and
 * RaiseLevelPropertiesChanged queues change notices for three gate level properties on each
 * entity.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;

namespace MELDARIA.ALControlLib.Entities
{
    /// <summary>
    /// AutomixEntityを管理するクラスを表します。
    /// </summary>
    public sealed class AutomixEntityManager
    {
        #region Fields

        // スレッドロック用のオブジェクト
        private readonly object _syncRoot = new object();

        // AutomixEntityのリスト
        private readonly List<AutomixEntity> _automixEntities;

        #endregion

        #region Properties

        /// <summary>
        /// 管理しているAutomixEntityのコレクションを表します。
        /// </summary>
        public ReadOnlyCollection<AutomixEntity> Collection { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// AutomixEntityManagerクラスの新しいインスタンスを生成します。
        /// </summary>
        public AutomixEntityManager()
        {
            this._automixEntities = new List<AutomixEntity>();
            // The wrapper is a view over _automixEntities, not a copy, so Add, Remove and Clear
            // show up in Collection at once; the list field is readonly and must stay the same
            // list for this to hold.
            this.Collection = new ReadOnlyCollection<AutomixEntity>(this._automixEntities);
        }

        #endregion

        #region Methods

        /// <summary>
        /// 管理しているAutomixEntityのコレクションにスピーカー情報を設定します。
        /// </summary>
        /// <param name="speaker">スピーカー情報</param>
        public void SetSpeaker(SpeakerEntity speaker)
        {
            // 実行開始
            lock (this._syncRoot)
            {
                // 管理しているAutomixEntityのコレクションをループ
                this._automixEntities.ForEach(entity =>
                {
                    // 管理しているAutomixEntityにスピーカー情報を追加する
                    entity.AddSpeakerEntity(speaker);
                });
            }
        }

        /// <summary>
        /// 管理しているAutomixEntityを全て削除します。
        /// </summary>
        public void Clear()
        {
            // 実行開始
            lock (this._syncRoot)
            {
                // 管理しているAutomixEntityのコレクション情報を削除
                this._automixEntities.Clear();
            }
        }

        /// <summary>
        /// 指定したAutomixEntityを追加します。
        /// </summary>
        /// <param name="entity">追加対象のAutomixEntity</param>
        /// <returns>指定したAutomixEntityの追加結果を表します。追加に成功した場合はTrue、それ以外はFalseを返します。</returns>
        public bool Add(AutomixEntity entity)
        {
            // A null entity is rejected with false and never enters the list, so Find and the
            // loops can read members of each element without null checks.
            if ( entity == null)
            {
                return false;
            }
            else
            {
                // 実行開始
                lock (this._syncRoot)
                {
                    // 管理対象を追加
                    this._automixEntities.Add(entity);
                }
            }

            // Duplicates are not checked: adding the same entity twice keeps two entries, and each
            // appears in SetSpeaker and the notification loop twice.
            return true;
        }

        /// <summary>
        /// 指定したAutomixEntityを削除します。
        /// </summary>
        /// <param name="entity">管理対象のAutomixEntity</param>
        /// <returns>指定したAutomixEntityの削除結果を表します。削除に成功した場合はTrue、それ以外 Falseを返します。</returns>
        public bool Remove(AutomixEntity entity)
        {
            if (entity == null)
            {
                return false;
            }

            bool result;

            // 実行開始
            lock (this._syncRoot)
            {
                // 管理対象を削除
                result = this._automixEntities.Remove(entity);
            }

            // False when the entity was not in the list; if it was added twice, only its first
            // entry is removed and the other stays.
            return result;
        }

        /// <summary>
        /// 管理しているのAutomixEntityのコレクションを検索するのメソッドです。
        /// </summary>
        /// <param name="id">絞込み対象のAutomixEntityに設定されているID</param>
        /// <returns>一致したAutomixEntityを返します</returns>
        public AutomixEntity Find(ushort id)
        {
            AutomixEntity autoMix;

            // 実行開始
            lock (this._syncRoot)
            {
                // 管理しているAutomixEntityのコレクションを条件で絞込み、１番目のものを返す
                autoMix = this._automixEntities.FirstOrDefault(entity => entity.ID == id);
            }

            // Null when no entity has the ID; if several share it, the one added earliest is
            // returned because Add appends in order.
            return autoMix;
        }

        /// <summary>
        /// AutomixEntityのレベルプロパティ変更を全て通知します。
        /// </summary>
        public void RaiseLevelPropertiesChanged()
        {
            // 実行開始
            lock (this._syncRoot)
            {
                // 管理しているAutomixEntityのコレクションをループ
                foreach (var entity in this._automixEntities)
                {
                    // Each lambda names the property to report, so every entity gets three
                    // separate notices, all queued while the lock is held.
                    entity.BeginRaisePropertyChanged(() => entity.GateRmsLevel);
                    entity.BeginRaisePropertyChanged(() => entity.GateReductionLevel);
                    entity.BeginRaisePropertyChanged(() => entity.GateClose);
                }
            }
        }

        #endregion
    }
}
