using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using MELDARIA.EQCtrl;
using MELDARIA.EQCtrl.Logic;
using MELDARIA.WPFHelper;

namespace MELDARIA.XoverCtrl
{
    /// <summary>
    /// XoverPFWnd class
    /// </summary>
    public class XoverPFWnd : EQWnd, IActiveEQChnlObject
    {
        /// <summary>
        /// XoverPFWnd constructor
        /// </summary>
        /// <param name="eqChnlData">Data of EQ Channel</param>
        public XoverPFWnd(EQChnlObj eqChnlData)
            : base(null)
        {
            // Errors are logged and then thrown again, so a failed setup still fails construction.
            try
            {
                // The base is built with null, and with null data no channel is added here.
                if (eqChnlData != null)
                {
                    Setup(eqChnlData);
                    // Counted after Setup, so the count includes any children that Setup added.
                    // Each channel's graph path is created with this count.
                    int nCount = Children.Count;

                    foreach (EQChnl eqChnl in m_lstEQChnl)
                    {
                        eqChnl.CreateGraphPath(nCount);
                    }
                }
            }
            catch (Exception e)
            {
                LoggingHelper.ErrorLog(e);
                throw e;
            }
        }

        /// <summary>
        /// ActiveEQChnl property
        /// </summary>
        public EQChnlObj ActiveEQChnl
        {
            // The as cast yields null when the stored value is not an EQChnlObj.
            get { return GetValue(ActiveEQChnlObject.ActiveEQChnlProperty) as EQChnlObj; }

            set
            {
                SetValue(ActiveEQChnlObject.ActiveEQChnlProperty, value);
            }
        }

        /// <summary>
        /// EQPoint_MouseLeftButtonDown event
        /// </summary>
        /// <param name="sender"> sender object</param>
        /// <param name="arg"> event data.</param>
        protected override void EQPointMouseLeftButtonDown(object sender, MouseButtonEventArgs arg)
        {
        }

        /// <summary>
        /// EQPoint_MouseMove event
        /// </summary>
        /// <param name="sender"> sender object</param>
        /// <param name="arg"> event data.</param>
        protected override void EQPointMouseMove(object sender, MouseEventArgs arg)
        {
        }

        /// <summary>
        /// EQWnd_DragEnter event
        /// </summary>
        /// <param name="sender">EQWnd Object</param>
        /// <param name="e">DragEventArgs</param>
        protected override void EQWnd_DragEnter(object sender, DragEventArgs e)
        {
        }

        /// <summary>
        /// EQWnd_Drop event
        /// </summary>
        /// <param name="sender">EQWnd Object</param>
        /// <param name="e">DragEventArgs</param>
        protected override void EQWnd_Drop(object sender, DragEventArgs e)
        {
        }

        /// <summary>
        /// EQWnd_DragOver event
        /// </summary>
        /// <param name="sender">EQWnd Object</param>
        /// <param name="e">DragEventArgs</param>
        protected override void EQWnd_DragOver(object sender, DragEventArgs e)
        {
        }

        /// <summary>
        /// Create and Setup instances
        /// </summary>
        /// <param name="eqChnlData">Data of EQ Channel</param>
        private void Setup(EQChnlObj eqChnlData)
        {
            var eqXoverChnl = new XoverChnl(this, eqChnlData);
            Setup(eqXoverChnl);
        }

        /// <summary>
        /// Bind ActiveEQChnlObject
        /// </summary>
        /// <param name="eqChnlObject">EQChnlObject instance</param>
        public void BindActiveEQChnlObject(ActiveEQChnlObject eqChnlObject)
        {
            // eqChnlObject must not be null. The passed object does the binding to this window.
            eqChnlObject.Bind(this);
        }

        /// <summary>
        /// Calc Rect Handle
        /// </summary>
        public override void CalcRectHandle()
        {
            // The base handle calculation runs first, and then the frequency limits are reset on
            // every channel. Keep this order.
            base.CalcRectHandle();

            foreach (EQChnl eqChnl in m_lstEQChnl)
            {
                eqChnl.SetMinMaxFreq();
            }
       }

        /// <summary>
        /// Set activePoint
        /// </summary>
        /// <param name="eqPoint">new active EQ Point</param>
        public override void SetActivePoint(EQPoint eqPoint)
        {
        }

        /// <summary>
        /// Set new active point from old.
        /// </summary>
        /// <param name="eqOldPoint">old active point.</param>
        public override void SetNonactivePoint(EQPoint eqOldPoint)
        {
        }
    }
}
