// Stand-in for the UniRx library: only the members this game calls, on System.IObservable<T>.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace UniRx
{
    public struct Unit
    {
        public static readonly Unit Default = new Unit();
    }

    public static class Observable
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
        {
            return source.Subscribe(new AnonymousObserver<T>(onNext, e => throw e, null));
        }

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError)
        {
            return source.Subscribe(new AnonymousObserver<T>(onNext, onError, null));
        }

        public static IObservable<long> Timer(TimeSpan dueTime)
        {
            return Ticks(dueTime, false);
        }

        public static IObservable<long> Interval(TimeSpan period)
        {
            return Ticks(period, true);
        }

        static IObservable<long> Ticks(TimeSpan span, bool repeat)
        {
            return new AnonymousObservable<long>(o =>
            {
                float seconds = (float)span.TotalSeconds, elapsed = 0f;
                long count = 0;
                return EveryFrame(() =>
                {
                    elapsed += Time.deltaTime;
                    if (elapsed < seconds)
                        return true;
                    o.OnNext(count++);
                    elapsed = 0f;
                    if (!repeat)
                        o.OnCompleted();
                    return repeat;
                });
            });
        }

        public static IObservable<T> ObserveOnMainThread<T>(this IObservable<T> source)
        {
            return new AnonymousObservable<T>(o =>
            {
                var s = new Subscription();
                s.Add(source.Subscribe(new AnonymousObserver<T>(
                    x => Engine.Post(() => { if (!s.IsDisposed) o.OnNext(x); }),
                    e => Engine.Post(() => { if (!s.IsDisposed) o.OnError(e); }),
                    () => Engine.Post(() => { if (!s.IsDisposed) o.OnCompleted(); }))));
                return s;
            });
        }

        public static IObservable<T> Timeout<T>(this IObservable<T> source, TimeSpan dueTime)
        {
            return new AnonymousObservable<T>(o =>
            {
                float seconds = (float)dueTime.TotalSeconds, elapsed = 0f;
                bool done = false;
                var s = EveryFrame(() =>
                {
                    if (done)
                        return false;
                    elapsed += Time.deltaTime;
                    if (elapsed < seconds)
                        return true;
                    done = true;
                    o.OnError(new TimeoutException());
                    return false;
                });
                s.Add(source.Subscribe(new AnonymousObserver<T>(
                    x => { if (!done) { elapsed = 0f; o.OnNext(x); } },
                    e => { if (!done) { done = true; o.OnError(e); } },
                    () => { if (!done) { done = true; o.OnCompleted(); } })));
                return s;
            });
        }

        public static IObservable<T> TakeUntilDisable<T>(this IObservable<T> source, Component target)
        {
            return new AnonymousObservable<T>(o =>
            {
                var trigger = target.GetComponent<ObservableDisableTrigger>();
                if (!trigger)
                    trigger = target.gameObject.AddComponent<ObservableDisableTrigger>();
                var s = new Subscription();
                Action stop = () => { s.Dispose(); o.OnCompleted(); };
                trigger.disabled += stop;
                s.Add(new Subscription(() => trigger.disabled -= stop));
                s.Add(source.Subscribe(o));
                return s;
            });
        }

        public static IObservable<TProperty> ObserveEveryValueChanged<TSource, TProperty>(this TSource source, Func<TSource, TProperty> propertySelector) where TSource : class
        {
            return new AnonymousObservable<TProperty>(o =>
            {
                var last = propertySelector(source);
                o.OnNext(last);
                return EveryFrame(() =>
                {
                    if (source is UnityEngine.Object unityObject && !unityObject)
                    {
                        o.OnCompleted();
                        return false;
                    }
                    var value = propertySelector(source);
                    if (!EqualityComparer<TProperty>.Default.Equals(last, value))
                    {
                        last = value;
                        o.OnNext(value);
                    }
                    return true;
                });
            });
        }

        public static IDisposable BindTo(this ReactiveCommand command, Button button)
        {
            var s = new Subscription();
            // Real UniRx ties interactable to the command's CanExecute and removes the click
            // subscription on dispose. Here the button is set interactable once, and the listener
            // stays attached but is ignored after Dispose.
            button.interactable = true;
            button.onClick.AddListener(() => { if (!s.IsDisposed) command.Execute(); });
            return s;
        }

        internal static Subscription EveryFrame(Func<bool> tick)
        {
            var s = new Subscription();
            MainThreadDispatcher.StartCoroutine(Loop(tick, s));
            return s;
        }

        static IEnumerator Loop(Func<bool> tick, Subscription s)
        {
            do
            {
                yield return null;
            }
            while (!s.IsDisposed && tick());
        }
    }

    public sealed class MainThreadDispatcher : MonoBehaviour
    {
        static MainThreadDispatcher instance;

        public static void Post(Action<object> action, object state)
        {
            Engine.Post(() => action(state));
        }

        public new static Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!instance)
            {
                var go = new GameObject("MainThreadDispatcher");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<MainThreadDispatcher>();
            }
            return ((MonoBehaviour)instance).StartCoroutine(routine);
        }
    }

    class ObservableDisableTrigger : MonoBehaviour
    {
        internal event Action disabled;

        void OnDisable()
        {
            if (disabled != null)
                disabled();
        }

        void OnDestroy()
        {
            OnDisable();
        }
    }

    class Subscription : IDisposable
    {
        Action onDispose;
        public bool IsDisposed { get; private set; }

        public Subscription(Action onDispose = null)
        {
            this.onDispose = onDispose;
        }

        public void Add(IDisposable other)
        {
            if (IsDisposed)
                other.Dispose();
            else
                onDispose += other.Dispose;
        }

        public void Dispose()
        {
            if (IsDisposed)
                return;
            IsDisposed = true;
            if (onDispose != null)
                onDispose();
        }
    }

    class AnonymousObservable<T> : IObservable<T>
    {
        readonly Func<IObserver<T>, IDisposable> subscribe;

        public AnonymousObservable(Func<IObserver<T>, IDisposable> subscribe)
        {
            this.subscribe = subscribe;
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            return subscribe(observer);
        }
    }

    class AnonymousObserver<T> : IObserver<T>
    {
        readonly Action<T> onNext;
        readonly Action<Exception> onError;
        readonly Action onCompleted;
        bool stopped;

        public AnonymousObserver(Action<T> onNext, Action<Exception> onError, Action onCompleted)
        {
            this.onNext = onNext;
            this.onError = onError;
            this.onCompleted = onCompleted;
        }

        public void OnNext(T value)
        {
            if (!stopped)
                onNext(value);
        }

        public void OnError(Exception error)
        {
            if (stopped)
                return;
            stopped = true;
            onError(error);
        }

        public void OnCompleted()
        {
            if (stopped)
                return;
            stopped = true;
            if (onCompleted != null)
                onCompleted();
        }
    }
}
