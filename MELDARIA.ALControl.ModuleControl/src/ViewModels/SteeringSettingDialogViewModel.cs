/*
 * Edits the steering distance unit in a dialog. It copies the value from the application entity on
 * load, and on unload writes it back and exports only if OnOk was called.
 */
using System.Linq.Expressions;
using System.Windows;
using MELDARIA.ALControl.Infrastructure.Livet;
using MELDARIA.ALControlLib.AppParameterSection;


namespace MELDARIA.ALControl.ModuleControl.ViewModels
{
    public sealed class SteeringSettingDialogViewModel : ViewModelBase
    {
        /// <summary>
        /// 距離単位
        /// </summary>
        public SteeringDistanceUnit DistanceUnit
        {
            get { return _distanceUnit; }
            set
            {
                _distanceUnit = value;
                // Raises the change notice so bound controls show the new unit.
                RaisePropertyChanged(() => DistanceUnit);
            }
        }
        private SteeringDistanceUnit _distanceUnit;

        /// <summary>
        /// OKかどうか
        /// </summary>
        private bool _isOk;

        protected override void OnLoaded()
        {
            base.OnLoaded();
            // Clears any earlier confirmation, so a reopened dialog starts unconfirmed.
            this._isOk = false;
            this.DistanceUnit = Infrastructure.Models.ModelFacade.ApplicationEntity.SteeringUnit;
        }

        protected override void OnUnloaded()
        {
            base.OnUnloaded();

            // Closing without OnOk drops the edited unit and exports nothing.
            if (this._isOk)
            {
                Infrastructure.Models.ModelFacade.ApplicationEntity.SteeringUnit = this.DistanceUnit;
                Infrastructure.Models.ModelFacade.ApplicationEntity.Export();
            }            
        }

        /// <summary>
        /// OKを押したときの処理
        /// </summary>
        public void OnOk()
        {
            this._isOk = true;
        }
    }
}
