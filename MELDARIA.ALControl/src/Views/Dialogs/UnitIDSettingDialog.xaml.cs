/*
 * Code-behind for the unit ID setting window; the constructor only loads the XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace MELDARIA.ALControl.Views.Dialogs
{
   /// <summary>
   /// UnitIDSettingDialog.xaml の相互作用ロジック
   /// </summary>
   public sealed partial class UnitIDSettingDialog : Window
   {
      public UnitIDSettingDialog()
      {
         InitializeComponent();
      }
   }
}
