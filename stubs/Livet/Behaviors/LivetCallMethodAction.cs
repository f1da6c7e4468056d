// Stands in for Livet's LivetCallMethodAction (the Livet MVVM library is not served by any registry here):
// this project's own replacement.
using System;
using System.Linq;
using System.Windows;
using System.Windows.Interactivity;

namespace Livet.Behaviors
{
    /// <summary>
    /// Calls the public method <see cref="MethodName"/> of <see cref="MethodTarget"/> (usually the view model),
    /// with <see cref="MethodParameter"/> as its one argument when that is set, else without arguments.
    /// </summary>
    public class LivetCallMethodAction : TriggerAction<DependencyObject>
    {
        /// <summary>The object whose method is called.</summary>
        public static readonly DependencyProperty MethodTargetProperty = DependencyProperty.Register(
            "MethodTarget", typeof(object), typeof(LivetCallMethodAction), new PropertyMetadata(null));

        /// <summary>The name of the method.</summary>
        public static readonly DependencyProperty MethodNameProperty = DependencyProperty.Register(
            "MethodName", typeof(string), typeof(LivetCallMethodAction), new PropertyMetadata(null));

        /// <summary>The argument, when the method takes one.</summary>
        public static readonly DependencyProperty MethodParameterProperty = DependencyProperty.Register(
            "MethodParameter", typeof(object), typeof(LivetCallMethodAction), new PropertyMetadata(null));

        /// <summary>The object whose method is called.</summary>
        public object MethodTarget
        {
            get { return this.GetValue(MethodTargetProperty); }
            set { this.SetValue(MethodTargetProperty, value); }
        }

        /// <summary>The name of the method.</summary>
        public string MethodName
        {
            get { return (string)this.GetValue(MethodNameProperty); }
            set { this.SetValue(MethodNameProperty, value); }
        }

        /// <summary>The argument, when the method takes one.</summary>
        public object MethodParameter
        {
            get { return this.GetValue(MethodParameterProperty); }
            set { this.SetValue(MethodParameterProperty, value); }
        }

        protected override void Invoke(object parameter)
        {
            var target = this.MethodTarget;
            if (target == null || string.IsNullOrEmpty(this.MethodName))
            {
                return;
            }

            var hasParameter = this.ReadLocalValue(MethodParameterProperty) != DependencyProperty.UnsetValue;
            var arguments = hasParameter ? new[] { this.MethodParameter } : new object[0];
            var method = target.GetType().GetMethods()
                .FirstOrDefault(m => m.Name == this.MethodName && m.GetParameters().Length == arguments.Length);
            if (method == null)
            {
                throw new ArgumentException(
                    string.Format("{0} has no public method {1} taking {2} argument(s).", target.GetType().Name, this.MethodName, arguments.Length));
            }

            method.Invoke(target, arguments);
        }
    }
}
