/*
 * Adds a second active EQ point on top of the base active-EQ binding object, for crossover use.
 * Setting ActivePoint2 raises a change notification, and Bind first runs the base binding, then
 * ties an element's ActivePoint2Property two-way to this object's ActivePoint2.
 */
using System.Windows;
using System.Windows.Data;

namespace MELDARIA.EQCtrl.Logic
{
    /// <summary>
    /// 交叉频率EQ数据绑定类
    /// </summary>
    public class ActiveXoverObject : ActiveEQObject
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="startElement">FrameworkElement对象</param>
        public ActiveXoverObject(FrameworkElement startElement)
            : base(startElement)
        {
        }

        private EQPointObj m_eqActivePoint2 = null;
        /// <summary>
        /// 当前值2
        /// </summary>
        public EQPointObj ActivePoint2
        {
            get { return m_eqActivePoint2; }
            set
            {
                // Notifies on every set, even when the value is unchanged.
                m_eqActivePoint2 = value;
                NotifyPropertyChange("ActivePoint2");
            }
        }

        /// <summary>
        /// 绑定
        /// </summary>
        /// <param name="fwkElement">FrameworkElement对象</param>
        /// <returns>绑定结果</returns>
        public override bool Bind(FrameworkElement fwkElement)
        {
            // The base result is ignored, so this method always returns true.
            base.Bind(fwkElement);

            #region 绑定ActivePoint2属性
            /****************************************************************/
            /** 说明：绑定ActivePoint2属性                                 **/
            /****************************************************************/
            Binding eqBind = new Binding("ActivePoint2");
            // With this object as the explicit Source, the binding does not depend on the
            // element's DataContext.
            eqBind.Source = this;
            // TwoWay writes element-side changes back through the ActivePoint2 setter, which
            // notifies again.
            eqBind.Mode = BindingMode.TwoWay;
            eqBind.NotifyOnTargetUpdated = true;
            fwkElement.SetBinding(ActivePoint2Property, eqBind);
            #endregion

            return true;
        }

        /// <summary>
        /// The owner type is DependencyObject, so any element passed to Bind can hold this
        /// property.
        /// </summary>
        public static readonly DependencyProperty ActivePoint2Property  = 
            DependencyProperty.Register("ActivePoint2", 
            typeof(EQPointObj),
                typeof(System.Windows.DependencyObject));
    }
}
