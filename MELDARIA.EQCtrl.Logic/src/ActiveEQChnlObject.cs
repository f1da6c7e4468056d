/*
 * Holds the currently shown EQChnlObj and raises PropertyChanged when it is set. Bind ties an
 * element's ActiveEQChnlProperty to this object both ways, so every bound element shares the same
 * channel. SearchBindTarget walks the element tree and hands this object to each
 * IActiveEQChnlObject it finds.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.EQCtrl.Logic
{
    /// <summary>
    /// Holds the EQ channel being shown and shares it, by a TwoWay binding, with every element
    /// bound to it.
    /// </summary>
    public class ActiveEQChnlObject : INotifyPropertyChanged
    {
        /// <summary>
        /// Owned by DependencyObject, so the property can be set on any element.
        /// </summary>
        public static readonly DependencyProperty ActiveEQChnlProperty =
            DependencyProperty.Register("ActiveEQChnl",
            typeof(EQChnlObj),
                typeof(System.Windows.DependencyObject));

        private EQChnlObj m_eqActiveChnl = null;

        /// <summary>
        /// 現在のチャンネル
        /// </summary>
        public EQChnlObj ActiveEQChnl
        {
            get { return m_eqActiveChnl; }
            set
            {
                // There is no equality check, so assigning the same channel still raises the
                // notification.
                m_eqActiveChnl = value;
                NotifyPropertyChange("ActiveEQChnl");
            }
        }

        /// <summary>
        /// バインド
        /// </summary>
        public bool Bind(FrameworkElement fwkElement)
        {
            Binding eqBind = new Binding("ActiveEQChnl");
            eqBind.Source = this;
            eqBind.Mode = BindingMode.TwoWay;
            eqBind.NotifyOnTargetUpdated = true;
            // Because the binding is TwoWay, a write to the element's property updates
            // ActiveEQChnl, and a change to ActiveEQChnl updates every bound element.
            fwkElement.SetBinding(ActiveEQChnlProperty, eqBind);

            return true;
        }

        /// <summary>
        /// Hands this object to every IActiveEQChnlObject under startElement.
        /// </summary>
        public void SearchBindTarget(FrameworkElement startElement)
        {
            foreach (FrameworkElement element in WPFTreeHelper.EnumElements(startElement, typeof(IActiveEQChnlObject)))
            {
                IActiveEQChnlObject target = element as IActiveEQChnlObject;
                // Elements that do not implement IActiveEQChnlObject are skipped.
                if (target != null)
                {
                    target.BindActiveEQChnlObject(this);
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
