/*
 * A single-instance WCF service that sets the mute-all flag on the project held by ModelFacade. It
 * does nothing when no project is loaded.
 */
using System;
using System.ServiceModel;
using MELDARIA.ALControl.Infrastructure.Models;
using MELDARIA.ALControlLib.Entities;

namespace MELDARIA.ALControl.Infrastructure.Services
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public sealed class MainService : IMainService
    {
        #region IMainService メンバ

        public void SetMuteAll(bool isMute)
        {
            ProjectEntity projectEntity = ModelFacade.ProjectEntity;

            // A call arriving before any project is loaded is dropped silently rather than
            // failing.
            if (projectEntity == null)
            {
                return;
            }

            projectEntity.IsMuteAll = isMute;
        }

        #endregion IMainService メンバ
    }
}
