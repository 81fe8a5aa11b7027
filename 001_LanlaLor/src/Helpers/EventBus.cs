/*
 * Routes named messages to registered handlers within one process. Subscribe and SubscribeAsync
 * wrap each handler in a subscriber object that holds its owner only through a weak reference.
 * AddSubscribe files that object in a shared static map from message text to a list, and all
 * handlers under one message must take the same data type. Send calls each handler from a snapshot
 * of that list, on the main thread if asked, while SendAsync awaits them together. The Unsubscribe
 * methods find entries by owner, owner type or message and remove them, some of them disposing
 * each removed entry first.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace LanlaLor.Helpers
{
    /// <summary>
    /// State lives in the static map, so every caller in the process shares one set of
    /// subscriptions, and each list holds the entries of exactly one message key.
    /// </summary>
    public static class EventBus
    {
        //[message, [messageInfo]]
        private static readonly ConcurrentDictionary<string, List<BaseSubscriber>> Subscribers =
            new ConcurrentDictionary<string, List<BaseSubscriber>>();

        #region Public properties

        /// <summary>
        /// Counts message keys, including keys whose lists were emptied by the Unsubscribe methods;
        /// only UnsubscribeMessage and UnsubscribeAll remove keys.
        /// </summary>
        public static int SubscribeMessagesCount => Subscribers.Count;
        /// <summary>
        /// Counts every stored entry, including ones whose owner has been collected but that
        /// UnsubscribeInactive has not yet removed.
        /// </summary>
        public static int SubscribersCount => Subscribers
            .SelectMany(s => s.Value)
            .Count();

        #endregion

        #region Public methods

        /// <summary>
        /// A synchronous handler without data; a null owner throws, since the owner is what the
        /// entry tracks and what Unsubscribe later matches on.
        /// </summary>
        public static void Subscribe(object subscriber, string message, Action subscribe,
            EventType eventType = EventType.Default)
        {
            if (subscriber == null) throw new ArgumentNullException(nameof(subscriber));
            AddSubscribe(new SubscriberSync(subscriber, message, subscribe, eventType), eventType);
        }

        /// <summary>
        /// A synchronous handler taking data; T becomes the entry's data type, so every other
        /// handler for the same message must use T as well.
        /// </summary>
        public static void Subscribe<T>(object subscriber, string message, Action<T> subscribe,
            EventType eventType = EventType.Default)
        {
            if (subscriber == null) throw new ArgumentNullException(nameof(subscriber));
            AddSubscribe(new SubscriberSync<T>(subscriber, message, subscribe, eventType), eventType);
        }

        /// <summary>
        /// A handler returning a task; Send starts it without awaiting, while SendAsync awaits it.
        /// </summary>
        public static void SubscribeAsync(object subscriber, string message, Func<Task> subscribe,
            EventType eventType = EventType.Default)
        {
            if (subscriber == null) throw new ArgumentNullException(nameof(subscriber));
            AddSubscribe(new Subscriber(subscriber, message, subscribe, eventType), eventType);
        }

        public static void SubscribeAsync<T>(object subscriber, string message, Func<T, Task> subscribe,
            EventType eventType = EventType.Default)
        {
            if (subscriber == null) throw new ArgumentNullException(nameof(subscriber));
            AddSubscribe(new Subscriber<T>(subscriber, message, subscribe, eventType), eventType);
        }

        /// <summary>
        /// Disposes every entry, which clears each owner reference and handler, then drops all
        /// keys, so SubscribeMessagesCount is 0 afterwards.
        /// </summary>
        public static void UnsubscribeAll()
        {
            var subscribers = Subscribers
                .SelectMany(s => s.Value)
                .ToList();

            if (subscribers.Any())
            {
                subscribers.ForEach(subscriber => subscriber.Dispose());
            }

            Subscribers.Clear();
        }

        /// <summary>
        /// Removes and disposes entries whose owner is gone, which the weak reference allows once
        /// nothing else holds the owner.
        /// </summary>
        public static void UnsubscribeInactive()
        {
            UnsubscribeEvents(Subscribers
                .SelectMany(s => s.Value)
                .Where(s => s.SubscriberObject == null || s.EventType == EventType.Disposed)
                .ToList());
        }

        /// <summary>
        /// Both sides are typed object, so == compares references, and an equal but distinct
        /// instance is not matched.
        /// </summary>
        public static void Unsubscribe(object subscriber)
        {
            UnsubscribeEvents(Subscribers
                .SelectMany(s => s.Value)
                .Where(s => s.SubscriberObject != null && s.SubscriberObject == subscriber)
                .ToList());
        }

        /// <summary>
        /// Same matching as the owner-only overload, limited to one message.
        /// </summary>
        public static void Unsubscribe(object subscriber, string message)
        {
            UnsubscribeEvents(Subscribers
                .SelectMany(s => s.Value)
                .Where(s => s.Message == message
                            && s.SubscriberObject != null && s.SubscriberObject == subscriber)
                .ToList());
        }

        /// <summary>
        /// Matches the owner's exact runtime type, so subclasses are not included; matched entries
        /// are removed from their lists without Dispose being called.
        /// </summary>
        public static void Unsubscribe(Type subscriberType)
        {
            var forUnsubscribe = Subscribers
                .SelectMany(s => s.Value)
                .Where(s => s.SubscriberObject != null && s.SubscriberObject.GetType() == subscriberType)
                .ToList();
            if (forUnsubscribe.Count == 0) return;

            foreach (var subscribers in Subscribers.Values)
            foreach (var sub in forUnsubscribe)
                if (subscribers.Contains(sub))
                    subscribers.Remove(sub);
        }

        /// <summary>
        /// AddSubscribe uses this for SingleForSubscriberType to remove earlier entries of one
        /// owner type under one message.
        /// </summary>
        public static void Unsubscribe(Type subscriberType, string message)
        {
            var forUnsubscribe = Subscribers
                .SelectMany(s => s.Value)
                .Where(s => s.Message == message
                            && s.SubscriberObject != null && s.SubscriberObject.GetType() == subscriberType)
                .ToList();
            if (forUnsubscribe.Count == 0) return;

            foreach (var subscribers in Subscribers.Values)
            foreach (var sub in forUnsubscribe)
                if (subscribers.Contains(sub))
                    subscribers.Remove(sub);
        }

        /// <summary>
        /// Drops the whole list for the message in one step; its entries are not disposed, and an
        /// unknown message is ignored.
        /// </summary>
        public static void UnsubscribeMessage(string message)
        {
            Subscribers.TryRemove(message, out _);
        }

        #region Async

        /// <summary>
        /// Calls the handlers of the message whose owner has exactly the type targetType, or every
        /// handler when sendAll is true; handlers that take data throw ArgumentException here,
        /// because this overload passes none.
        /// </summary>
        public static void Send(string message, Type targetType, bool sendAll = false)
        {
            Subscribers.TryGetValue(message, out var subscribers);
            if (subscribers == null) return;
            // A collected target makes SubscriberObject null, so it never matches here.
            if (!sendAll) subscribers = subscribers.Where(x => x.SubscriberObject?.GetType() == targetType).ToList();

            // Iterating a copy lets a handler subscribe or unsubscribe during the loop without the
            // foreach failing on a changed list. Returned tasks are not awaited, and an exception
            // from one handler stops the loop before the rest.
            foreach (var subscriber in subscribers.ToList())
                subscriber.Invoke();
        }

        /// <summary>
        /// Calls every handler of the message with no data; an unknown message does nothing.
        /// </summary>
        public static void Send(string message)
        {
            Subscribers.TryGetValue(message, out var subscribers);
            if (subscribers == null) return;

            foreach (var subscriber in subscribers.ToList()) 
                subscriber.Invoke();
        }

        /// <summary>
        /// Each entry casts the data to its own data type, so the type must match: with handlers
        /// for int, Send(msg, 5L) boxes a long and the cast to int throws InvalidCastException, and
        /// null data for an int handler fails too.
        /// </summary>
        public static void Send<T>(string message, T data)
        {
            Subscribers.TryGetValue(message, out var subscribers);
            if (subscribers == null) return;

            foreach (var subscriber in subscribers.ToList()) 
                subscriber.Invoke(data);
        }

        /// <summary>
        /// Starts every handler from a snapshot and completes once all their tasks have;
        /// Task.WhenAll passes handler failures on through the returned task.
        /// </summary>
        public static async Task SendAsync(string message)
        {
            if (Subscribers.TryGetValue(message, out var subscribers) && subscribers != null)
                await Task.WhenAll(subscribers.ToList().Select(s => s.Invoke()));
        }

        /// <summary>
        /// As in Send&lt;T&gt;, the data must match the registered type; a main-thread handler's
        /// task completes only after it has run there.
        /// </summary>
        public static async Task SendAsync<T>(string message, T data)
        {
            if (Subscribers.TryGetValue(message, out var subscribers) && subscribers != null)
                await Task.WhenAll(subscribers.ToList().Select(s => s.Invoke(data)));
        }

        #endregion

        #endregion

        #region Private methods

        /// <summary>
        /// Applies the EventType flags before storing. SingleForMessage empties the message first.
        /// SingleForSubscriberType removes earlier entries of the same owner type under this
        /// message, so a second page of the same class replaces the first page's subscription.
        /// </summary>
        private static void AddSubscribe(BaseSubscriber subscriber, EventType eventType)
        {
            if (subscriber == null) return;

            // A null message cannot be a dictionary key, so it is rejected before any removal
            // happens.
            if (subscriber.Message == null) throw new ArgumentNullException(nameof(subscriber.Message));
            if (eventType.HasFlag(EventType.SingleForMessage)) UnsubscribeMessage(subscriber.Message);
            if (eventType.HasFlag(EventType.SingleForSubscriberType))
            {
                // Reads the owner back from the weak reference to learn its runtime type.
                subscriber.SubscriberObjectReference.TryGetTarget(out var so);
                if (so != null) Unsubscribe(so.GetType(), subscriber.Message);
            }

            Subscribers.TryGetValue(subscriber.Message, out var subscribers);
            if (subscribers != null)
            {
                // Any entry whose data type differs from the new one rejects the add. Handlers
                // without data have a null data type, so one message cannot mix an Action and an
                // Action<int>, while Action<int> and Func<int, Task> can share it.
                var existedSubscriber = subscribers.FirstOrDefault(s => s.DataType != subscriber.DataType);
                if (existedSubscriber != null)
                    throw new ArgumentException(
                        $"Not allow different types for one message. Excepted type {existedSubscriber.DataType}");
                subscribers.Add(subscriber);
            }
            else
            {
                // Creates the list for a new message with this entry as its first element.
                Subscribers.TryAdd(subscriber.Message, new List<BaseSubscriber> {subscriber});
            }
        }

        /// <summary>
        /// Scans every list because entries are looked up without their key. Removal changes only
        /// the list being checked, not the one being enumerated, so both loops stay valid; each
        /// entry is disposed before it is removed.
        /// </summary>
        private static void UnsubscribeEvents(List<BaseSubscriber> forUnsubscribe)
        {
            if (forUnsubscribe == null || forUnsubscribe.Count == 0) return;

            foreach (var subscribers in Subscribers.Values)
            foreach (var sub in forUnsubscribe)
                if (subscribers.Contains(sub))
                {
                    sub.Dispose();
                    subscribers.Remove(sub);
                }
        }

        #endregion

        #region BaseClasses

        /// <summary>
        /// Common state of one subscription: the message, a weak owner reference so the bus does
        /// not keep the owner alive, the flags, and the data type, which stays null for handlers
        /// without data.
        /// </summary>
        private abstract class BaseSubscriber : IDisposable
        {
            public string Message { get; }

            public WeakReference<object> SubscriberObjectReference { get; private set; }
            public EventType EventType { get; private set; }
            public Type DataType { get; protected set; }

            /// <summary>
            /// Null once the owner is collected or the entry is disposed.
            /// </summary>
            public object SubscriberObject
            {
                get
                {
                    SubscriberObjectReference.TryGetTarget(out var so);
                    return so;
                }
            }

            /// <summary>
            /// Defaults that throw; each subclass overrides only the overload that fits whether it
            /// takes data, so a call of the wrong shape ends here.
            /// </summary>
            public virtual Task Invoke<T2>(T2 data) => throw new ArgumentException("This event should not contain data");
            public virtual Task Invoke() => throw new ArgumentException($"This event should contain data with type {DataType}");


            protected BaseSubscriber(object subscriber, string message, EventType eventType)
            {
                Message = message;
                SubscriberObjectReference = new WeakReference<object>(subscriber);
                EventType = eventType;
            }

            protected virtual void Dispose(bool disposing)
            {
            }

            /// <summary>
            /// After Dispose the weak reference has no target, so Invoke on a disposed subscriber
            /// does nothing and SubscriberObject is null.
            /// </summary>
            public void Dispose()
            {
                EventType = EventType.Default;
                SubscriberObjectReference = new WeakReference<object>(null);
                Dispose(true);
                GC.SuppressFinalize(this);
            }
        }

        #endregion

        #region SubTypes

        /// <summary>
        /// Wraps a Func&lt;Task&gt; that takes no data.
        /// </summary>
        private class Subscriber : BaseSubscriber
        {
            private Func<Task> Func { get; set; }

            public Subscriber(object subscriber, string message, Func<Task> func, EventType eventType) : base(
                subscriber, message, eventType)
            {
                Func = func;
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing) Func = null;
            }

            /// <summary>
            /// Returns a completed task without running anything when the owner is gone; otherwise
            /// runs the handler on the caller's thread and returns its own task.
            /// </summary>
            public override Task Invoke()
            {
                if (!SubscriberObjectReference.TryGetTarget(out var so)) return Task.CompletedTask;
                if (Func == null) throw new ArgumentNullException(nameof(Func));

                // The returned task completes only after the handler finishes on the main thread;
                // if the handler throws, it completes with that exception.
                if (EventType.HasFlag(EventType.OnMainThread))
                {
                    var tcs = new TaskCompletionSource<bool>();

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        try
                        {
                            await Func();
                            tcs.TrySetResult(true);
                        }
                        catch (Exception e)
                        {
                            tcs.TrySetException(e);
                        }
                    });

                    return tcs.Task;
                }

                return Func();
            }
        }

        /// <summary>
        /// Wraps a Func&lt;T, Task&gt;; DataType is set to T so AddSubscribe can check the other
        /// handlers of the message against it.
        /// </summary>
        private class Subscriber<T> : BaseSubscriber
        {
            private Func<T, Task> Func { get; set; }

            public Subscriber(object subscriber, string message, Func<T, Task> func, EventType eventType) : base(
                subscriber, message, eventType)
            {
                Func = func;
                DataType = typeof(T);
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing) Func = null;
            }

            public override Task Invoke<T2>(T2 data)
            {
                if (!SubscriberObjectReference.TryGetTarget(out var so)) return Task.CompletedTask;
                if (Func == null) throw new ArgumentNullException(nameof(Func));
                // The cast through object compiles for any pair of T2 and T and checks the type
                // only at run time.
                return InvokeWithParam<T2>((T)(object)data);
            }

            /// <summary>
            /// With OnMainThread set, posts to the main thread and returns a task that finishes
            /// after the handler has run there; otherwise returns the handler's own task.
            /// </summary>
            private Task InvokeWithParam<T1>(T param)
            {
                if (EventType.HasFlag(EventType.OnMainThread))
                {
                    var tcs = new TaskCompletionSource<bool>();

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        try
                        {
                            await Func(param);
                            tcs.TrySetResult(true);
                        }
                        catch (Exception e)
                        {
                            tcs.TrySetException(e);
                        }
                    });

                    return tcs.Task;
                }

                return Func(param);
            }
        }

        /// <summary>
        /// Wraps a plain Action that takes no data.
        /// </summary>
        private class SubscriberSync : BaseSubscriber
        {
            private Action Action { get; set; }

            public SubscriberSync(object subscriber, string message, Action action, EventType eventType) : base(
                subscriber, message, eventType)
            {
                Action = action;
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing) Action = null;
            }

            public override Task Invoke()
            {
                if (!SubscriberObjectReference.TryGetTarget(out var so)) return Task.CompletedTask;
                if (Action == null) throw new ArgumentNullException(nameof(Action));
                // With OnMainThread the action is only queued, so the completed task returned
                // below neither waits for it nor reports its exceptions.
                if (EventType.HasFlag(EventType.OnMainThread)) Device.BeginInvokeOnMainThread(Action);
                else Action();
                return Task.CompletedTask;
            }
        }

        /// <summary>
        /// Wraps an Action&lt;T&gt;; DataType is T, as in Subscriber&lt;T&gt;.
        /// </summary>
        private class SubscriberSync<T> : BaseSubscriber
        {
            private Action<T> Action { get; set; }

            public SubscriberSync(object subscriber, string message, Action<T> action, EventType eventType) : base(
                subscriber, message, eventType)
            {
                Action = action;
                DataType = typeof(T);
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing) Action = null;
            }

            public override Task Invoke<T2>(T2 data)
            {
                if (!SubscriberObjectReference.TryGetTarget(out var so)) return Task.CompletedTask;
                if (Action == null) throw new ArgumentNullException(nameof(Action));
                // As in Subscriber<T>, the cast fails at run time unless the data is a T.
                InvokeWithParam<T2>((T)(object)data);
                return Task.CompletedTask;
            }

            private void InvokeWithParam<T1>(T param)
            {
                // The lambda captures param so the queued call receives the value that was sent.
                if (EventType.HasFlag(EventType.OnMainThread)) Device.BeginInvokeOnMainThread(() => { Action(param); });
                else Action(param);
            }
        }

        #endregion

        #region Inner type

        /// <summary>
        /// Values are powers of two so flags combine: SingleForSubscriberType | OnMainThread is 6,
        /// and each bit is tested with HasFlag; Default is 0, with no flag set.
        /// </summary>
        [Flags]
        public enum EventType
        {
            /// <summary>
            /// Subscribe to all messages. If invoke many times - run many times.
            /// </summary>
            Default = 0,

            /// <summary>
            /// Subscribe 1 time for message - will unsubscribe all other for this message.
            /// </summary>
            SingleForMessage = 1,

            /// <summary>
            /// Subscribe 1 time for each type of objects.
            /// </summary>
            SingleForSubscriberType = 2,

            /// <summary>
            /// Call action on main Android thread.
            /// </summary>
            OnMainThread = 4,

            /// <summary>
            /// Internal flag. Not for usage
            /// </summary>
            Disposed = 1024
        }

        #endregion
    }
}
