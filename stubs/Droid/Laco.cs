// Stand-in for Android's main thread (its Looper): one thread runs the posted work in order, and is the
// SynchronizationContext the app's awaits come back to.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace eSocial.Droid
{
    sealed class Laco : SynchronizationContext, IObserver<DiagnosticListener>, IObserver<System.Collections.Generic.KeyValuePair<string, object>>
    {
        readonly BlockingCollection<Action> fila = new BlockingCollection<Action>();
        readonly Thread thread;
        int pendentes, operacoes, http;
        long ultimaAtividade = Environment.TickCount64;
        IDisposable assinatura;

        /// <summary>Runs on the loop after each piece of work (the renderer's part); an exception thrown by the work ends the loop.</summary>
        public Action AposPasso;
        public Action<Exception> AoFalhar;
        public TimeSpan Limite = TimeSpan.FromSeconds(30);

        public Laco()
        {
            assinatura = DiagnosticListener.AllListeners.Subscribe(this);
            // As a background thread it does not keep the process alive, unlike Android's main
            // thread, which the process runs on.
            thread = new Thread(Rodar) { IsBackground = true, Name = "main" };
            thread.Start();
        }

        public bool NaThread => Thread.CurrentThread == thread;

        void Rodar()
        {
            SetSynchronizationContext(this);
            foreach (var acao in fila.GetConsumingEnumerable())
            {
                try
                {
                    acao();
                    AposPasso?.Invoke();
                }
                catch (Exception e)
                {
                    // On Android an uncaught exception on the main thread ends the process. Here
                    // the loop only stops taking new work and passes the exception to AoFalhar,
                    // and work already queued still runs.
                    fila.CompleteAdding();
                    AoFalhar?.Invoke(e);
                }
                Interlocked.Decrement(ref pendentes);
                Tocar();
            }
        }

        void Tocar() => Interlocked.Exchange(ref ultimaAtividade, Environment.TickCount64);

        public override void Post(SendOrPostCallback d, object state) => Postar(() => d(state));

        public void Postar(Action acao)
        {
            Interlocked.Increment(ref pendentes);
            Tocar();
            if (!fila.TryAdd(acao))
                Interlocked.Decrement(ref pendentes);
        }

        /// <summary>Runs the work on the loop and waits for it; its exception is thrown here.</summary>
        public override void Send(SendOrPostCallback d, object state)
        {
            if (NaThread)
            {
                d(state);
                return;
            }
            ExceptionDispatchInfo erro = null;
            using (var feito = new ManualResetEventSlim())
            {
                Postar(() =>
                {
                    try { d(state); }
                    catch (Exception e) { erro = ExceptionDispatchInfo.Capture(e); }
                    finally { feito.Set(); }
                });
                var fim = Environment.TickCount64 + (long)Limite.TotalMilliseconds;
                while (!feito.Wait(100))
                    if (fila.IsAddingCompleted && Volatile.Read(ref pendentes) <= 0)
                        throw new InvalidOperationException("the app is no longer running");
                    else if (Environment.TickCount64 > fim)
                        throw new TimeoutException("the main thread has been busy for " + Limite.TotalSeconds + " s");
            }
            erro?.Throw();
        }

        public T Send<T>(Func<T> f)
        {
            T r = default;
            Send(_ => r = f(), null);
            return r;
        }

        /// <summary>
        /// The base SynchronizationContext returns a new plain context here; this returns the same
        /// instance, so every copy still posts to this loop.
        /// </summary>
        public override SynchronizationContext CreateCopy() => this;
        public override void OperationStarted() => Interlocked.Increment(ref operacoes);
        public override void OperationCompleted()
        {
            Interlocked.Decrement(ref operacoes);
            Tocar();
        }

        /// <summary>
        /// Waits until the app has settled: no posted work, no HTTP request in flight, no async method still
        /// running unless the app waits for the user, and nothing happened for a short while.
        /// </summary>
        public bool Assentar(Func<bool> esperaUsuario, TimeSpan limite)
        {
            var fim = Environment.TickCount64 + (long)limite.TotalMilliseconds;
            while (Environment.TickCount64 < fim && !fila.IsAddingCompleted)
            {
                if (Volatile.Read(ref pendentes) == 0 && Volatile.Read(ref http) == 0
                    && (Volatile.Read(ref operacoes) == 0 || esperaUsuario())
                    && Environment.TickCount64 - Interlocked.Read(ref ultimaAtividade) >= 150)
                    return true;
                Thread.Sleep(10);
            }
            return fila.IsAddingCompleted;
        }

        public string Estado => Volatile.Read(ref pendentes) + " posted, " + Volatile.Read(ref operacoes) + " async running, " + Volatile.Read(ref http) + " requests";

        public void Parar()
        {
            fila.CompleteAdding();
            assinatura?.Dispose();
        }

        // HttpClient reports each request through the "HttpHandlerDiagnosticListener" listener.
        void IObserver<DiagnosticListener>.OnNext(DiagnosticListener listener)
        {
            if (listener.Name == "HttpHandlerDiagnosticListener")
                listener.Subscribe(this, (nome, a, b) => nome == "System.Net.Http.Request" || nome == "System.Net.Http.Response");
        }

        void IObserver<System.Collections.Generic.KeyValuePair<string, object>>.OnNext(System.Collections.Generic.KeyValuePair<string, object> evento)
        {
            Interlocked.Add(ref http, evento.Key == "System.Net.Http.Request" ? 1 : -1);
            Tocar();
        }

        void IObserver<DiagnosticListener>.OnCompleted() { }
        void IObserver<DiagnosticListener>.OnError(Exception error) { }
        void IObserver<System.Collections.Generic.KeyValuePair<string, object>>.OnCompleted() { }
        void IObserver<System.Collections.Generic.KeyValuePair<string, object>>.OnError(Exception error) { }
    }
}
