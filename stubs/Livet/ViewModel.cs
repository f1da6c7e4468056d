// Stands in for Livet's ViewModel (the Livet MVVM library is not served by any registry here):
// this project's own replacement.
using System;
using Livet.Messaging;

namespace Livet
{
    /// <summary>
    /// View-model base: a <see cref="NotificationObject"/> with a messenger through which the view is asked
    /// to show dialogs, open windows and so on.
    /// </summary>
    [Serializable]
    public abstract class ViewModel : NotificationObject
    {
        [NonSerialized]
        private InteractionMessenger _messenger;

        /// <summary>The messenger the view's InteractionMessageTriggers listen to.</summary>
        public InteractionMessenger Messenger
        {
            get
            {
                if (this._messenger == null)
                {
                    this._messenger = new InteractionMessenger();
                }

                return this._messenger;
            }

            set
            {
                this._messenger = value;
            }
        }
    }
}
