/*
 * Hosts a crossover graph inside a box. Attach builds an XoverPFWnd for a crossover channel and
 * places it in m_canvas. The Loaded handler registers the loaded element with a GraphMinMax and an
 * ActiveEQObject through SearchBindTarget. Both helpers are created in the constructor, before any
 * Loaded event can use them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using MELDARIA.EQCtrl;
using MELDARIA.EQCtrl.Logic;
using MELDARIA.WPFHelper;
using MELDARIA.XoverCtrl;

namespace MELDARIA.FlowView
{
    /// <summary>
    /// XoverFilterBox.xaml の相互作用ロジック
    /// </summary>
    public partial class XoverFilterBox : UserControl
    {
        private GraphMinMax m_grpMinMax;
        private ActiveEQObject m_objActive;

        #region Constructor

        public XoverFilterBox()
        {
            try
            {
                this.InitializeComponent();
                this.m_grpMinMax = new GraphMinMax();
                this.m_objActive = new ActiveEQObject();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        #endregion

        #region private method

        #region -FilterBox_Loaded(1)

        private void FilterBox_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                //ドラッグ対象のオブジェクトを登録する
                FrameworkElement feSender = e.OriginalSource as FrameworkElement;
                if (feSender != null)
                {
                    this.m_grpMinMax.SearchBindTarget(feSender);
                    this.m_objActive.SearchBindTarget(feSender);
                }
            }
            catch (Exception ex)
            {
                // The error is only logged, so a failed registration does not stop the control
                // from loading.
                LoggingHelper.ErrorLog(ex);
            }
        }
        #endregion

        #region -Attach(1)
        public void Attach(XoverChnlObj xoverChnlData)
        {
            //六角形内に書き込むCanvasを生成
            XoverPFWnd view = new XoverPFWnd(xoverChnlData);
            if (view != null)
            {
                // Replaces any view from an earlier Attach, so each call leaves exactly one
                // crossover view in the canvas.
                this.m_canvas.Child = view;
            }
        }
        #endregion

        #endregion
    }
}
