/*
 * Shows one SingleTrimCtrl per TrimObj plus a FaderAllName header set to the trim captions.
 * Setting TrimCtrls runs OnBindObjectChanged, which calls BindObjects to rebuild both panels and
 * then frame each strip red when its object's IsActive is true. ChangeActivePanel can be called
 * again to refresh those frames.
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
    public partial class TrimAllPanel : UserControl
    {
        #region Constructor
        public TrimAllPanel()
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
        private static readonly DependencyProperty TrimCtrlsProperty = DependencyProperty.Register("TrimCtrls", typeof(TrimObj[]), typeof(TrimAllPanel),
                                                                    new PropertyMetadata(null, OnBindObjectChanged));

        public TrimObj[] TrimCtrls
        {
            get
            {
                return this.GetValue(TrimCtrlsProperty) as TrimObj[];
            }
            set
            {
                this.SetValue(TrimCtrlsProperty, value);
            }
        }
        #endregion

        #region Method

        public void BindObjects(TrimObj[] objects)
        {
             // A null or empty array leaves the current strips, header and frames untouched.
             if (objects != null && objects.Length > 0)
            {
                m_panel.Children.Clear();
                m_panelName.Children.Clear();

                SingleTrimCtrl ctrl;
                foreach (TrimObj trim in objects)
                {
                    ctrl = new SingleTrimCtrl();
                    ctrl.BindObject(trim);
                    this.m_panel.Children.Add(ctrl);
                }
                {
                    // One header for all strips; true selects the gain and polarity captions.
                    FaderAllName faderAllName = new FaderAllName(true);
                    faderAllName.Margin = new Thickness(0, 0, 5, 0);
                    this.m_panelName.Children.Add(faderAllName);
                    // Runs only after every strip is bound, since it reads each strip's
                    // ActiveObject.
                    ChangeActivePanel();
                }
            }
        }

        public void ChangeActivePanel()
        {
            bool bActive;
            // Each child must be a SingleTrimCtrl bound to a non-null object.
            foreach (SingleTrimCtrl singTrim in this.m_panel.Children)
            {
                bActive = singTrim.ActiveObject.IsActive;
                singTrim.SetActiveExpression(bActive);
            }
        }
        #endregion


        static void OnBindObjectChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TrimAllPanel panel = d as TrimAllPanel;
            TrimObj[] trims = e.NewValue as TrimObj[];
            // A null array is ignored, so clearing TrimCtrls keeps the old strips shown.
            if (d == null || trims == null)
                return;

            panel.BindObjects(trims);
        }
    }
}
