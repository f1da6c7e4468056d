/*
 * Keeps a TabControl's Items and a Prism region's Views and ActiveViews in step in both
 * directions. The host must be a TabControl with no ItemsSource, and OnAttach first merges
 * existing items both ways, then subscribes to three change sources. Tab selection activates and
 * deactivates views, activations made elsewhere move the selection, and views added to or removed
 * from the region are inserted into or removed from the tab items. A flag set during selection
 * handling stops the ActiveViews handler from reacting to the activations the behavior makes
 * itself.
 */
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Prism.Regions.Behaviors;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace MELDARIA.ALControl.Infrastructure.Prism.Regions.Behaviors
{
    /// <summary>
    /// <see cref="TabControl"/>の項目を、
    /// 領域のビューと同期させます。
    /// </summary>
    internal sealed class TabItemsSourceSyncBehavior : RegionBehavior, IHostAwareRegionBehavior
    {
        /// <summary>
        /// ホストコントロールを設定、取得します。
        /// </summary>
        public DependencyObject HostControl
        {
            get { return _hostControl; }
            set
            {
                // A null value is rejected too, because `is` is false for null; OnAttach can
                // therefore rely on _hostControl being a TabControl.
                if (!(value is TabControl))
                {
                    throw new InvalidOperationException();
                }
                _hostControl = value as TabControl;
            }
        }

        /// <summary>
        /// ビヘイビアーのキーを取得します。
        /// </summary>
        public static string BehaviorKey
        {
            get { return _behaviorKey; }
        }

        /// <summary>
        /// ビヘイビアーを識別するための、キー定数。
        /// </summary>
        private static readonly string _behaviorKey = typeof(TabItemsSourceSyncBehavior).Name;

        /// <summary>
        /// <see cref="Selector.SelectionChanged"/>イベントによって、
        /// <see cref="IRegion.ActiveViews"/>の値が更新されているかどうかを表す値を取得、
        /// 設定します。
        /// </summary>
        private bool _isUpdatingActiveViewsInHostControlSelectionChanged;

        /// <summary>
        /// ホストコントロールを取得、設定します。
        /// </summary>
        private TabControl _hostControl;

        /// <summary>
        /// ビヘイビアーを初期化します。
        /// </summary>
        protected sealed override void OnAttach()
        {
            // Checks both a direct value and a binding, because a binding whose source is still
            // null leaves ItemsSource null.
            var itemsSourceIsSet = _hostControl.ItemsSource != null ||
                                   BindingOperations.GetBinding(_hostControl, TabControl.ItemsSourceProperty) != null;

            // ItemsSourceが設定済みなら、このビヘイビアは使えない。
            if (itemsSourceIsSet)
            {
                // Items is modified directly below, and WPF does not allow that while ItemsSource
                // is in use.
                throw new InvalidOperationException();
            }

            // すでに追加されているビューを相互に反映させる。
            SynchronizeItems();


            // The subscriptions come after SynchronizeItems, so its Region.Add calls do not reach
            // Views_CollectionChanged and insert those views into the tab a second time.
            _hostControl.SelectionChanged += HostControl_SelectionChanged;

            // リージョンのアクティブなビューが変化したとき、ホストコントロールを同期させる。
            base.Region.ActiveViews.CollectionChanged += ActiveViews_CollectionChanged;

            // Tab以外によってViewが追加、削除されたときに、同期させる。
            base.Region.Views.CollectionChanged += Views_CollectionChanged;

        }



        #region Private Methods

        /// <summary>
        /// 現在設定されているビューコレクションを、同期させます。
        /// </summary>
        private void SynchronizeItems()
        {
            
            // Takes a snapshot before the region views are appended, so the last loop pushes only
            // the tab's original items into the region. For example, tab [A] with region [B] ends
            // as Items [A, B], and the region then holds both A and B.
            var items = new List<object>();
            foreach (var item in _hostControl.Items)
            {
                items.Add(item);
            }

            // リージョンの Views に追加されている View を hostControl.Items に追加する
            foreach (var item in base.Region.Views)
            {
                _hostControl.Items.Add(item);
            }




            //hostControl.Itemsに追加されていたView をリージョンに追加する
            foreach (var item in items)
            {
                base.Region.Add(item);
            }
            

        }

        /// <summary>
        /// <see cref="Selector.SelectionChanged"/>ハンドラー。<br />
        /// 新しい項目に合わせて、<see cref="IRegion.Activate"/>および
        /// <see cref="IRegion.Deactivate"/>が呼び出されます。
        /// </summary>
        /// <param name="sender">イベント発行者。</param>
        /// <param name="e">イベント引数。</param>
        private void HostControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selectorイベントの中でバブリングしたイベントに反応しないようにする

            if (sender != e.OriginalSource)
            {
                // SelectionChanged is a routed event, so a ListBox or ComboBox inside a tab's
                // content also raises it here; only the TabControl's own changes pass this check.
                return;
            }


            // Activate and Deactivate raise ActiveViews changes on the same call, and this flag
            // makes ActiveViews_CollectionChanged skip them so it does not set SelectedItem again.
            // The finally block clears the flag even if a call throws.
            _isUpdatingActiveViewsInHostControlSelectionChanged = true;
            try
            {

                foreach (object item in e.RemovedItems)
                {
                    // Items that are not region views are ignored, and the Contains checks avoid
                    // deactivating a view that is already inactive or activating one that is
                    // already active.
                    if (base.Region.Views.Contains(item) && base.Region.ActiveViews.Contains(item))
                    {
                        base.Region.Deactivate(item);
                    }
                }

                foreach (object item in e.AddedItems)
                {
                    if (base.Region.Views.Contains(item) && !base.Region.ActiveViews.Contains(item))
                    {
                        base.Region.Activate(item);
                    }

                }
            }
            finally
            {
                _isUpdatingActiveViewsInHostControlSelectionChanged = false;
            }

        }



        /// <summary>
        /// <see cref="IRegion.ActiveViews"/>変更通知ハンドラー。<br />
        /// 新しい項目に合わせて、ホストコントロールの
        /// 選択状態を表す項目が変更されます。
        /// </summary>
        /// <param name="sender">イベント発行者。</param>
        /// <param name="e">イベント引数。</param>
        private void ActiveViews_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_isUpdatingActiveViewsInHostControlSelectionChanged)
            {
                return;
            }


            // Read before any change, since the Deactivate below re-enters this handler with
            // Remove and may clear SelectedItem.
            var selection = _hostControl.SelectedItem;

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        // Only the first new item is used. Example: B is selected and active, and
                        // other code activates C. B is deactivated (the nested Remove clears the
                        // selection), then C is selected. The resulting SelectionChanged finds B
                        // already inactive and C already active, so it changes nothing.
                        var newItem = e.NewItems[0];

                        // 選択状態のオブジェクトとアクティブなビューのオブジェクトが異なるなら
                        if (selection != newItem &&
                            // 選択状態にあるオブジェクトがアクティブなビューのオブジェクトに含まれているなら
                            base.Region.ActiveViews.Contains(selection))
                        {
                            // 選択状態のオブジェクトを非アクティブにする
                            base.Region.Deactivate(selection);
                        }



                        // 追加されたビューを選択状態にする
                        _hostControl.SelectedItem = newItem;
                    }
                    break;



                // The selection is cleared only when the selected view itself leaves ActiveViews;
                // Reset, Replace and Move are not handled.
                case NotifyCollectionChangedAction.Remove:
                    // 取り除かれた項目に、選択状態のオブジェクトが含まれているなら
                    if (e.OldItems.Contains(selection))
                    {
                        // 選択を解除する
                        _hostControl.SelectedItem = null;
                    }
                    break;

            }
        }



        /// <summary>
        /// リージョンの <see cref="IRegion.Views"/> の変更通知ハンドラー。<br />
        /// ビューの追加/除去 時にホスト コントロールの項目を更新します。
        /// </summary>
        /// <param name="sender">監視対象のコレクション</param>
        /// <param name="e">イベント引数</param>
        private void Views_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            int index;

            switch (e.Action)
            {

                case NotifyCollectionChangedAction.Add:

                    // Each new view is placed at the region's starting index and later items
                    // follow it in consecutive positions. Null entries are skipped and do not take
                    // up an index.
                    index = e.NewStartingIndex;
                    foreach (var item in e.NewItems.OfType<object>().Where(item => item != null))
                    {
                        // 追加されたビューを、同じ位置でホストコントロールの項目に挿入する
                        _hostControl.Items.Insert(index++, item);
                    }
                    break;





                case NotifyCollectionChangedAction.Remove:
                    // e.NewItems は null になります。


                    // e.OldItems を元に、ホストコントロールの項目からも除去します。
                    foreach (var item in e.OldItems.OfType<object>().Where(item => item != null))
                    {
                        // Removal goes by reference, not by index; only Add and Remove are
                        // mirrored, so a Reset or Move of the region's views leaves the tab items
                        // unchanged.
                        _hostControl.Items.Remove(item);
                    }
                    break;
            }
        }

        #endregion Private Methods
    }
}
