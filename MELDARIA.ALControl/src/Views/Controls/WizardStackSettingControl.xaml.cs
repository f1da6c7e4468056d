/*
 * Code-behind for the wizard's stack setting control; the constructor only loads the layout
 * defined in XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace MELDARIA.ALControl.Views.Controls
{
   /// <summary>
   /// WizardStackSettingControl.xaml の相互作用ロジック
   /// </summary>
   public sealed partial class WizardStackSettingControl : UserControl
   {
      public WizardStackSettingControl()
      {
         InitializeComponent();
      }
   }
}
