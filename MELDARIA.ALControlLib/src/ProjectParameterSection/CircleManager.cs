/*
 * Keeps a list of circle entries, looked up by a 16-bit id, and makes sure a default circle with
 * id 1 exists after construction and after each SetDefault. Every list operation locks the
 * collection's SyncRoot. This keeps compound steps, such as the check-then-add in
 * CreateDefaultCircle, from interleaving with other callers that take the same lock. SetDefault
 * resets the public id counter to 0, clears the list, and then re-creates the default circle, in
 * that order.
 */
using System;
using System.Collections.Generic;

namespace MELDARIA.ALControlLib.ProjectParameterSection
{
    /// <summary>
    /// サークル情報を管理するクラス
    /// </summary>
    public sealed class CircleManager
    {
        private const UInt16 ID_COUNTER_DEFAULT = (0);
        private const UInt16 DEFAULT_CIRCLE_ID = (1);
        public UInt16 _idCounter { get; set; }
        public System.Collections.Generic.SynchronizedCollection<CircleInformation> ListCircleInformation { get; private set; }

        public CircleManager()
        {
            this.ListCircleInformation = new System.Collections.Generic.SynchronizedCollection<CircleInformation>();
            this.SetDefault();
        }
        public void SetDefault()
        {
            this._idCounter = ID_COUNTER_DEFAULT;
            this.ListClear();
            this.CreateDefaultCircle();
        }

        /// <summary>
        /// @brief   デフォルトサークル情報を作成する。
        /// </summary>
        public void CreateDefaultCircle()
        {
            // The find and the add happen under one lock so that two threads cannot both miss the
            // default and add it twice. ListFind and ListAdd take the same SyncRoot again, which
            // works because Monitor locks are reentrant on the same thread.
            lock (this.ListCircleInformation.SyncRoot)
            {
                //デフォルトサークル情報が存在する場合はなにもしない
                if (this.ListFind(DEFAULT_CIRCLE_ID) != null)
                {
                    return;
                }

                CircleInformation circle = new CircleInformation();
                circle._id = DEFAULT_CIRCLE_ID;
                circle._name = "DefaultCircle";
                circle._stackCnt = 0;
                // The default circle starts with a stack count of 0.
                this.ListAdd(circle);
            }
        }

        /// <summary>
        /// Returns null if the default circle has been removed through ListRemove and not
        /// re-created since.
        /// </summary>
        public CircleInformation GetDefaultCircle()
        {
            return this.ListFind(DEFAULT_CIRCLE_ID);
        }

        /// <summary>
        /// ListにItemクラスを追加する
        /// </summary>
        /// <param name="Item">追加するItem</param>
        /// <returns>true・・正常に追加できた,false・・Itemがnull</returns>
        public Boolean ListAdd(CircleInformation Item)
        {
            // A null item is refused with false, and the list is left unchanged.
            if (Item != null)
            {
                lock (this.ListCircleInformation.SyncRoot)
                {
                    // Ids are not checked for duplicates; if two entries share an id, ListFind
                    // returns the one added first.
                    this.ListCircleInformation.Add(Item);
                    return true;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// ListよりItemクラスを削除する
        /// </summary>
        /// <param name="Item">削除するItem</param>
        /// <returns>false・・該当のItemがない又はItemがnull,true・・削除</returns>
        public Boolean ListRemove(CircleInformation Item)
        {
            if (Item != null)
            {
                lock (this.ListCircleInformation.SyncRoot)
                {
                    // Returns false when the item is not in the list.
                    return this.ListCircleInformation.Remove(Item);
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// サークルIDを指定してItemを返す
        /// </summary>
        /// <param name="key">サークルＩＤ</param>
        /// <returns>該当のItem,該当がない場合はnull</returns>
        public CircleInformation ListFind(UInt16 key)
        {
            lock (this.ListCircleInformation.SyncRoot)
            {
                // A linear scan in insertion order that returns the first entry whose id matches.
                for (Int32 i = 0; i < this.ListCircleInformation.Count; i++)
                {
                    if (this.ListCircleInformation[i]._id == key)
                    {
                        return this.ListCircleInformation[i];
                    }
                }
                // Reached when no entry matches, including when the list is empty.
                return null;
            }
        }

        /// <summary>
        /// Listを初期化する
        /// </summary>
        private void ListClear()
        {
            // Private, so the list can only be cleared through SetDefault, which re-creates the
            // default circle straight afterwards.
            lock (this.ListCircleInformation.SyncRoot)
            {
                this.ListCircleInformation.Clear();
            }
        }
    }
}
