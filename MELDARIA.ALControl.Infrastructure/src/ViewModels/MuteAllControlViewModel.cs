/*
 * View model for the mute-all toolbar that exposes the current project from ModelFacade. The
 * project is re-read on each get, and the getter itself raises no change notification.
 */
using MELDARIA.ALControl.Infrastructure.Livet;
using MELDARIA.ALControl.Infrastructure.Models;
using MELDARIA.ALControl.Infrastructure.ViewModels;
using MELDARIA.ALControlLib.Entities;

namespace MELDARIA.ALControl.Infrastructure.ViewModels
{
    /// <summary>
    /// ミュートオール ツール バーのViewModelです。
    /// </summary>
    public sealed class MuteAllControlViewModel : ViewModelBase
    {
        #region public Vars

        /// <summary>
        /// ProjectEntityを取得します。
        /// </summary>
        public ProjectEntity ProjectEntity
        {
            get { return ModelFacade.ProjectEntity; }
        }

        #endregion public Vars
    }
}
