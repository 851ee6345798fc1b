/*
 * Releases what an object holds, using reflection and a registry of tracked disposables. Cleanup
 * runs four steps in order: fields marked with AutoCleanupAttribute, disposables registered
 * through Track for that owner, event handlers of a Control when clearEvents is set, and any
 * Timer, ContextMenuStrip or ImageList fields. Field lookups are cached per runtime type in two
 * concurrent dictionaries. CloseAllOpenForms disposes each form's tracked objects before closing
 * it. ReferenceEqualityComparer keys the tracking dictionary by object identity.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Timer = System.Windows.Forms.Timer;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Belvivex.App.Utilities.Ops
{
    public static class AutoCleanupManager
    {
        // Track IDisposable objects that don't have fields
        private static readonly ConcurrentDictionary<object, List<IDisposable>> _trackedObjects =
            new ConcurrentDictionary<object, List<IDisposable>>(
                ReferenceEqualityComparer.Instance);

        // Cache for performance
        private static readonly ConcurrentDictionary<Type, FieldInfo[]> _fieldCache = new ConcurrentDictionary<Type, FieldInfo[]>();
        /// <summary>
        /// Filled once per type; without DeclaredOnly, inherited non-private fields are scanned
        /// here as well, unlike _fieldCache.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, (FieldInfo[] timers, FieldInfo[] contextMenus, FieldInfo[] imageLists)> _controlFieldCache = new ConcurrentDictionary<Type, (FieldInfo[], FieldInfo[], FieldInfo[])>();

        /// <summary>
        /// A null obj does nothing; an exception escaping one step skips the steps after it without
        /// any report.
        /// </summary>
        public static void Cleanup(object obj, bool clearEvents = false)
        {
            if (obj == null) return;

            try
            {
                // 1. Clean fields with [AutoCleanup]
                CleanupAttributedFields(obj, clearEvents);

                // 2. Clean tracked objects
                CleanupTrackedObjects(obj);

                // 3. Clean common WinForms controls
                if (obj is Control control && clearEvents)
                {
                    ClearAllEvents(control);
                }

                // 4. Clean common control types
                CleanupCommonControlTypes(obj);
            }
            catch (Exception)
            {
                // Silently ignore cleanup errors
            }
        }

        /// <summary>
        /// Only fields declared on the runtime type itself are considered, and the attribute is
        /// read again per field because the cache holds only the FieldInfo.
        /// </summary>
        private static void CleanupAttributedFields(object obj, bool clearEvents)
        {
            var type = obj.GetType();
            var fields = _fieldCache.GetOrAdd(type, t =>
                t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                 .Where(f => f.GetCustomAttribute<AutoCleanupAttribute>() != null)
                 .ToArray());

            if (fields.Length == 0) return;

            foreach (var field in fields)
            {
                try
                {
                    var attr = field.GetCustomAttribute<AutoCleanupAttribute>();
                    if (attr == null) continue;

                    var value = field.GetValue(obj);
                    if (value == null) continue;

                    // Dispose if needed
                    if (attr.DisposeOnCleanup && value is IDisposable disposable)
                    {
                        // Disposal happens before nulling, so the instance is released even when
                        // SetToNull is false.
                        try { disposable.Dispose(); }
                        catch { /* Ignore dispose errors */ }
                    }

                    // Clear events for Control objects
                    if (attr.ClearEvents && clearEvents && value is Control control)
                    {
                        // Handlers are removed only when both the attribute and the caller ask for
                        // it.
                        ClearAllEvents(control);
                    }

                    // Set to null if needed
                    if (attr.SetToNull)
                    {
                        // Nulling does not depend on the value being disposable.
                        try { field.SetValue(obj, null); }
                        catch { /* Ignore set errors */ }
                    }
                }
                catch { /* Skip field on error */ }
            }
        }

        /// <summary>
        /// Eleven event names that ClearAllEvents looks up on each control type.
        /// </summary>
        private static readonly string[] _commonControlEvents = new[]
        {
            ela.jfo.cZ(), ela.jfo.cz(), ela.jfo.DA(), ela.jfo.Da(), ela.jfo.DB(),
            ela.jfo.Db(), ela.jfo.DC(), ela.jfo.Dc(), ela.jfo.DD(), ela.jfo.Dd(),
            ela.jfo.DE()
        };

        /// <summary>
        /// For each name, finds the event and a field holding its delegate, removes every handler
        /// through the event's remove accessor, then nulls the field; events with no such field are
        /// skipped.
        /// </summary>
        private static void ClearAllEvents(Control control)
        {
            if (control == null) return;

            var controlType = control.GetType();

            foreach (var eventName in _commonControlEvents)
            {
                try
                {
                    var eventInfo = controlType.GetEvent(eventName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    if (eventInfo == null) continue;

                    // The field is tried first as the ela.jfo.cy() prefix plus the event name,
                    // then as the bare event name.
                    var fieldInfo = controlType.GetField(ela.jfo.cy() + eventName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) ??
                                    controlType.GetField(eventName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

                    if (fieldInfo == null) continue;

                    if (fieldInfo.GetValue(control) is Delegate handler)
                    {
                        foreach (Delegate singleHandler in handler.GetInvocationList())
                        {
                            try { eventInfo.RemoveEventHandler(control, singleHandler); }
                            catch { /* Ignore remove errors */ }
                        }

                        try { fieldInfo.SetValue(control, null); }
                        catch { /* Ignore set errors */ }
                    }
                }
                catch { /* Ignore event clearing errors */ }
            }
        }

        // Add objects to be cleaned up
        public static void Track(object owner, IDisposable disposable)
        {
            // Null arguments are ignored; the same disposable tracked twice is disposed twice.
            if (owner == null || disposable == null) return;

            var list = _trackedObjects.GetOrAdd(owner, _ => new List<IDisposable>());
            // List<T> is not thread-safe, so adds for the same owner are serialized on the list
            // itself.
            lock (list)
            {
                list.Add(disposable);
            }
        }

        private static void CleanupTrackedObjects(object obj)
        {
            // TryRemove hands the list to one caller only, so a second Cleanup finds nothing, and
            // the dictionary no longer holds a strong reference to the owner.
            if (_trackedObjects.TryRemove(obj, out var disposables))
            {
                foreach (var disposable in disposables)
                {
                    try { disposable.Dispose(); }
                    catch { /* Ignore dispose errors */ }
                }
            }
        }

        private static void CleanupCommonControlTypes(object obj)
        {
            var type = obj.GetType();
            // Three arrays are built from a single scan of the type's fields and reused for later
            // instances of the same type.
            var (timers, contextMenus, imageLists) = _controlFieldCache.GetOrAdd(type, t =>
            {
                var allFields = t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

                var timers = allFields
                    .Where(f => typeof(Timer).IsAssignableFrom(f.FieldType))
                    .ToArray();

                var contextMenus = allFields
                    .Where(f => typeof(ContextMenuStrip).IsAssignableFrom(f.FieldType))
                    .ToArray();

                var imageLists = allFields
                    .Where(f => typeof(ImageList).IsAssignableFrom(f.FieldType))
                    .ToArray();

                return (timers, contextMenus, imageLists);
            });

            // Clean up timers
            foreach (var field in timers)
            {
                try
                {
                    if (field.GetValue(obj) is Timer timer)
                    {
                        // The timer is stopped before disposal so no further Tick runs.
                        timer.Stop();
                        timer.Dispose();
                        try { field.SetValue(obj, null); }
                        catch { /* ignore */ }
                    }
                }
                catch { /* Ignore timer cleanup errors */ }
            }

            // Clean up context menus
            foreach (var field in contextMenus)
            {
                try
                {
                    if (field.GetValue(obj) is ContextMenuStrip menu)
                    {
                        // Items are cleared before the menu is disposed, and the field is then
                        // nulled.
                        menu.Items.Clear();
                        menu.Dispose();
                        try { field.SetValue(obj, null); }
                        catch { /* ignore */ }
                    }
                }
                catch { /* Ignore menu cleanup errors */ }
            }

            // Clean up image lists
            foreach (var field in imageLists)
            {
                try
                {
                    if (field.GetValue(obj) is ImageList imageList)
                    {
                        // Images are cleared before the list is disposed, and the field is then
                        // nulled.
                        imageList.Images.Clear();
                        imageList.Dispose();
                        try { field.SetValue(obj, null); }
                        catch { /* ignore */ }
                    }
                }
                catch { /* Ignore image list cleanup errors */ }
            }
        }

        /// <summary>
        /// Takes a snapshot of visible, undisposed forms other than excludeForm, and handles them
        /// at most four at a time; Parallel.ForEach returns only after every iteration finishes.
        /// </summary>
        public static void CloseAllOpenForms(Form excludeForm = null)
        {
            var openForms = Application.OpenForms.Cast<Form>()
                .Where(f => f != excludeForm && !f.IsDisposed && f.Visible)
                .ToList();

            if (openForms.Count == 0) return;

            Parallel.ForEach(
                openForms,
                new ParallelOptions { MaxDegreeOfParallelism = 4 },
                form =>
                {
                    try
                    {
                        // Skip forms embedded in TabHost
                        if (excludeForm != null)
                        {
                            try
                            {
                                // Forms whose parent or grandparent is a TabHost are left open,
                                // but only when excludeForm is given.
                                if (form.Parent is Controls.TabHost || form.Parent?.Parent is Controls.TabHost)
                                    return;
                            }
                            catch { /* Ignore parent lookup errors */ }
                        }

                        if (form.IsDisposed) return;

                        // Dispose the form's tracked objects first to unblock background worker threads
                        // before calling Close which might block the UI thread
                        CleanupTrackedObjects(form);

                        if (form.Modal)
                        {
                            // Setting DialogResult on a modal form ends its ShowDialog with
                            // Cancel.
                            form.DialogResult = DialogResult.Cancel;
                        }

                        // Worker threads from Parallel.ForEach usually are not the form's thread,
                        // so Close is queued with BeginInvoke without waiting for it.
                        if (form.InvokeRequired)
                        {
                            form.BeginInvoke(new Action(() =>
                            {
                                // Close the form on the UI thread asynchronously
                                try { form.Close(); }
                                catch { /* Ignore close errors */ }
                            }));
                        }
                        else
                        {
                            try { form.Close(); }
                            catch { /* Ignore close errors */ }
                        }
                    }
                    catch (ObjectDisposedException) { /* Form already being disposed */ }
                    catch (Exception)
                    {
                        // Silently ignore other errors
                    }
                });
        }
    }

    // Simple reference equality comparer so the dictionary does not depend
    // on Equals/GetHashCode being correct
    internal sealed class ReferenceEqualityComparer : IEqualityComparer<object>
    {
        /// <summary>
        /// Compares identity only, ignoring any Equals override on the key's type.
        /// </summary>
        public new bool Equals(object x, object y) => ReferenceEquals(x, y);
        /// <summary>
        /// RuntimeHelpers.GetHashCode gives the identity hash even when the type overrides
        /// GetHashCode.
        /// </summary>
        public int GetHashCode(object obj) => RuntimeHelpers.GetHashCode(obj);

        /// <summary>
        /// Stateless and shared; inside this namespace this type is chosen over the
        /// System.Collections.Generic type of the same name, because the enclosing namespace is
        /// searched before using directives.
        /// </summary>
        public static readonly ReferenceEqualityComparer Instance = new ReferenceEqualityComparer();
    }
}
