/*
 * Shows the crossover (LPF/HPF) settings tab. Navigating to or away from it runs the base class's
 * loaded and unloaded commands. Loading publishes an Xover view request, and the channel object
 * carried by the view-response event becomes the bound XoverChnlObj. Subscribe and unsubscribe are
 * kept symmetric for that one response event.
 */
using System;
using System.Linq.Expressions;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Regions;
using MELDARIA.ALControl.Infrastructure.Common;
using MELDARIA.ALControl.Infrastructure.Events.Data;
using MELDARIA.ALControl.Infrastructure.Events.Data.Content;
using MELDARIA.ALControl.Infrastructure.Events.Payloads;
using MELDARIA.ALControl.Infrastructure.Livet;
using MELDARIA.ALControl.Infrastructure.Properties;
using MELDARIA.ALControl.Infrastructure.ViewModels;
using MELDARIA.EQCtrl.Logic;

namespace MELDARIA.ALControl.ModuleContent.ViewModels
{
    /// <summary>
    /// クロスオーバーの ViewModel クラスです。
    /// このクラスは継承できません。
    /// </summary>
    internal sealed class XoverViewModel : ViewModelBase, ITabViewModel
    {
        #region TabHeader

        public string TabHeader
        {
            get { return UIResources.TextLpfHpf; }
        }
        #endregion
        #region XoverChnlObj

        private XoverChnlObj _xoverChnlObj;

        /// <summary>
        /// クロスオーバーを取得または設定します。
        /// </summary>
        public XoverChnlObj XoverChnlObj
        {
            // Replaced only from OnXoverViewResponse. Assigning the same object again raises no
            // notification.
            get { return _xoverChnlObj; }
            private set
            {
                if (_xoverChnlObj == value)
                {
                    return;
                }

                _xoverChnlObj = value;

                RaisePropertyChanged(() => XoverChnlObj);
            }
        }
        #endregion

        //--------------------------------------------------
        // Event Subscribe
        //--------------------------------------------------
        #region Event Subscribe

        /// <summary>
        /// XoverViewModel クラスの新しいインスタンスを初期化します。
        /// </summary>
        internal XoverViewModel() 
            : base()
        {
        }

        /// <summary>
        /// ナビゲーションの対象からアウトすると呼び出されます。
        /// </summary>
        public sealed override void OnNavigatedFrom(NavigationContext navigationContext)
        {
            base.OnNavigatedFrom(navigationContext);

            // Leaving the navigation target runs the same unload path as hiding the view.
            this.ViewUnloadedCommand.Execute();
        }

        /// <summary>
        /// ナビゲーションの対象になった時に呼び出されます。
        /// </summary>
        public sealed override void OnNavigatedTo(NavigationContext navigationContext)
        {
            base.OnNavigatedTo(navigationContext);

            // Entering the navigation target runs the same load path as showing the view, which
            // ends in OnLoaded.
            this.ViewLoadedCommand.Execute();
        }

        /// <summary>
        /// VisibleEvent が発生した時に呼び出されます。
        /// </summary>
        protected sealed override void OnLoaded()
        {
            base.OnLoaded();

            // RequestEventを通知
            RequestPayload viewpayload = new RequestPayload(RequestViewType.XoverView, RequestDataType.None, null);
            // Requests the crossover view with no data type and no data.
            this.GetEvent<RequestEvent>().Publish(viewpayload);
        }

        /// <summary>
        /// 対象のイベントを購読する処理を行います。
        /// </summary>
        protected sealed override void SubscribeEvents()
        {
            base.SubscribeEvents();

            // クロスオーバー初期化完了処理のレスポンスを購読します。
            XoverViewResponseEvent xoverViewResponse = this.GetEvent<XoverViewResponseEvent>();
            // This response is the only source of the channel object shown on this tab.
            xoverViewResponse.Subscribe(this.OnXoverViewResponse);
        }

        /// <summary>
        /// 対象のイベントを購読解除する処理を行います。
        /// </summary>
        protected sealed override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();

            // クロスオーバー初期化完了処理 を購読解除する。
            var xoverViewResponse = this.GetEvent<XoverViewResponseEvent>();
            xoverViewResponse.Unsubscribe(this.OnXoverViewResponse);
        }

        /// <summary>
        /// クロスオーバー初期化完了処理のイベント
        /// </summary>
        private void OnXoverViewResponse(BoxButtonSelectedPayload<XoverChnlObj> payload)
        {
            XoverChnlObj selectedInfo = payload.SelectedObject;

            // A response without a selected object keeps the previously shown channel object.
            if (selectedInfo == null)
            {
                return;
            }

            // クロスオーバー設定データ設定
            this.XoverChnlObj = selectedInfo;
        }
        #endregion
    }
}
