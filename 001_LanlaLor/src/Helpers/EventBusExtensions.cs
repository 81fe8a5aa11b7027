/*
 * Lets any object subscribe itself to EventBus with extension syntax, such as
 * this.Subscribe("Refresh", OnRefresh). Each method passes its receiver as the owner and forwards
 * the message, handler and flags unchanged. The weak owner reference, the single data type per
 * message and the exception on a null owner all come from EventBus.
 */
using System;
using System.Threading.Tasks;

namespace LanlaLor.Helpers
{
    public static class EventBusExtensions
    {
        public static void Subscribe(this object subscriber, string message, Action subscribe,
            EventBus.EventType eventType = EventBus.EventType.Default)
        {
            EventBus.Subscribe(subscriber, message, subscribe, eventType);
        }

        public static void Subscribe<T>(this object subscriber, string message, Action<T> subscribe,
            EventBus.EventType eventType = EventBus.EventType.Default)
        {
            EventBus.Subscribe(subscriber, message, subscribe, eventType);
        }

        public static void SubscribeAsync(this object subscriber, string message, Func<Task> subscribe,
            EventBus.EventType eventType = EventBus.EventType.Default)
        {
            EventBus.SubscribeAsync(subscriber, message, subscribe, eventType);
        }

        public static void SubscribeAsync<T>(this object subscriber, string message, Func<T, Task> subscribe,
            EventBus.EventType eventType = EventBus.EventType.Default)
        {
            EventBus.SubscribeAsync(subscriber, message, subscribe, eventType);
        }
    }
}
