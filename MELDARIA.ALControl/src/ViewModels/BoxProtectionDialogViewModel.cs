/*
 * Sets up the shared security dialog for preset security. The two flags set here are passed on to
 * ModelFacade.EndSecurityEdit when the dialog unloads.
 */
namespace MELDARIA.ALControl.ViewModels
{
    /// <summary>
    /// ボックスプロテクションダイアログのViewModelを定義します。
    /// </summary>
    internal sealed class BoxProtectionDialogViewModel : SecurityDialogViewModel
    {
        /// <summary>
        /// View用コンストラクタ。
        /// ボックスプロテクションダイアログ向けの初期化を行います。
        /// </summary>
        internal BoxProtectionDialogViewModel()
            : base()
        {
            IsProjectSecurity = false;
            IsPresetSecurity = true;
        }
    }
}
