using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

using MELDARIA.Core;
using MELDARIA.ALControlLib.Common;

namespace MELDARIA.ALControlLib.ProjectParameterSection
{
    /// <summary>
    /// 個別ディレイ設定構造体
    /// </summary>
    [Serializable]
    public sealed class SpkDelayConfigure
    {
        //ディレイは０が初期値
        private const UInt16 DELAY_DEFAULT = 0;
        //Delay的から設定できるようの為に入れておく
        private const Byte USE_DEFAULT = 0;
        /// <summary>
        /// Each property reads or writes straight into this struct field, so Copy and SetDefault go
        /// through the same storage.
        /// </summary>
        private SpkDelayCfgTAG _param;

        public UInt16 Delay
        {
            get { return _param._delay; }
            set { _param._delay = value; }
        }

        public Byte Use
        {
            get { return _param._use; }
            set { _param._use = value; }
        }

        public SpkDelayConfigure()
        {
            this.SetDefault();
        }

        /// <summary>
        /// Copies values field by field. A null source changes nothing and returns false.
        /// </summary>
        public bool Copy(SpkDelayConfigure parameterClass)
        {
            if (parameterClass == null)
            {
                return (false);
            }

            this.Delay = parameterClass.Delay;
            this.Use = parameterClass.Use;
            return (true);
        }

        public void SetDefault()
        {
            this.Delay = DELAY_DEFAULT;
            this.Use = USE_DEFAULT;
        }
    }

    /// <summary>
    /// CobraNet管理構造体
    /// </summary>
    public sealed class CobraNetManager
    {
        //IDカウンタの初期値はゼロ
        private const UInt16 ID_COUNTER_DEFAULT = 0;

        /// <summary>
        /// 新しいIDを発行した時カウンター値
        /// </summary>
        public UInt16 _idCounter { get; set; }

        /// <summary>
        /// CobraNet設定のリスト
        /// 順序を保ったままコピーがしたい為別途クラスを作成
        /// </summary>
        public System.Collections.Generic.SynchronizedCollection<CobraInputInformation> ListCobraInputInformation { get; private set; }



        public CobraNetManager()
        {
            this.ListCobraInputInformation = new System.Collections.Generic.SynchronizedCollection<CobraInputInformation>();
            this.SetDefault();
        }

        /// <summary>
        /// CobraNet情報デフォルト生成
        /// </summary>
        public void SetDefault()
        {
            this._idCounter = ID_COUNTER_DEFAULT;

            this.ListClear();

            // Entries always take IDs 1 to 64 in list order, each with a default name. ListCopy
            // relies on this fixed count when it matches entries index by index.
            for (int i = 0; i < 64; ++i)
            {
                CobraInputInformation Information = new CobraInputInformation((UInt16)(i + 1), (UInt16)0, this.GetDefaultName(i));
                this.ListCobraInputInformation.Add(Information);
            }
        }

        /// <summary>
        /// デフォルトのデバイス名称
        /// </summary>
        /// <param name="index">リスト０始まりの検索で使うインデックス</param>
        private string GetDefaultName(int index)
        {
            string name = String.Format("Source {0}", index + 1);
            return name;
        }

        /// <summary>
        /// リストに登録
        /// </summary>
        /// <param name="Item">リストに登録する情報（情報を保持しているだけ・削除する場合は入力元も削除しないと不整合になる）</param>
        public bool ListSet(CobraInputInformation Item)
        {
            CobraInputInformation findItem;
            lock (this.ListCobraInputInformation.SyncRoot)
            {
                if (Item == null)
                {
                    return (false);
                }
                // Single throws if no entry has this ID or if more than one does. Only the null
                // check returns false.
                findItem = this.ListCobraInputInformation.Single(listItem => listItem._id == Item._id);
                return (findItem.Copy(Item));
            }
        }

        /// <summary>
        /// リストから該当IDで検索
        /// </summary>
        /// <param name="key">リストのID</param>
        /// <returns>見つかったアイテムを返却（見つからなかった場合はNULL）</returns>
        public CobraInputInformation ListFind(UInt16 key)
        {
            lock (this.ListCobraInputInformation.SyncRoot)
            {
                for (int index = 0; index < this.ListCobraInputInformation.Count; ++index)
                {
                    if (this.ListCobraInputInformation[index]._id == key)
                    {
                        return this.ListCobraInputInformation[index];
                    }
                }
                return (null);
            }
        }

        /// <summary>
        /// 正規リストの参照ではなくリストのディープコピーを作りたい時に使用
        /// リスト項目数が異なっている場合は失敗する
        /// </summary>
        /// <param name="parameterClass">コピー元</param>
        public bool ListCopy(CobraNetManager parameterClass)
        {
            // Copies entry by entry into the existing objects, so outside references to those
            // entries remain valid. Entries copied before a null entry is found stay copied.
            lock (this.ListCobraInputInformation.SyncRoot)
            {
                //NULLが来たらダメ
                if (parameterClass == null)
                {
                    return (false);

                }

                //アイテム数が違っていたらダメ
                if (this.ListCobraInputInformation.Count != parameterClass.ListCobraInputInformation.Count)
                {
                    return (false);

                }

                for (int index = 0; index < this.ListCobraInputInformation.Count; ++index)
                {
                    if ((this.ListCobraInputInformation[index] == null) || (parameterClass.ListCobraInputInformation[index] == null))
                    {
                        return (false);

                    }

                    this.ListCobraInputInformation[index].Copy(parameterClass.ListCobraInputInformation[index]);
                }
            }

            return (true);

        }

        /// <summary>
        /// リストをクリアする
        /// </summary>
        private void ListClear()
        {
            lock (this.ListCobraInputInformation.SyncRoot)
            {
                this.ListCobraInputInformation.Clear();
            }
        }
    }
}
