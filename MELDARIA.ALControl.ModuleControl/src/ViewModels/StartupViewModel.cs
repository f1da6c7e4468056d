/*
 * Drives the start screen shown while no project is enabled. StartupVisibility is recomputed from
 * ModelFacade.IsProjectEnabled on every read and nothing stores it, so the view model raises a
 * property change for it whenever a stack is added or deleted, a project is unloaded or a model
 * transaction completes. Its three commands do no work themselves; each publishes a
 * StartupNotifiedEvent naming the requested action, for subscribers to carry out. Handlers are
 * attached in SubscribeEvents and detached in UnsubscribeEvents, and the two must stay paired so
 * the facade event does not keep calling a discarded view model.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using Livet.Commands;
using Livet.Messaging.Windows;
using MELDARIA.ALControl.Infrastructure.Common;
using MELDARIA.ALControl.Infrastructure.Events;
using MELDARIA.ALControl.Infrastructure.Livet;
using MELDARIA.ALControl.Infrastructure.Models;
using MELDARIA.ALControl.Infrastructure.Properties;
using MELDARIA.ALControl.ModuleControl.Common;
using MELDARIA.ALControl.ModuleControl.Views;
using MELDARIA.ALControl.ModuleControl.Views.Dialogs;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.ALControlLib.MainControlProcessorSection;
using System.Windows;
using Livet.Messaging;
using Microsoft.Practices.Prism.Events;


namespace MELDARIA.ALControl.ModuleControl.ViewModels
{
    /// <summary>
    /// スタートアップビューモデルクラスです。
    /// </summary>
    internal sealed class StartupViewModel : ViewModelBase
    {
        /// <summary>
        /// スタートアップの表示状態を取得する。
        /// </summary>
        public Visibility StartupVisibility
        {
            // Collapsed once a project is enabled, Visible otherwise. The value is read live, so
            // the view only updates when a change notification for this property is raised.
            get { return ModelFacade.IsProjectEnabled ? Visibility.Collapsed : Visibility.Visible; }
        }

        /// <summary>
        /// スタックを追加するコマンド。
        /// </summary>
        public ViewModelCommand AddStackCommand
        {
            get
            {
                // Created on first access and cached, so every binding gets the same command
                // instance.
                if (this._addStackCommand == null)
                {
                    this._addStackCommand = new ViewModelCommand(this.AddStack);
                }
                return this._addStackCommand;
            }
        }

        /// <summary>
        /// プロジェクトを開くコマンド。
        /// </summary>
        public ViewModelCommand OpenProjectCommand
        {
            get
            {
                if (this._openProjectCommand == null)
                {
                    this._openProjectCommand = new ViewModelCommand(this.OpenProject);
                }
                return this._openProjectCommand;
            }
        }

        /// <summary>
        /// 一括受信を行うコマンド。
        /// </summary>
        public ViewModelCommand BulkReceiveCommand
        {
            get
            {
                if (this._bulkReceiveCommand == null)
                {
                    this._bulkReceiveCommand = new ViewModelCommand(this.BulkReceive);
                }
                return this._bulkReceiveCommand;
            }
        }

        /// <summary>
        /// イベントを購読する。
        /// </summary>
        protected override void SubscribeEvents()
        {
            base.SubscribeEvents();

            // These handler methods must be the same ones passed to Unsubscribe below, or the
            // subscription stays in place.
            this.GetEvent<StackAddedEvent>().Subscribe(this.OnStackAdded);
            this.GetEvent<StackDeletedEvent>().Subscribe(this.OnStackDeleted);
            this.GetEvent<ProjectUnloadEvent>().Subscribe(this.OnProjectUnload);

            // Every completed transaction triggers a refresh, whatever its id, type or result.
            ModelFacade.TransactionComplete += this.OnTransactionComplete;
        }

        /// <summary>
        /// イベントの購読を解除する。
        /// </summary>
        protected override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();

            this.GetEvent<StackAddedEvent>().Unsubscribe(this.OnStackAdded);
            this.GetEvent<StackDeletedEvent>().Unsubscribe(this.OnStackDeleted);
            this.GetEvent<ProjectUnloadEvent>().Unsubscribe(this.OnProjectUnload);

            // Removing the same instance method detaches the handler; without this the facade
            // would keep a reference to this view model.
            ModelFacade.TransactionComplete -= this.OnTransactionComplete;
        }

        /// <summary>
        /// ビューモデルの初期化を行う。
        /// </summary>
        protected override void OnLoaded()
        {
            // viewの初期化時にはプロパティの値を設定しにいかないので、自ら読み込む
            this.RaisePropertyChanged(() => this.StartupVisibility);
        }

        /// <summary>
        /// プロジェクト有効状態が変更された時の処理を行う。
        /// </summary>
        private void OnProjectEnabledChanged()
        {
            // The single refresh point shared by all handlers. It only tells bindings to re-read
            // StartupVisibility, which then asks ModelFacade again.
            this.RaisePropertyChanged(() => this.StartupVisibility);
        }

        /// <summary>
        /// スタックが追加された時の処理を行う。
        /// </summary>
        private void OnStackAdded(StackEntity payload)
        {
            // The payload is ignored; only whether a project is now enabled matters.
            this.OnProjectEnabledChanged();
        }

        /// <summary>
        /// スタックが削除された時の処理を行う。
        /// </summary>
        private void OnStackDeleted(StackDeletedEvent.Data payload)
        {
            this.OnProjectEnabledChanged();
        }

        /// <summary>
        /// プロジェクトがアンロードされた時の処理を行う。
        /// </summary>
        private void OnProjectUnload(object payload)
        {
            this.OnProjectEnabledChanged();
        }

        /// <summary>
        /// トランザクションが完了した時の処理を行う。
        /// </summary>
        private void OnTransactionComplete(uint id, uint type, int result)
        {
            this.OnProjectEnabledChanged();
        }

        /// <summary>
        /// スタックを追加する処理を行う。
        /// </summary>
        private void AddStack()
        {
            // The event carries only the action kind; whatever subscribes to StartupNotifiedEvent
            // decides how the stack is added.
            this.GetEvent<StartupNotifiedEvent>().Publish(StartupEvent.AddStack);
        }

        /// <summary>
        /// プロジェクトを開く処理を行う。
        /// </summary>
        private void OpenProject()
        {
            this.GetEvent<StartupNotifiedEvent>().Publish(StartupEvent.OpenProject);
        }

        /// <summary>
        /// 一括受信を行う処理を行う。
        /// </summary>
        private void BulkReceive()
        {
            this.GetEvent<StartupNotifiedEvent>().Publish(StartupEvent.BulkReceive);
        }

        #region Commands

        #region AddStackCommand

        /// <summary>スタックを追加するコマンド。</summary>
        ViewModelCommand _addStackCommand;

        #endregion

        #region OpenProjectCommand

        /// <summary>プロジェクトを開くコマンド。</summary>
        ViewModelCommand _openProjectCommand;

        #endregion

        #region BulkReceiveCommand

        /// <summary>一括受信を行うコマンド。</summary>
        ViewModelCommand _bulkReceiveCommand;

        #endregion

        #endregion
    }
}
