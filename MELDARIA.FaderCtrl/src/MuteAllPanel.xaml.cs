/*
 * Shows one SingleMuteCtrl per MuteObj in m_panel, with no header column. Setting MuteCtrls calls
 * BindObjects through OnBindObjectChanged, which rebuilds the strips and then gives each one a red
 * frame when its object's IsActive is true; ChangeActivePanel can be called again later to refresh
 * those frames.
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
    public partial class MuteAllPanel : UserControl
    {
        #region Constructor
        public MuteAllPanel()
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
        private static readonly DependencyProperty MuteCtrlsProperty = DependencyProperty.Register("MuteCtrls", typeof(MuteObj[]), typeof(MuteAllPanel),
                                                                    new PropertyMetadata(null, OnBindObjectChanged));

        public MuteObj[] MuteCtrls
        {
            get
            {
                return this.GetValue(MuteCtrlsProperty) as MuteObj[];
            }
            set
            {
                this.SetValue(MuteCtrlsProperty, value);
            }
        }
        #endregion

        #region Method

        public void BindObjects(MuteObj[] objects)
        {
            // A null or empty array changes nothing: the old strips stay and no frames are
            // refreshed.
            if (objects != null && objects.Length > 0)
            {
                m_panel.Children.Clear();

                SingleMuteCtrl ctrl;
                foreach (MuteObj mute in objects)
                {
                    ctrl = new SingleMuteCtrl();
                    ctrl.BindObject(mute);
                    this.m_panel.Children.Add(ctrl);
                }
                // Runs after all strips are bound, since it reads ActiveObject from each one.
                ChangeActivePanel();
            }
        }

        public void ChangeActivePanel()
        {
            bool bActive;
            // The cast assumes m_panel holds only SingleMuteCtrl strips.
            foreach (SingleMuteCtrl mute in this.m_panel.Children)
            {
                bActive = mute.ActiveObject.IsActive;
                mute.SetActiveExpression(bActive);
            }
        }
        #endregion

        private static void OnBindObjectChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MuteAllPanel panel = d as MuteAllPanel;
            MuteObj[] mutes = e.NewValue as MuteObj[];
            // Non-panels and null arrays are ignored; clearing MuteCtrls keeps the strips shown.
            if (panel == null || mutes == null)
                return;

            panel.BindObjects(mutes);
        }
    }
}
