/*
 * Lets the user pick one master from the units held in ModelFacade.ProjectEntity.ReceiveBulkList,
 * with the list showing one entry per MasterIP. Choosing an entry deletes every unit that belongs
 * to another master, records the chosen master and closes the window. A second command deletes
 * every received unit and closes without recording a master. Both commands work directly on
 * ModelFacade, so the dialog holds no copy of the list.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Windows;
using MELDARIA.ALControl.Common;
using MELDARIA.ALControl.Infrastructure.Models;
using MELDARIA.ALControlLib.Entities;
using Livet.Commands;
using Livet.Messaging.IO;
using Livet.Messaging.Windows;
using MELDARIA.ALControl.Infrastructure.Common;

namespace MELDARIA.ALControl.ViewModels
{
    /// <summary>
    /// 受信したユニットからマスターのサークルを選択するダイアログのViewModel
    /// </summary>
    internal sealed class SelectCircleDialogViewModel : Livet.ViewModel
    {
        #region Fields

        private ConnectionEntity _selectedCircle;
        private ViewModelCommand _selectUnitCommand;
        private ViewModelCommand _deleteAllUnitCommand;

        #endregion

        #region Properties

        /// <summary>
        /// Re-queried on every read. Distinct with MasterComparer keeps the first unit seen for
        /// each MasterIP, so units A1, A2 and B1 with masters A, A and B show as A1 and B1.
        /// </summary>
        public IEnumerable<ConnectionEntity> CircleList
        {
            get { return ModelFacade.ProjectEntity.ReceiveBulkList.Distinct(new MasterComparer()); }
        }

        public ConnectionEntity SelectedCircle
        {
            get { return this._selectedCircle; }
            set
            {
                if (this._selectedCircle == value)
                    return;
                this._selectedCircle = value;
                this.RaisePropertyChanged(() => this.SelectedCircle);
                // Makes the select command re-run CanSelect so its enabled state follows the
                // selection.
                this.SelectUnitCommand.RaiseCanExecuteChanged();
            }
        }

        public ViewModelCommand SelectUnitCommand
        {
            get
            {
                if (this._selectUnitCommand == null)
                {
                    this._selectUnitCommand = new ViewModelCommand(this.OnSelect, this.CanSelect);
                }
                return this._selectUnitCommand;
            }
        }

        public ViewModelCommand DeleteAllUnitCommand
        {
            get
            {
                if (this._deleteAllUnitCommand == null)
                {
                    this._deleteAllUnitCommand = new ViewModelCommand(this.OnAllDelete);
                }
                return this._deleteAllUnitCommand;
            }
        }

        #endregion

        #region Methods

        private void OnSelect()
        {
            // IDs are gathered with ToList before any deletion, so the query over ReceiveBulkList
            // finishes before DeleteReceiveBulkUnit runs. Picking A1 in the example above deletes
            // B1 and keeps both A units.
            var deleteIDs = ModelFacade.ProjectEntity.ReceiveBulkList
                .Where(unit => !this.SelectedCircle.MasterIP.Equals(unit.MasterIP))
                .Select(unit => unit.ID)
                .ToList();

            // 自分以外のIDを削除する
            deleteIDs.ForEach(id => ModelFacade.DeleteReceiveBulkUnit(id));
            ModelFacade.SetBulkMaster(this.SelectedCircle.MasterIP);
            var m = new WindowActionMessage("WindowsActionMessage", WindowAction.Close);
            this.Messenger.Raise(m);
        }

        private bool CanSelect()
        {
            return this.SelectedCircle != null;
        }

        /// <summary>
        /// Uses the same collect-then-delete order as OnSelect, but removes every unit and does not
        /// call SetBulkMaster.
        /// </summary>
        private void OnAllDelete()
        {
            var deleteIDs = ModelFacade.ProjectEntity.ReceiveBulkList
                .Select(unit => unit.ID)
                .ToList();
            deleteIDs.ForEach(id => ModelFacade.DeleteReceiveBulkUnit(id));
            var m = new WindowActionMessage("WindowsActionMessage", WindowAction.Close);
            this.Messenger.Raise(m);
        }

        #endregion

        #region EqualityComparer

        /// <summary>
        /// Treats two entities as equal when their MasterIP values are equal. GetHashCode hashes
        /// the same MasterIP, so equal entities land in the same bucket.
        /// </summary>
        private sealed class MasterComparer : IEqualityComparer<ConnectionEntity>
        {

            public bool Equals(ConnectionEntity x, ConnectionEntity y)
            {
                // 同じインスタンスまたは、両方がnullの場合
                if (Object.Equals(x, y))
                    return true;
                // どちらかがnullの場合
                if (x == null || y == null)
                    return false;
                // IPのみを比較対象とする
                return x.MasterIP.Equals(y.MasterIP);
            }

            public int GetHashCode(ConnectionEntity obj)
            {
                return obj.MasterIP.GetHashCode();
            }
        }

        #endregion

    }
}
