namespace MELDARIA.ALControl.ModuleTree.Views.Dialogs
{
    /// <summary>
    /// スタック名編集用ダイアログ用ビュークラスです。
    /// </summary>
    public sealed partial class EditStackNameDialog
    {
        /// <summary>
        /// EditStackNameDialogクラスのコンストラクタです。
        /// </summary>
        public EditStackNameDialog()
        {
            // Loads the XAML layout; named elements are usable only after this call.
            InitializeComponent();
        }
    }
}
