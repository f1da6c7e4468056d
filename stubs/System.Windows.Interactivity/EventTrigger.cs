// Stands in for System.Windows.Interactivity's EventTrigger (the Blend SDK's Interactivity library is not
// served by any registry here): this project's own replacement.
using System.Reflection;

namespace System.Windows.Interactivity
{
    /// <summary>Runs its actions when the element raises the event named by <see cref="EventName"/>.</summary>
    public class EventTrigger : TriggerBase<DependencyObject>
    {
        /// <summary>The name of the element's event (Loaded when not set).</summary>
        public static readonly DependencyProperty EventNameProperty = DependencyProperty.Register(
            "EventName", typeof(string), typeof(EventTrigger), new PropertyMetadata("Loaded", OnEventNameChanged));

        private static readonly MethodInfo OnEventMethod =
            typeof(EventTrigger).GetMethod(nameof(OnEvent), BindingFlags.Instance | BindingFlags.NonPublic);

        private EventInfo _event;
        private Delegate _handler;

        /// <summary>The name of the element's event (Loaded when not set).</summary>
        public string EventName
        {
            get { return (string)this.GetValue(EventNameProperty); }
            set { this.SetValue(EventNameProperty, value); }
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            this.RegisterEvent();
        }

        protected override void OnDetaching()
        {
            this.UnregisterEvent();
            base.OnDetaching();
        }

        private static void OnEventNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var trigger = (EventTrigger)d;
            if (trigger.AssociatedObject != null)
            {
                trigger.UnregisterEvent();
                trigger.RegisterEvent();
            }
        }

        private void RegisterEvent()
        {
            if (string.IsNullOrEmpty(this.EventName))
            {
                return;
            }

            var eventInfo = this.AssociatedObject.GetType().GetEvent(this.EventName);
            if (eventInfo == null)
            {
                throw new ArgumentException(
                    string.Format("{0} has no event named {1}.", this.AssociatedObject.GetType().Name, this.EventName));
            }

            this._event = eventInfo;
            this._handler = Delegate.CreateDelegate(eventInfo.EventHandlerType, this, OnEventMethod);
            eventInfo.AddEventHandler(this.AssociatedObject, this._handler);
        }

        private void UnregisterEvent()
        {
            if (this._event != null)
            {
                this._event.RemoveEventHandler(this.AssociatedObject, this._handler);
                this._event = null;
                this._handler = null;
            }
        }

        private void OnEvent(object sender, EventArgs eventArgs)
        {
            this.InvokeActions(eventArgs);
        }
    }
}
