/*
 * Keeps one CobraNetOutputEntity per stack in an observable list that outside code reaches only
 * through a read-only wrapper. AddStack builds an entry from a StackEntity and hands this manager
 * to it, while RemoveStack and Find match entries by ID; each of these and Clear take the
 * _syncRoot lock. ClearEditFlag resets the edit flags of every entry, and IsDuplicateBundleNumber
 * tells whether an output bundle number is held by more than one entry.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Livet;

namespace MELDARIA.ALControlLib.Entities {
    /// <summary>
    /// CobraNetOutput管理クラス
    /// </summary>
    public sealed class CobraNetOutputEntityManager {
        private readonly ObservableCollection<CobraNetOutputEntity> _cobraNetOutputEntities;

        /// <summary>
        /// CobraNetOutput情報コレクションを保持したReadOnlyObservableCollectionを取得する
        /// </summary>
        public ReadOnlyObservableCollection<CobraNetOutputEntity> Collection { get; private set; }
        /// <summary>
        /// CobraNetOutput設定の作業メモリへの参照を取得または設定する
        /// </summary>
	    internal MELDARIA.ALControlLib.MainControlProcessorSection.WorkMemoryCobraOutput WorkMemoryOrigin {
            get;
            set;
        }

        /// <summary>
        /// Guards _cobraNetOutputEntities for Clear, AddStack, RemoveStack and Find.
        /// </summary>
        private readonly object _syncRoot = new object();

        /// <summary>
	    /// 新規CobraNetOutput管理クラスをインスタンス化する
	    /// </summary>
        public CobraNetOutputEntityManager() {
            _cobraNetOutputEntities = new ObservableCollection<CobraNetOutputEntity>();
            // The wrapper shows later changes to the inner list and passes on its change
            // notifications, but gives callers no way to add or remove entries.
            Collection = new ReadOnlyObservableCollection<CobraNetOutputEntity>(_cobraNetOutputEntities);
        }

        /// <summary>
        /// CobraNetOutput情報コレクションをクリアする
        /// </summary>
        public void Clear() {
		    lock(_syncRoot) 
                _cobraNetOutputEntities.Clear();
        }

        /// <summary>
        /// 指定ステック情報からCobraNetOutput情報を作成し、コレクションに追加する<br/>
        /// (※Adding_CobraNet_output information)
        /// </summary>
        /// <param name="entity">追加対象のステック情報</param>
        public bool AddStack(StackEntity entity) {
            // A null stack adds nothing and returns false; otherwise a new entry is always added,
            // so a stack given twice gets two entries.
            if(entity == null) 
                return false;

            lock(_syncRoot) 
		        _cobraNetOutputEntities.Add(new CobraNetOutputEntity(entity, this));

            return true;
        }

        /// <summary>
        /// 指定IDのステック情報が元となっているCobraNetOutput情報を検索し、コレクションから削除する
        /// </summary>
        /// <param name="stack_id">検索対象ステックID</param>
        public bool RemoveStack(ushort stack_id) {
		    CobraNetOutputEntity target_entity;
            lock(_syncRoot) {
                // Only the first entry with the ID is removed; with no match target_entity is null
                // and Remove returns false, as AddStack never puts a null entry in the list.
                target_entity = _cobraNetOutputEntities.FirstOrDefault(
                        outEntity => outEntity.ID == stack_id);

                return _cobraNetOutputEntities.Remove(target_entity);
		    }
	    }

        /// <summary>
        /// CobraNetOutput情報コレクションから、指定IDのCobraNetOutput情報を探す
        /// </summary>
        /// <param name="id">検索対象ID</param>
        public CobraNetOutputEntity Find(ushort id) {
            CobraNetOutputEntity ret;
            lock (_syncRoot) 
                ret = _cobraNetOutputEntities.FirstOrDefault(entity => entity.ID == id);

            return ret;
        }

        /// <summary>
	    /// CobraNetOutputに関して、プロジェクト保存時に
	    /// 編集した変更フラグをクリアする
	    /// </summary>
	    public void ClearEditFlag() {
            // Clears both the number and the output type edit flag on every entry.
            foreach(var outputEntity in _cobraNetOutputEntities) {
                outputEntity.IsNumberEdited = false;
                outputEntity.IsOutputTypeEdited = false;
            }
	    }

        /// <summary>
	    /// CobraNet情報一覧に対し、指定CobraNetのNumber値が重複している場合にはtrue、<br/>
	    /// そうでない場合はfalseを返す<br/>
	    /// (※Collation)
	    /// </summary>
	    /// <param name="bundle_number">検索対象CobraNetのNumber値</param>
	    /// <returns>重複有無</returns>
        public bool IsDuplicateBundleNumber(int bundle_number) {
            // Zero is never reported as a duplicate, however many entries hold it.
            if (bundle_number == 0) {
                return false;
            }

            // The count must exceed one because the entry being checked counts itself: with bundle
            // numbers 3, 3 and 5, asking for 3 gives a count of 2 and true, while asking for 5
            // gives 1 and false.
            return (from CobraNetOutputEntity entity in _cobraNetOutputEntities
                   where entity.OutputBundleNumber == bundle_number
                   select entity).Count() > 1;
	    }
    }


}
