// Stands in for the platform's UI thread: one thread runs every posted piece of work in turn,
// as the UI thread of a phone or desktop would (IDispatcher, its timers, and the
// SynchronizationContext that brings awaits back to that thread).
using System.Collections.Concurrent;
using Microsoft.Maui.Dispatching;

namespace MauiHost;

public sealed class HostDispatcher : IDispatcher, IDispatcherProvider
{
    readonly BlockingCollection<Action> _queue = new();
    readonly Thread _thread;
    long _lastActivity = Environment.TickCount64;

    public HostDispatcher(Thread uiThread) => _thread = uiThread;

    public static HostDispatcher Current { get; private set; }

    public static HostDispatcher Install()
    {
        Current = new HostDispatcher(Thread.CurrentThread);
        DispatcherProvider.SetCurrent(Current);
        SynchronizationContext.SetSynchronizationContext(new HostSynchronizationContext(Current));
        return Current;
    }

    /// <summary>Milliseconds since the UI thread last ran something.</summary>
    public long IdleFor => Environment.TickCount64 - Interlocked.Read(ref _lastActivity);

    public IDispatcher GetForCurrentThread() => Thread.CurrentThread == _thread ? this : null;

    public bool IsDispatchRequired => Thread.CurrentThread != _thread;

    public bool Dispatch(Action action)
    {
        Interlocked.Exchange(ref _lastActivity, Environment.TickCount64);
        _queue.Add(action);
        return true;
    }

    public bool DispatchDelayed(TimeSpan delay, Action action)
    {
        Task.Delay(delay).ContinueWith(_ => Dispatch(action));
        return true;
    }

    public IDispatcherTimer CreateTimer() => new HostTimer(this);

    /// <summary>Runs the posted work on the calling (UI) thread until the queue is closed.</summary>
    public void Run()
    {
        foreach (var action in _queue.GetConsumingEnumerable())
        {
            try
            {
                // An exception thrown by posted work is printed, and the loop goes on to the next
                // item. On a platform UI thread, an unhandled exception ends the app.
                action();
            }
            catch (Exception ex)
            {
                Console.WriteLine($"[hôte] exception non gérée sur le fil d'interface : {ex}");
            }
            Interlocked.Exchange(ref _lastActivity, Environment.TickCount64);
        }
    }

    public void Stop() => _queue.CompleteAdding();

    sealed class HostSynchronizationContext(HostDispatcher dispatcher) : SynchronizationContext
    {
        public override void Post(SendOrPostCallback d, object state) => dispatcher.Dispatch(() => d(state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (!dispatcher.IsDispatchRequired) { d(state); return; }
            using var done = new ManualResetEventSlim();
            dispatcher.Dispatch(() => { try { d(state); } finally { done.Set(); } });
            done.Wait();
        }

        public override SynchronizationContext CreateCopy() => this;
    }

    sealed class HostTimer(HostDispatcher dispatcher) : IDispatcherTimer
    {
        Timer _timer;

        public TimeSpan Interval { get; set; }
        public bool IsRepeating { get; set; } = true;
        public bool IsRunning => _timer != null;
        public event EventHandler Tick;

        public void Start()
        {
            Stop();
            _timer = new Timer(_ => dispatcher.Dispatch(() =>
            {
                if (!IsRunning) return;
                if (!IsRepeating) Stop();
                Tick?.Invoke(this, EventArgs.Empty);
            }), null, Interval, IsRepeating ? Interval : Timeout.InfiniteTimeSpan);
        }

        public void Stop()
        {
            _timer?.Dispose();
            _timer = null;
        }
    }
}
