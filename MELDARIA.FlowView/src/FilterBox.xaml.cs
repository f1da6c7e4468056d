/*
 * Hosts an EQ graph inside a box. Attach builds a BoxButtonEQWnd for an EQ channel and places it
 * in m_canvas. The Loaded handler registers the loaded element with a GraphMinMax and an
 * ActiveEQObject through SearchBindTarget. Both helpers are created in the constructor, so they
 * exist before any Loaded event arrives.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using MELDARIA.EQCtrl;
using MELDARIA.EQCtrl.Logic;
using MELDARIA.WPFHelper;

namespace MELDARIA.FlowView
{
	/// <summary>
	/// FilterBox.xaml の相互作用ロジック
	/// </summary>
	public partial class FilterBox : UserControl
	{
        private GraphMinMax m_grpMinMax;
        private ActiveEQObject m_objActive;

        #region Constructor

		public FilterBox()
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
                // Unlike the constructor, this handler only logs the error, so a failed
                // registration does not stop loading.
                LoggingHelper.ErrorLog(ex);
            }
        }
        #endregion
        
        #region -Attach(1)
        public void Attach(EQChnlObj eqChnlData)
        {
            //六角形内に書き込むCanvasを生成
            BoxButtonEQWnd view = new BoxButtonEQWnd(eqChnlData);
            // Each call builds a new view and replaces any view attached earlier.
            this.m_canvas.Child = view;
        }
        #endregion

        #endregion
	}
}
