// Stand-in for UniRx's ObservableWWW: fetches off the frame loop and delivers the result on it.
using System;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

namespace UniRx
{
    public static class ObservableWWW
    {
        static readonly HttpClient client = new HttpClient();

        public static IObservable<string> Get(string url)
        {
            return new AnonymousObservable<string>(o =>
            {
                var s = new Subscription();
                Task.Run(() => client.GetStringAsync(url)).ContinueWith(t => Engine.Post(() =>
                {
                    if (s.IsDisposed)
                        return;
                    // Failures reach OnError as HttpClient's own exception, whereas UniRx's
                    // ObservableWWW raises its WWWErrorException.
                    if (t.IsFaulted)
                        o.OnError(t.Exception.GetBaseException());
                    else
                    {
                        o.OnNext(t.Result);
                        o.OnCompleted();
                    }
                }));
                return s;
            });
        }

        public static IObservable<WWW> GetWWW(string url)
        {
            return new AnonymousObservable<WWW>(o =>
            {
                var www = new WWW(url);
                return Observable.EveryFrame(() =>
                {
                    if (!www.isDone)
                        return true;
                    if (string.IsNullOrEmpty(www.error))
                    {
                        o.OnNext(www);
                        o.OnCompleted();
                    }
                    else
                        o.OnError(new Exception(www.error));
                    return false;
                });
            });
        }
    }
}
