/*
 * Sets up the shared security dialog for project security. The two flags set here are passed on to
 * ModelFacade.EndSecurityEdit when the dialog unloads.
 */
namespace MELDARIA.ALControl.ViewModels
{
    /// <summary>
    /// 禁止レベルダイアログのViewModelを定義します。
    /// </summary>
    internal sealed class ProhibitionDialogViewModel : SecurityDialogViewModel
    {
        /// <summary>
        /// View用コンストラクタ。
        /// 禁止レベルダイアログ向けの初期化を行います。
        /// </summary>
        internal ProhibitionDialogViewModel()
            : base()
        {
            IsProjectSecurity = true;
            IsPresetSecurity = false;
        }
    }
}
