using System.Threading;
using Xunit;

namespace Belvivex.App.Tests;

/// <summary>Runs window code on one STA thread with a Windows Forms message loop (X display from xvfb-run).</summary>
internal static class Ui
{
    public static void Run(Action action)
    {
        Exception? error = null;
        var thread = new Thread(() =>
        {
            try
            {
                // Mono's WindowsFormsSynchronizationContext posts through one static control made on the first
                // thread that used it; after that thread ends, awaited continuations of a later Run never come
                // back. Each Run therefore posts through a control of its own thread.
                WindowsFormsSynchronizationContext.AutoInstall = false;
                SynchronizationContext.SetSynchronizationContext(new ThreadContext());
                action();
            }
            catch (Exception ex)
            {
                error = ex;
            }
        });
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
        thread.Join();
        if (error != null)
        {
            throw new Exception("UI thread: " + error.Message, error);
        }
    }

    private sealed class ThreadContext : SynchronizationContext
    {
        private readonly Control _marshal;

        public ThreadContext()
        {
            _marshal = new Control();
            _marshal.CreateControl();
        }

        private ThreadContext(Control marshal) => _marshal = marshal;

        public override void Post(SendOrPostCallback d, object? state) => _marshal.BeginInvoke(d, new[] { state });

        public override void Send(SendOrPostCallback d, object? state) => _marshal.Invoke(d, new[] { state });

        // A copy, not this instance: an execution context restored on a pool thread (a timer's or a cancellation
        // callback's) then differs from the awaiter's, so the continuation is posted to this thread, not run inline
        // there (inline, window code ran on the pool thread and corrupted libgdiplus' heap).
        public override SynchronizationContext CreateCopy() => new ThreadContext(_marshal);
    }

    /// <summary>Pumps the message loop (awaited continuations run here) until the condition holds or the time is up.</summary>
    public static bool PumpUntil(Func<bool> condition, int timeoutMs = 20000)
    {
        var end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
        while (DateTime.UtcNow < end)
        {
            Application.DoEvents();
            if (condition())
            {
                return true;
            }
            Thread.Sleep(20);
        }
        Application.DoEvents();
        return condition();
    }

    /// <summary>Waits for a task started on this thread while the message loop keeps running.</summary>
    public static void Wait(Task task, int timeoutMs = 60000)
    {
        Assert.True(PumpUntil(() => task.IsCompleted, timeoutMs), "timed out");
        task.GetAwaiter().GetResult();
    }

    public static IEnumerable<Control> Descendants(Control root)
    {
        foreach (Control child in root.Controls)
        {
            yield return child;
            foreach (var inner in Descendants(child))
            {
                yield return inner;
            }
        }
    }

    /// <summary>A method of the target's type or of a base type (a private one of a base form included).</summary>
    public static object? Call(object target, string method, params object?[] args) =>
        Member(target.GetType(), t => t.GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public))
            .Invoke(target, args);

    /// <summary>A field of the target's type or of a base type (a private one of a base form included).</summary>
    public static T Field<T>(object target, string name) =>
        (T)Member(target.GetType(), t => t.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public))
            .GetValue(target)!;

    private static TMember Member<TMember>(Type type, Func<Type, TMember?> find) where TMember : class =>
        find(type) ?? Member(type.BaseType!, find);

    /// <summary>
    /// Some designers (stock document, inventory shift, cheques) give their date boxes a hidden-string mask, which (each
    /// ela.jfo member returns its own name) takes no date; the test gives them the date mask the program's other date
    /// boxes carry, before the form loads, so that the rest of the job runs.
    /// </summary>
    public static T DateMask<T>(T form, params string[] boxes) where T : Form
    {
        foreach (var box in boxes) Field<MaskedTextBox>(form, box).Mask = "0000/00/00";
        return form;
    }
}
