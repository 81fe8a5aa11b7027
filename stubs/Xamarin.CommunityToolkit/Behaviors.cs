// Stands in for the behaviors of package Xamarin.CommunityToolkit 1.x (EventToCommandBehavior, AnimationBehavior and its animation types).
using System;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Behaviors
{
    /// <summary>Runs <see cref="Command"/> each time the attached view raises the event named <see cref="EventName"/>.</summary>
    public class EventToCommandBehavior : Behavior<VisualElement>
    {
        public static readonly BindableProperty EventNameProperty =
            BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior));

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior));

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(EventToCommandBehavior));

        EventInfo eventInfo;
        Delegate handler;

        public string EventName { get => (string)GetValue(EventNameProperty); set => SetValue(EventNameProperty, value); }

        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }

        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }

        protected override void OnAttachedTo(VisualElement bindable)
        {
            base.OnAttachedTo(bindable);
            // Like the toolkit's BaseBehavior: the behavior sees the view's BindingContext.
            SetBinding(BindingContextProperty, new Binding(nameof(BindingContext), source: bindable));
            if (string.IsNullOrWhiteSpace(EventName))
                return;
            eventInfo = bindable.GetType().GetRuntimeEvent(EventName)
                ?? throw new ArgumentException($"{nameof(EventToCommandBehavior)}: Couldn't resolve the event.", nameof(EventName));
            handler = typeof(EventToCommandBehavior).GetTypeInfo().GetDeclaredMethod(nameof(OnTriggerHandled)).CreateDelegate(eventInfo.EventHandlerType, this);
            eventInfo.AddEventHandler(bindable, handler);
        }

        protected override void OnDetachingFrom(VisualElement bindable)
        {
            eventInfo?.RemoveEventHandler(bindable, handler);
            eventInfo = null;
            handler = null;
            RemoveBinding(BindingContextProperty);
            base.OnDetachingFrom(bindable);
        }

        /// <summary>Runs the command with <see cref="CommandParameter"/>, or with the event's arguments when no parameter is set.</summary>
        protected virtual void OnTriggerHandled(object sender, EventArgs eventArgs)
        {
            // No EventArgsConverter exists here. When no CommandParameter is set, the toolkit's
            // behavior first passes the event arguments through that converter, while this stub
            // hands the raw EventArgs to the command.
            var parameter = CommandParameter ?? eventArgs;
            var command = Command;
            if (command?.CanExecute(parameter) ?? false)
                command.Execute(parameter);
        }
    }

    /// <summary>Without an <see cref="EventToCommandBehavior.EventName"/> a tap on the view runs the command; the animation is kept, not played.</summary>
    public class AnimationBehavior : EventToCommandBehavior
    {
        public static readonly BindableProperty AnimationTypeProperty =
            BindableProperty.Create(nameof(AnimationType), typeof(AnimationBase), typeof(AnimationBehavior));

        TapGestureRecognizer tapGestureRecognizer;

        public AnimationBase AnimationType { get => (AnimationBase)GetValue(AnimationTypeProperty); set => SetValue(AnimationTypeProperty, value); }

        protected override void OnAttachedTo(VisualElement bindable)
        {
            base.OnAttachedTo(bindable);
            if (!string.IsNullOrWhiteSpace(EventName) || bindable is not View view)
                return;
            tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += OnTriggerHandled;
            view.GestureRecognizers.Add(tapGestureRecognizer);
        }

        protected override void OnDetachingFrom(VisualElement bindable)
        {
            if (tapGestureRecognizer != null && bindable is View view)
            {
                view.GestureRecognizers.Remove(tapGestureRecognizer);
                tapGestureRecognizer.Tapped -= OnTriggerHandled;
                tapGestureRecognizer = null;
            }
            base.OnDetachingFrom(bindable);
        }
    }

    /// <summary>
    /// This holds only Duration. The toolkit's animation types also have Easing and an Animate
    /// method, which its AnimationBehavior awaits on the view before running the command.
    /// </summary>
    public abstract class AnimationBase : BindableObject
    {
        public static readonly BindableProperty DurationProperty =
            BindableProperty.Create(nameof(Duration), typeof(uint), typeof(AnimationBase), 250u);

        public uint Duration { get => (uint)GetValue(DurationProperty); set => SetValue(DurationProperty, value); }
    }

    public class FadeAnimation : AnimationBase
    {
    }

    public class ScaleAnimation : AnimationBase
    {
        public static readonly BindableProperty ScaleProperty =
            BindableProperty.Create(nameof(Scale), typeof(double), typeof(ScaleAnimation), 1.2);

        public double Scale { get => (double)GetValue(ScaleProperty); set => SetValue(ScaleProperty, value); }
    }
}
