/*
 * Keeps the static state that hooked methods consult through handleCall. A test queues call cases
 * with addCallCase. Inside a Record scope, each hooked call takes the next queued case, binds it
 * to that method and its arguments, and moves it to the recorded list. Inside a Replay scope, a
 * hooked call is matched against the recorded cases and counted, and verifyExpectation checks
 * those counts afterwards. Outside both scopes, or when nothing matches, the real method body
 * runs.
 */
using System;
using System.Collections.Generic;

namespace Dictaphone.Core
{
    public static class Controller
    {
        enum Mode
        {
            None,
            Record,
            Replay
        }

        /// <summary>
        /// Storing the old mode and restoring it on Dispose lets scopes nest, so Replay opened
        /// inside Record returns to Record when it ends.
        /// </summary>
        class ModeScope : IDisposable
        {
            Mode previous;

            public ModeScope(Mode m)
            {
                previous = mode;
                mode = m;
            }

            public void Dispose()
            {
                mode = previous;
            }
        }

        class CallCase
        {
            public IAction action;
            public IParamConstraints paramConstraints;
            public IRepeatConstraint repeatConstraint;
            public string method;
            public int calls;
        }

        static Mode mode = Mode.None;
        static Queue<CallCase> queued = new Queue<CallCase>();
        static List<CallCase> recorded = new List<CallCase>();

        /// <summary>
        /// Each get opens a new scope and switches the mode at once, so the getter belongs in a
        /// using block.
        /// </summary>
        public static IDisposable Record
        {
            get { return new ModeScope(Mode.Record); }
        }

        public static IDisposable Replay
        {
            get { return new ModeScope(Mode.Replay); }
        }

        public static void addCallCase(IAction action, IParamConstraints paramConstraints, IRepeatConstraint repeatConstraint)
        {
            queued.Enqueue(new CallCase { action = action, paramConstraints = paramConstraints, repeatConstraint = repeatConstraint });
        }

        public static bool verifyExpectation()
        {
            foreach (CallCase c in recorded)
            {
                // Only Replay calls are counted, so a case without a repeat constraint that was
                // only recorded fails here.
                if (c.repeatConstraint == null ? c.calls < 1 : !c.repeatConstraint.isMet(c.calls))
                    return false;
            }
            return true;
        }

        public static void clearExpectation()
        {
            queued.Clear();
            recorded.Clear();
        }

        // Called first by every hooked method. True when the call is handled: the method then returns result at once.
        public static bool handleCall(string method, object target, object[] args, out object result)
        {
            result = null;
            CallCase c = null;
            if (mode == Mode.Record && queued.Count > 0)
            {
                c = queued.Dequeue();
                c.method = method;
                if (c.paramConstraints == null)
                    c.paramConstraints = constraintsOf(target, args);
                recorded.Add(c);
            }
            else if (mode == Mode.Replay)
            {
                Predicate<CallCase> matches = k => k.method == method && k.paramConstraints.check(target, args);
                Predicate<CallCase> allowsOneMore = k => k.repeatConstraint == null || k.repeatConstraint.allows(k.calls + 1);
                // A matching case that still allows one more call is preferred, so two Once cases
                // for the same call answer in queue order. When every match is used up, the first
                // match is taken only to raise the error below.
                c = recorded.Find(k => matches(k) && allowsOneMore(k)) ?? recorded.Find(matches);
                if (c == null)
                    return false;
                if (!allowsOneMore(c))
                    throw new InvalidOperationException("Unexpected call of " + method + ": its repeat constraint is already met");
                c.calls++;
            }
            // A case with no action lets the real method run, even though in Replay it has already
            // been counted.
            if (c == null || c.action == null)
                return false;
            result = c.action.execute();
            return true;
        }

        static IParamConstraints constraintsOf(object target, object[] args)
        {
            IParamChecker[] checkers = new IParamChecker[args.Length + 1];
            checkers[0] = new ObjRefChecker();
            checkers[0].setVal(target);
            for (int i = 0; i < args.Length; i++)
            {
                checkers[i + 1] = new ObjChecker();
                checkers[i + 1].setVal(args[i]);
            }
            return new SimpleParamConstraints(checkers);
        }
    }
}
