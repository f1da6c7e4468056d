using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.EQCtrl.Logic
{
    /// <summary>
    /// Holds the EQ point being edited and shares it, by a TwoWay binding, with every element
    /// bound to it, so selecting a point in one view selects it in all of them.
    /// </summary>
    public class ActiveEQObject : INotifyPropertyChanged
    {
        /// <summary>
        /// Registered with DependencyObject as owner, so any FrameworkElement passed to Bind can
        /// hold this property. Its name matches the bound property path.
        /// </summary>
        public static readonly DependencyProperty ActivePointProperty =
            DependencyProperty.Register("ActivePoint",
            typeof(EQPointObj),
                typeof(System.Windows.DependencyObject));

        private EQPointObj m_eqActivePoint = null;

        public ActiveEQObject()
        {
        }

        /// <summary>
        /// Binds the elements under startElement at once.
        /// </summary>
        public ActiveEQObject(FrameworkElement startElement)
        {
            SearchBindTarget(startElement);
        }

        /// <summary>
        /// 現在値
        /// </summary>
        public EQPointObj ActivePoint
        {
            get { return m_eqActivePoint; }
            set
            {
                m_eqActivePoint = value;
                NotifyPropertyChange("ActivePoint");
            }
        }

        /// <summary>
        /// バインド
        /// </summary>
        public virtual bool Bind(FrameworkElement fwkElement)
        {
            Binding eqBind = new Binding("ActivePoint");
            eqBind.Source = this;
            eqBind.Mode = BindingMode.TwoWay;
            eqBind.NotifyOnTargetUpdated = true;
            fwkElement.SetBinding(ActivePointProperty, eqBind);

            return true;
        }

        /// <summary>
        /// Hands this object to every IActiveEQObject under startElement, which bind themselves
        /// through Bind.
        /// </summary>
        public void SearchBindTarget(FrameworkElement startElement)
        {
            foreach (FrameworkElement element in WPFTreeHelper.EnumElements(startElement, typeof(IActiveEQObject)))
            {
                IActiveEQObject target = element as IActiveEQObject;
                if (target != null)
                {
                    target.BindActiveEQObject(this);
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChange(string sPropertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(sPropertyName));
            }
        }
    }
}
