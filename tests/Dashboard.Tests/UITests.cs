/*
 * Checks the fault-display rules of NotificationHandler and ExceptionsHandler, and how TraceEntry
 * reads back lines written by TraceWriter. Calls<T> is a RealProxy that records every call on an
 * interface and returns scripted or default results. It provides the message box factory and
 * overflow handler installed on the shared Factory.Instance, and CreateHandler swaps in a helpers
 * factory only while the handler is constructed. Capture collects the text TraceWriter sends to
 * Trace.Listeners so it can be parsed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Exceptions;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.TraceListeners;
using DORLATO.Dashboard.UI.Helpers;
using Xunit;
using Factory = DORLATO.DashBoard.Core.Factory;
using MultipleExceptions = DORLATO.DashBoard.Core.Exceptions.MultipleExceptions;
using TraceWriter = DORLATO.Dashboard.Core.TraceWriter;

namespace Dashboard.Tests
{
    // UI and TraceListeners are WPF; only what loads no WPF type runs here: the rules that choose how
    // a fault is shown (the dialog path, the windows being the client's message box factory) and the
    // parsing of traced lines by the trace viewer. The input rules are ValidationRules, which Mono
    // cannot load.
    public class UITests
    {
        [Fact]
        public void FaultIsWarnedByItsInnerCauseAndOnlyForeignShownFaultsCountTowardOverflow()
        {
            var overflow = new Calls<IOverflowHandler>();
            var boxes = new Calls<IMsgBoxFactory>();
            Factory.Instance.MsgBoxFactory = boxes.Object;
            NotificationHandler handler = CreateHandler(overflow);

            var cause = new SerialPortException();
            // The wrapped SerialPortException is what gets warned, not the
            // TargetInvocationException around it.
            handler.Handle(null, "group", new TargetInvocationException(cause), ShowType.ShowDepends);
            handler.Handle(null, "group", new TimeoutException(), ShowType.ShowDepends);
            // Args gives the last Warn call, so seeing cause here shows the TimeoutException
            // produced no Warn.
            Assert.Equal(new object[] { null, "Warn", cause }, boxes.Args("Warn"));
            Assert.Equal(0, overflow.Count("Signal"));

            // The ExceptionShowing handler replaces the element to show; Warn then receives the
            // replacement as its third argument.
            handler.ExceptionShowing += (s, e) => { e.Element = "decorated"; e.Handled = true; };
            handler.Handle(null, "group", new InvalidOperationException("foreign"), ShowType.Dialog);
            Assert.Equal("decorated", boxes.Args("Warn")[2]);
            // A foreign exception shown as a dialog is the first fault here to count toward
            // overflow.
            Assert.Equal(1, overflow.Count("Signal"));
        }

        [Fact]
        public void ShowTypeFollowsTheKindOfFault()
        {
            NotificationHandler handler = CreateHandler(new Calls<IOverflowHandler>());
            Assert.Equal(ShowType.Shut, handler.GetExceptionShowType(new ObjectDisposedException("x")));
            Assert.Equal(ShowType.Popup, handler.GetExceptionShowType(new InvalidOperationException()));
            Assert.Equal(ShowType.Popup, handler.GetExceptionShowType(new UpdateException("x")));
            Assert.Equal(ShowType.Popup, handler.GetExceptionShowType(new PopupException("x")));
            // SimGeneralException goes to a popup, while SimFailureException below goes to a
            // dialog.
            Assert.Equal(ShowType.Popup, handler.GetExceptionShowType(new SimGeneralException("priority 1")));
            Assert.Equal(ShowType.Dialog, handler.GetExceptionShowType(new SerialPortException()));
            Assert.Equal(ShowType.Dialog, handler.GetExceptionShowType(new SimFailureException()));
            Assert.Equal(ShowType.Dialog, handler.GetExceptionShowType(new MultipleExceptions("x")));
        }

        [Fact]
        public void MultipleExceptionsShowTheirCauseWhenAllAlikeAndThemselvesOtherwise()
        {
            var first = new InvalidOperationException("same");
            // Unwraps the TargetInvocationException; both inner faults have the same type and
            // message, so the first is shown.
            Assert.Same(first, ExceptionsHandler.ExtractExceptionToShow(new TargetInvocationException(Multiple(first, new InvalidOperationException("same")))));

            // With the same message but different types, the collection itself is shown.
            MultipleExceptions mixed = Multiple(first, new ArgumentException("same"));
            Assert.Same(mixed, ExceptionsHandler.ExtractExceptionToShow(mixed));
            // A collection with one entry, nested inside another, resolves to that entry.
            Assert.Same(first, ExceptionsHandler.ExtractExceptionToShow(Multiple(Multiple(first))));
            // An empty collection gives null.
            Assert.Null(ExceptionsHandler.ExtractExceptionToShow(Multiple()));
        }

        [Fact]
        public void TracedLineIsReadBackUnderItsSwitch()
        {
            var traced = new BooleanSwitch("UITestsSwitch", "") { Enabled = true };
            var lines = new List<string>();
            var listener = new Capture(lines);
            // Trace.Listeners is global; the listener is removed in finally so later tests do not
            // write into lines.
            Trace.Listeners.Add(listener);
            try
            {
                TraceWriter.WriteLine(TraceWriterLevel.Warning, traced, "modem found");
            }
            finally
            {
                Trace.Listeners.Remove(listener);
            }

            // Other code tracing at the same time may add entries too, so the one with the message
            // is picked out.
            TraceEntry entry = TraceEntry.Parse(lines.Find(l => l.Contains("modem found")));
            Assert.Equal("UITestsSwitch", entry.Category.Name);
            // The parsed message keeps a prefix before the text, so only its end is checked.
            Assert.EndsWith(": modem found", entry.Message);
            Assert.InRange(entry.TimeOfDay, DateTime.Now.TimeOfDay - TimeSpan.FromMinutes(1), DateTime.Now.TimeOfDay);

            // A line not in TraceWriter's format parses with no category name and the whole line
            // as message.
            TraceEntry free = TraceEntry.Parse("written by someone else");
            Assert.Null(free.Category.Name);
            Assert.Equal("written by someone else", free.Message);
        }

        private static NotificationHandler CreateHandler(Calls<IOverflowHandler> overflow)
        {
            // The helpers factory is replaced only for the constructor, where the handler obtains
            // its overflow handler through CreateOverflowHandler, and is restored in finally.
            var previous = Factory.Instance.Helpers;
            Factory.Instance.Helpers = new Calls<IHelpersFactory>().On("CreateOverflowHandler", a => overflow.Object).Object;
            try
            {
                return new NotificationHandler();
            }
            finally
            {
                Factory.Instance.Helpers = previous;
            }
        }

        private static MultipleExceptions Multiple(params Exception[] exceptions)
        {
            var multiple = new MultipleExceptions("header");
            foreach (Exception e in exceptions)
            {
                multiple.Exceptions.Add(e);
            }

            return multiple;
        }

        /// <summary>
        /// Collects each written piece as its own entry under a lock, since tracing may come from
        /// several threads.
        /// </summary>
        private sealed class Capture : TraceListener
        {
            private readonly List<string> _lines;

            public Capture(List<string> lines) { _lines = lines; }

            public override void Write(string message) { lock (_lines) _lines.Add(message); }

            public override void WriteLine(string message) { Write(message); }
        }

        /// <summary>
        /// Stand-in for an interface: records each call, runs the answer given for its method name
        /// or gives the default value of its type.
        /// </summary>
        private sealed class Calls<T> : RealProxy
        {
            /// <summary>
            /// Answers are keyed by method name alone, so overloads share one answer.
            /// </summary>
            private readonly Dictionary<string, Func<object[], object>> _answers = new Dictionary<string, Func<object[], object>>();
            /// <summary>
            /// Records every call in order with its arguments, for Count and Args to read.
            /// </summary>
            private readonly List<KeyValuePair<string, object[]>> _calls = new List<KeyValuePair<string, object[]>>();
            private readonly T _object;

            /// <summary>
            /// The transparent proxy routes every call on T to Invoke; RealProxy needs T to be an
            /// interface or a MarshalByRefObject type.
            /// </summary>
            public Calls() : base(typeof(T)) { _object = (T)GetTransparentProxy(); }

            public T Object { get { return _object; } }

            public Calls<T> On(string method, Func<object[], object> answer) { _answers[method] = answer; return this; }

            public int Count(string method) { return _calls.FindAll(c => c.Key == method).Count; }

            /// <summary>
            /// Returns the arguments of the latest call to method, or null when it was never
            /// called.
            /// </summary>
            public object[] Args(string method) { return _calls.FindLast(c => c.Key == method).Value; }

            public override IMessage Invoke(IMessage message)
            {
                var call = (IMethodCallMessage)message;
                var method = (MethodInfo)call.MethodBase;
                _calls.Add(new KeyValuePair<string, object[]>(method.Name, call.Args));
                Func<object[], object> answer;
                // A scripted answer wins; otherwise value-type returns get their default, and void
                // or reference returns get null.
                object result = _answers.TryGetValue(method.Name, out answer) ? answer(call.Args)
                    : method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null;
                // The result is handed back with no out arguments and with the caller's call
                // context.
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }
    }
}
