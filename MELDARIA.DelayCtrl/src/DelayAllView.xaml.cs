/*
 * Shows one DelayPanel per delay object, and lets the user pick the spin step size and open the
 * delay options dialog. Assigning DelayCtrls, or calling BindObjects directly, rebuilds the child
 * panels. Each panel gets GetIncrementDelta as a delegate, so it reads the current step at click
 * time instead of keeping a copy. The step lives in m_nIncrementDelta and is written to the
 * application entity's DelayIncDelta whenever a step radio button is checked. The constructor
 * restores the radio selection from that same entity value.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;

using MELDARIA.DelayCtrl.Logic;
using MELDARIA.LegacyControls;
using MELDARIA.ALControlLib;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.ALControlLib.AppParameterSection;
using MELDARIA.ALControlLib.MainControlProcessorSection;
using MELDARIA.CommonLib.Linq;
using MELDARIA.WPFHelper;

namespace MELDARIA.DelayCtrl
{
    /// <summary>
    /// Interaction logic for DelayAllView.xaml
    /// </summary>
    public partial class DelayAllView : UserControl
    {
        /// <summary>
        /// Default is null, so no panels exist until an array is assigned. Each new array,
        /// including one set through data binding, goes to OnBindObjectChanged, which rebuilds the
        /// panels.
        /// </summary>
        private static readonly DependencyProperty DelayCtrlsProperty = 
                                DependencyProperty.Register("DelayCtrls", typeof(DelayObj[]), typeof(DelayAllView),
                                                            new PropertyMetadata(null, new PropertyChangedCallback(OnBindObjectChanged)));

        public        DelayObj[]    DelayCtrls
        {
            get { return this.GetValue(DelayCtrlsProperty) as DelayObj[]; }
            set { this.SetValue(DelayCtrlsProperty, value); }
        }

        /// <summary>
        /// Step passed to each panel's spin clicks. The radio handler sets it to 1, 48, 480 or
        /// 4800.
        /// </summary>
        private int             m_nIncrementDelta;

        public DelayAllView()
        {
            try { 
                InitializeComponent();

                m_gbIncrements.Header       = D2K.Data.Properties.Resources.INCREMENTS;
                m_btnOption.Content         = D2K.Data.Properties.Resources.OPTION_A;

                string              sPath_Prog                      = ProfileHelper.GetAppPath();
                string              sProgName                       = Path.GetFileNameWithoutExtension(sPath_Prog);

                // Maps the stored step to a radio button. For example, 480 checks m_rdbInc3. Any
                // value other than 48, 480 or 4800, such as 10, falls through to m_rdbInc1.
                m_nIncrementDelta                                   = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().DelayIncDelta;
                if (m_nIncrementDelta == 48  ) m_rdbInc2.IsChecked  = true;
                if (m_nIncrementDelta == 480 ) m_rdbInc3.IsChecked  = true;
                if (m_nIncrementDelta == 4800) m_rdbInc4.IsChecked  = true;
                if (m_nIncrementDelta != 48 && m_nIncrementDelta != 480 && m_nIncrementDelta != 4800) m_rdbInc1.IsChecked = true;


                // The label text follows the entity's DelayUnit through DelayDistanceConverter, so
                // a later unit change made in the options dialog updates it without extra code.
                Binding objBind         = new Binding("DelayUnit");
                objBind.Converter       = new DelayDistanceConverter();
                objBind.Source          = MainControlProcessor.GetInstance().Interface.GetApplicationEntity();
                m_lblDistance.SetBinding(TextBlock.TextProperty, objBind);
            }
            catch(Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                // Rethrows after logging, so a failed construction still reaches the caller.
                throw ex;
            }

        }

        #region - INCREMENTS RELATED METHODS
        /// <summary>
        /// Shared handler for the four step radio buttons. It picks the step by comparing
        /// OriginalSource with each button, then stores it on the application entity so a later
        /// view restores the same choice.
        /// </summary>
        private void m_rdbInc_Checked(object sender, RoutedEventArgs e)
        {
            try{
                if (e.OriginalSource == m_rdbInc1) m_nIncrementDelta        = 1;
                if (e.OriginalSource == m_rdbInc2) m_nIncrementDelta        = 48;
                if (e.OriginalSource == m_rdbInc3) m_nIncrementDelta        = 480;
                if (e.OriginalSource == m_rdbInc4) m_nIncrementDelta        = 4800;


                string              sPath_Prog                      = ProfileHelper.GetAppPath();
                string              sProgName                       = Path.GetFileNameWithoutExtension(sPath_Prog);

                MainControlProcessor.GetInstance().Interface.GetApplicationEntity().DelayIncDelta   = m_nIncrementDelta;
            }
            catch(Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return;
            }

        }

        /// <summary>
        /// Handed to every DelayPanel as a Func&lt;int&gt;, so a step change made after the panels
        /// were built takes effect on their next click.
        /// </summary>
        private int GetIncrementDelta()
        {
            return m_nIncrementDelta;
        }
        #endregion

        #region - OPTIONS RELATED METHODS
        private void m_btnOption_Click(object sender, RoutedEventArgs e)
        {
            try{
                ApplicationEntity               objApp          = MainControlProcessor.GetInstance().Interface.GetApplicationEntity();

                DelayOptionDlg                  dlg             = new DelayOptionDlg();
                dlg.DelayUnit                                   = objApp.DelayUnit;
                dlg.Temperature                                 = objApp.DelayCentigradeTemperature;
                dlg.TemperatureScale                            = objApp.DelayTemperatureScale;

                dlg.Owner                                       = Window.GetWindow(this);

                bool?                           bResult         = dlg.ShowDialog();
                // Only an OK result copies the values back and exports. Cancel or closing the
                // window leaves the entity untouched.
                if (bResult == true && bResult.HasValue == true)
                {
                    objApp.DelayUnit                            = dlg.DelayUnit;
                    objApp.DelayCentigradeTemperature           = dlg.Temperature;
                    objApp.DelayTemperatureScale                = dlg.TemperatureScale;

                    objApp.Export();
                }
            }
            catch(Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return;
            }
        }
        #endregion

        /// <summary>
        /// Clearing first keeps repeated calls from piling up panels. Panels appear in array order,
        /// an empty array leaves the area empty, and a null array throws in the foreach.
        /// </summary>
        public void BindObjects(DelayObj[] objects)
        {
            m_panel.Children.Clear();
            foreach(DelayObj objDelay in objects)
            {
                DelayPanel          objDelayPanel               = new DelayPanel(GetIncrementDelta);
                objDelayPanel.BindObject(objDelay);
                objDelayPanel.Margin                            = new Thickness(1, 0, 1, 0);

                m_panel.Children.Add(objDelayPanel);
            }

            // Frame highlighting is applied only after every panel exists and has its object
            // bound.
            ChangeActivePanel();
        }

        /// <summary>
        /// Reads IsActive from each panel's bound object and sets its frame. Every child of m_panel
        /// must be a DelayPanel, or the foreach cast throws.
        /// </summary>
        public  void    ChangeActivePanel()
        {
            foreach (DelayPanel objDelayPanel in m_panel.Children)
            {
                bool                    bIsActive                   = objDelayPanel.ActiveObject.IsActive;

                objDelayPanel.SetActiveExpression(bIsActive);
            }

        }

        /// <summary>
        /// Static callback for DelayCtrls. A null or non-array new value returns early, which
        /// leaves the current panels in place.
        /// </summary>
        private static void OnBindObjectChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DelayAllView                objDelayAllVw            = d as DelayAllView;
            DelayObj[]                  objDelays                = e.NewValue as DelayObj[];
            if (d == null || objDelays == null) return;
            objDelayAllVw.BindObjects(objDelays);
        }
    }
}
