/*
 * A meter user control that exposes four dependency properties: Level, IsSelected, ChannelName and
 * GroupName. They are registered against MeterPanel with defaults of null, false, null and null.
 * Each property wrapper only calls GetValue or SetValue, so XAML, styles and bindings all read and
 * write the same stored value. The constructor only loads the XAML.
 */
using System.Windows;
using System.Windows.Controls;
using MELDARIA.MeterPanel;

namespace MELDARIA.ALControl.ModuleContent.Views.Controls
{
    /// <summary>
    /// Interaction logic for "MeterPanel.xaml"
    /// </summary>
    public sealed partial class MeterPanel : UserControl
    {

#region Declarations

        /// <summary>
        /// 各<see cref="MeterPanel"/>が持つDependencyPropertyを定義する。
        /// </summary>
        private static readonly DependencyProperty LevelProperty =
            DependencyProperty.Register(
                "Level", typeof(LevelStatus), typeof(MeterPanel), new PropertyMetadata(null));
        /// <summary>
        /// The default of false means the property always holds a bool, so the cast in the
        /// IsSelected getter never unboxes null.
        /// </summary>
        private static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register(
                "IsSelected", typeof(bool), typeof(MeterPanel), new PropertyMetadata(false));
        /// <summary>
        /// The registered name "ChannelName" must match the wrapper property's name for XAML and
        /// bindings to reach this property.
        /// </summary>
        private static readonly DependencyProperty ChannelNameProperty =
            DependencyProperty.Register(
                "ChannelName", typeof(string), typeof(MeterPanel), new PropertyMetadata(null));
        private static readonly DependencyProperty GroupNameProperty =
            DependencyProperty.Register(
                "GroupName", typeof(string), typeof(MeterPanel), new PropertyMetadata(null));
#endregion

#region Properties

        /// <summary>
        /// <see cref="LevelProperty"/>
        /// </summary>
        public LevelStatus Level
        {
            get
            {
                // The 'as' cast returns null while no level has been set, because the registered
                // default is null.
                return this.GetValue(LevelProperty) as LevelStatus;
            }

            set
            {
                this.SetValue(LevelProperty, value);
            }
        }

        /// <summary>
        /// Input/Output等、Meterのグループを表す名前。
        /// </summary>
        public string GroupName
        {
            get
            {
                // This returns null until a group name is set, because the registered default is
                // null.
                return this.GetValue(GroupNameProperty) as string;
            }

            set
            {
                this.SetValue(GroupNameProperty, value);
            }
        }

        /// <summary>
        /// Input/Outputの<see cref="MeterPanel"/>に割り当てられているチャンネル名を表す。
        /// </summary>
        public string ChannelName
        {
            get
            {
                // This returns null until a channel name is set, because the registered default is
                // null.
                return this.GetValue(ChannelNameProperty) as string;
            }

            set
            {
                this.SetValue(ChannelNameProperty, value);
            }
        }

        /// <summary>
        /// <see cref="IsSelectedProperty"/>
        /// </summary>
        public bool IsSelected
        {
            get
            {
                // A direct unbox is used here because the stored value is always a bool.
                return (bool)this.GetValue(IsSelectedProperty);
            }

            set
            {
                this.SetValue(IsSelectedProperty, value);
            }
        }

#endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="MeterPanel"/> class.
        /// </summary>
        public MeterPanel()
        {
            // No other setup is done here; every value arrives through the dependency properties.
            this.InitializeComponent();
        }
    }
}
