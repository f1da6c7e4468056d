/*
 * Lists the crossover points of one channel and keeps the row selection and the shared ActivePoint
 * in step both ways. Attach builds an XoverTableInfoCollection from the channel and wires up
 * selection; Detach unwires it and releases the collection. When ActivePoint changes from outside,
 * the row whose EQPoint1 matches is selected. When the user picks a row, ActivePoint is set to its
 * EQPoint1 with the TargetUpdated handler detached, so the change does not come back to reselect
 * the row.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using MELDARIA.D2K.Data;
using MELDARIA.WPFHelper;
using MELDARIA.EQCtrl.Logic;

namespace MELDARIA.XoverCtrl
{
    /// <summary>
    /// XoverTableCtrl.xaml の相互作用ロジック
    /// </summary>
    public partial class XoverTableCtrl : UserControl, IActiveEQObject
    {
        /// <summary>
        /// Null before Attach and after Detach.
        /// </summary>
        private XoverTableInfoCollection m_collection;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public XoverTableCtrl()
        {
            try
            {
                InitializeComponent();
                this.TargetUpdated += new EventHandler<DataTransferEventArgs>(XoverTableCtrl_TargetUpdated);
            }
            catch (Exception ex) { LoggingHelper.ErrorLog(ex); throw ex; }
        }

        /// <summary>
		/// ActivePoint 変更通知プロパティ
		/// </summary>
		public EQPointObj ActivePoint
		{
			get { return this.GetValue( ActiveEQObject.ActivePointProperty ) as EQPointObj; }
			set { this.SetValue( ActiveEQObject.ActivePointProperty ,value); }
		}

        /// <summary>
        /// 各対象へのメソッド処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void XoverTableCtrl_TargetUpdated(object sender, DataTransferEventArgs e)
        {
            try
            {
                if (e.Property.Name == "ActivePoint")
                {
                    // Before Attach, m_collection is null; the resulting exception is caught and
                    // logged.
                    foreach (XoverTableInfo Info in m_collection)
                    {
                        // Compares by reference and selects only the first matching row. With no
                        // match, the selection is left unchanged.
                        if (Info.EQPoint1 == ActivePoint)
                        {
                            m_lvEQTable.SelectedItem = Info;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex) { LoggingHelper.ErrorLog(ex); }
        }

        /// <summary>
        /// テーブルデータ選択イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_lvEQTable_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // クロスオーバー点編集テーブル変更のイベント
            try
            {
                // Events that only remove a selection are ignored, so clearing the selection
                // leaves ActivePoint as it was.
                if (e.AddedItems.Count == 0)
                {
                    return;
                }

                XoverTableInfo TableInfo = e.AddedItems[0] as XoverTableInfo;
                if (TableInfo != null)
                {
                    // The handler is detached while ActivePoint is set, so the binding update does
                    // not run the row search again.
                    this.TargetUpdated -= XoverTableCtrl_TargetUpdated;
                    ActivePoint = TableInfo.EQPoint1;
                    this.TargetUpdated += XoverTableCtrl_TargetUpdated;
                }
            }
            catch (Exception ex) { LoggingHelper.ErrorLog(ex); }
        }

        /// <summary>
        /// クロスオーバー点編集のアタッチ
        /// </summary>
        /// <param name="eqChnlData"></param>
        public void Attach(XoverChnlObj eqChnlData)
        {
            m_collection = new XoverTableInfoCollection(eqChnlData);
            m_lvEQTable.ItemsSource = m_collection;
            // Removing before adding keeps exactly one subscription, even when Attach is called
            // repeatedly.
            m_lvEQTable.SelectionChanged -= new System.Windows.Controls.SelectionChangedEventHandler(this.m_lvEQTable_SelectionChanged);

            m_lvEQTable.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.m_lvEQTable_SelectionChanged);
        }

        /// <summary>
        /// クロスオーバー点編集のデータ解放
        /// </summary>
        public void Detach()
        {           
            // A second Detach, or Detach before any Attach, does nothing.
            if (m_collection != null)
            {
                m_lvEQTable.SelectionChanged -= new System.Windows.Controls.SelectionChangedEventHandler(this.m_lvEQTable_SelectionChanged);
                m_lvEQTable.ItemsSource = null;
                // The collection is detached only after the list stops showing it.
                m_collection.Detach();
                m_collection = null;
            }
        }

        /// <summary>
        /// IActiveEQObjectインターフェイスの実装
        /// </summary>
        /// <param name="eqObject"></param>
        public void BindActiveEQObject( ActiveEQObject eqObject )
		{
			eqObject.Bind( this );
		}
    }
}
