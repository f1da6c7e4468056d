/*
 * Shows one SingleFaderCtrl per FaderObj plus one FaderAllName header. Setting FaderCtrls runs
 * OnBindObjectChanged, which calls BindObjects to rebuild both stack panels; ChangeActivePanel
 * then marks each strip through SetActiveExpression from its object's IsActive. ChangeActivePanel
 * can also be called alone to refresh those marks after IsActive changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using MELDARIA.FaderCtrl.Logic;
using MELDARIA.WPFHelper;
using MELDARIA.D2K.Data;
using MELDARIA.D2KCtrl;

namespace MELDARIA.FaderCtrl
{
    public partial class FaderAllPanel : UserControl
    {
        #region Constructor
        public FaderAllPanel()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception e)
            {
                LoggingHelper.ErrorLog(e);
                throw e;
            }
        }
        #endregion

        #region Dependency Property Selection
        private static readonly DependencyProperty FaderCtrlsProperty = DependencyProperty.Register("FaderCtrls", typeof(FaderObj[]), typeof(FaderAllPanel),
                                                                    new PropertyMetadata(null, OnBindObjectChanged));

        public FaderObj[] FaderCtrls
        {
            get
            {
                return this.GetValue(FaderCtrlsProperty) as FaderObj[];
            }
            set
            {
                this.SetValue(FaderCtrlsProperty, value);
            }
        }
        #endregion

        #region Method

        public void BindObjects(FaderObj[] objects)
        {
            // Runs on the strips already shown, before any are replaced; for a null or empty array
            // it is the only effect.
            ChangeActivePanel();

            if (objects != null && objects.Length > 0)
            {
                m_panel.Children.Clear();
                m_panelName.Children.Clear();

                SingleFaderCtrl ctrl;
                foreach (FaderObj fader in objects)
                {
                    ctrl = new SingleFaderCtrl();
                    ctrl.BindObject(fader);
                    this.m_panel.Children.Add(ctrl);
                }
                {
                    // Only one header is added, whatever the number of strips; false selects the
                    // fader captions.
                    FaderAllName faderAllName = new FaderAllName(false);
                    faderAllName.Margin = new Thickness(0, 0, 5, 0);
                    this.m_panelName.Children.Add(faderAllName);
                    ChangeActivePanel();
                }
            }
        }

        public void ChangeActivePanel()
        {
            bool bActive;
            // Every child is cast to SingleFaderCtrl, so m_panel must hold only these strips, each
            // with a bound object.
            foreach (SingleFaderCtrl singFader in this.m_panel.Children)
            {
                bActive = singFader.ActiveObject.IsActive;
                singFader.SetActiveExpression(bActive);
            }
        }
        #endregion

        private static void OnBindObjectChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FaderAllPanel panel = d as FaderAllPanel;
            FaderObj[] fader = e.NewValue as FaderObj[];
            // A null new array is ignored, so clearing FaderCtrls keeps the strips on screen.
            if (d == null || fader == null)
                return;
            
            panel.BindObjects(fader);
        }
    }
}
