// Stand-in for UniRx's ReactiveProperty and ReactiveCommand: only the members this game calls.
using System;
using System.Collections.Generic;

namespace UniRx
{
    public class ReactiveProperty<T> : IObservable<T>
    {
        T value;
        readonly Observers<T> observers = new Observers<T>();

        public ReactiveProperty()
        {
        }

        public ReactiveProperty(T initialValue)
        {
            value = initialValue;
        }

        public T Value
        {
            get { return value; }
            set
            {
                if (EqualityComparer<T>.Default.Equals(this.value, value))
                    return;
                this.value = value;
                observers.OnNext(value);
            }
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            observer.OnNext(value);
            return observers.Add(observer);
        }
    }

    public class ReactiveCommand : IObservable<Unit>
    {
        readonly Observers<Unit> observers = new Observers<Unit>();

        /// <summary>
        /// The real ReactiveCommand has CanExecute and ignores Execute while it is false; this one
        /// has no such gate and always emits.
        /// </summary>
        public void Execute()
        {
            observers.OnNext(Unit.Default);
        }

        public IDisposable Subscribe(IObserver<Unit> observer)
        {
            return observers.Add(observer);
        }
    }

    class Observers<T>
    {
        readonly List<IObserver<T>> list = new List<IObserver<T>>();

        public IDisposable Add(IObserver<T> observer)
        {
            list.Add(observer);
            return new Subscription(() => list.Remove(observer));
        }

        public void OnNext(T value)
        {
            foreach (var observer in list.ToArray())
                observer.OnNext(value);
        }
    }
}
