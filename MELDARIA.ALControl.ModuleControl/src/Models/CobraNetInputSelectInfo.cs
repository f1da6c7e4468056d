/*
 * Presents four switches for one bundle area and channel point, one per CobraNet input D1 to D4,
 * each saying whether that input of the stack takes its source from this area and channel. Each
 * getter searches the stack's CobraNet input entities afresh, so the answer follows the entity
 * state rather than a stored flag. Setting a switch to true points that input's entity at this
 * area and channel, while setting it to false leaves the entity unchanged. After either, every
 * instance in the shared notification list raises the property again, so the other rows reread it
 * and a row that lost the input shows it cleared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELDARIA.ALControl.Infrastructure.Models;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.WpfLib.Livet;


namespace MELDARIA.ALControl.ModuleControl.Models
{
    internal sealed class CobraNetInputSelectInfo : NotificationObjectBase
    {
        /// <summary>
        /// Stack whose CobraNet input entities every getter and setter reads and changes.
        /// </summary>
        private readonly StackEntity _stack;

        /// <summary>
        /// List shared among the instances of one selection group; it is held by reference, so
        /// instances added to it later also receive the notifications.
        /// </summary>
        private readonly List<CobraNetInputSelectInfo> _notificationList;
        private readonly BundleArea _bundleArea;
        private readonly ChannelPoint _channelPoint;

        /// <summary>入力１の有効／無効状態を取得、設定します。</summary>
        public Boolean IsInput1Enabled
        {
            get
            {
                // True only when the D1 entity's source matches both this area and this channel; a
                // D1 entity pointing at another channel of the same area counts as not selected.
                var entity = this._stack.CobraNetInputEntities.FirstOrDefault(item => (item.Input == InputPoint.D1) && (item.InputSource.BundleArea == this._bundleArea) && (item.InputSource.ChannelPoint == this._channelPoint));
                return (entity != null);
            }
            set
            {
                if (value)
                {
                    // This lookup ignores the current source: whichever entity serves D1 is taken
                    // and its source is overwritten with this area and channel.
                    var entity = this._stack.CobraNetInputEntities.FirstOrDefault(item => (item.Input == InputPoint.D1));
                    entity.SetInput(this._bundleArea, this._channelPoint);
                }
                // The notification goes to each list member, not only this one, because an entity
                // holds a single input source, so changing it can flip another row's value.
                this._notificationList.ForEach(item => item.RaisePropertyChanged(() => this.IsInput1Enabled));
            }
        }

        /// <summary>入力２の有効／無効状態を取得、設定します。</summary>
        public Boolean IsInput2Enabled
        {
            get
            {
                var entity = this._stack.CobraNetInputEntities.FirstOrDefault(item => (item.Input == InputPoint.D2) && (item.InputSource.BundleArea == this._bundleArea) && (item.InputSource.ChannelPoint == this._channelPoint));
                return (entity != null);
            }
            set
            {
                if (value)
                {
                    var entity = this._stack.CobraNetInputEntities.FirstOrDefault(item => (item.Input == InputPoint.D2));
                    entity.SetInput(this._bundleArea, this._channelPoint);
                }
                this._notificationList.ForEach(item => item.RaisePropertyChanged(() => this.IsInput2Enabled));
            }
        }

        /// <summary>入力３の有効／無効状態を取得、設定します。</summary>
        public Boolean IsInput3Enabled
        {
            get
            {
                var entity = this._stack.CobraNetInputEntities.FirstOrDefault(item => (item.Input == InputPoint.D3) && (item.InputSource.BundleArea == this._bundleArea) && (item.InputSource.ChannelPoint == this._channelPoint));
                return (entity != null);
            }
            set
            {
                if (value)
                {
                    var entity = this._stack.CobraNetInputEntities.FirstOrDefault(item => (item.Input == InputPoint.D3));
                    entity.SetInput(this._bundleArea, this._channelPoint);
                }
                this._notificationList.ForEach(item => item.RaisePropertyChanged(() => this.IsInput3Enabled));
            }
        }

        /// <summary>入力４の有効／無効状態を取得、設定します。</summary>
        public Boolean IsInput4Enabled
        {
            get
            {
                var entity = this._stack.CobraNetInputEntities.FirstOrDefault(item => (item.Input == InputPoint.D4) && (item.InputSource.BundleArea == this._bundleArea) && (item.InputSource.ChannelPoint == this._channelPoint));
                return (entity != null);
            }
            set
            {
                if (value)
                {
                    var entity = this._stack.CobraNetInputEntities.FirstOrDefault(item => (item.Input == InputPoint.D4));
                    entity.SetInput(this._bundleArea, this._channelPoint);
                }
                this._notificationList.ForEach(item => item.RaisePropertyChanged(() => this.IsInput4Enabled));
            }
        }

        /// <summary>
        /// CobraNetInputSelectInfo を初期化します。
        /// </summary>
        /// <param name="stack">ターゲットの StackEntity オブジェクト。</param>
        /// <param name="notificationList">CobraNetInputSelectInfo のコレクション。</param>
        /// <param name="bundleArea">オーディオバンドルエリア。</param>
        /// <param name="channelPoint">オーディオバンドルチャンネル。</param>
        public CobraNetInputSelectInfo(StackEntity stack, List<CobraNetInputSelectInfo> notificationList, BundleArea bundleArea, ChannelPoint channelPoint)
        {
            if (stack != null)
            {
                this._stack = stack;
            }
            else
            {
                // With no stack given, the first entry of ModelFacade.StackEntities is used.
                this._stack = ModelFacade.StackEntities[0];
            }

            this._notificationList = notificationList;
            this._bundleArea = bundleArea;
            this._channelPoint = channelPoint;
        }
    }
}
