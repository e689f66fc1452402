/*
 * xUnit tests that drive the Controller through hooked methods of Sample and Point, so they hold
 * only once this assembly has been rewritten by the weaver. Each Controller test clears the shared
 * expectation, queues cases, consumes them in a Record scope, then checks Replay matching and
 * verifyExpectation. Another test runs a separate HelloWorld program and searches its console
 * output.
 */
using System;
using System.IO;
using System.Reflection;
using Dictaphone.Core;
using Xunit;

// The tests share the Controller's static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UT.Dictaphone.Tests
{
    class Sample
    {
        public int next(int i)
        {
            return i + 1;
        }

        public static void swap(ref int a, out string b)
        {
            b = "swapped";
        }

        public static T echo<T>(T value)
        {
            return value;
        }

        /// <summary>
        /// This method stays unhooked because ReadOnlySpan is a ref struct, so the real length
        /// comes back below.
        /// </summary>
        public static int length(ReadOnlySpan<char> s)
        {
            return s.Length;
        }

        /// <summary>
        /// This method stays unhooked because of its by-ref return.
        /// </summary>
        public static ref int first(int[] a)
        {
            return ref a[0];
        }
    }

    struct Point
    {
        public int x;

        public int getX()
        {
            return x;
        }
    }

    public class ControllerTests
    {
        [Fact]
        public void helloWorldPassesEveryCase()
        {
            StringWriter output = new StringWriter();
            TextWriter stdout = Console.Out;
            Console.SetOut(output);
            // With empty input, any console read reaches the end at once instead of waiting.
            Console.SetIn(new StringReader(""));
            try
            {
                Assembly.Load("UT.Dictaphone.HelloWorld").EntryPoint.Invoke(null, new object[] { new string[0] });
            }
            finally
            {
                // Restored in finally so later output reaches the real console even if the entry
                // point throws.
                Console.SetOut(stdout);
            }
            for (int i = 1; i <= 4; i++)
                Assert.Contains(" >>>> testCase" + i + " Pass <<<< ", output.ToString());
            Assert.Contains(" >>>> Everything ok <<<< ", output.ToString());
        }

        [Fact]
        public void onceNeverReplayedIsNotMet()
        {
            Controller.clearExpectation();
            Controller.addCallCase(new SimpleRetAction(7), null, new Once());
            Sample s = new Sample();
            using (Controller.Record)
            {
                // The action answers during Record too, but calls stays zero, so Once.isMet(0)
                // fails.
                Assert.Equal(7, s.next(1));
            }
            Assert.False(Controller.verifyExpectation());
        }

        [Fact]
        public void onceCasesOfTheSameCallReplayInTurn()
        {
            Controller.clearExpectation();
            Controller.addCallCase(new SimpleRetAction(7), null, new Once());
            Controller.addCallCase(new SimpleRetAction(8), null, new Once());
            Sample s = new Sample();
            using (Controller.Record)
            {
                s.next(1);
                s.next(1);
            }
            using (Controller.Replay)
            {
                // The first call takes case 7, which then allows no more; the second falls to case
                // 8, leaving each case at one call.
                Assert.Equal(7, s.next(1));
                Assert.Equal(8, s.next(1));
            }
            Assert.True(Controller.verifyExpectation());
        }

        [Fact]
        public void realMethodRunsWithoutQueuedCaseOrOutsideModes()
        {
            Controller.clearExpectation();
            Controller.addCallCase(new SimpleRetAction(7), null, null);
            // Clearing drops the queued case, so the Record call below finds an empty queue and
            // runs the real method.
            Controller.clearExpectation();
            Sample s = new Sample();
            using (Controller.Record)
            {
                Assert.Equal(2, s.next(1));
            }
            Controller.addCallCase(new SimpleRetAction(7), null, null);
            using (Controller.Record)
            {
                s.next(1);
            }
            using (Controller.Replay)
            {
                Assert.Equal(7, s.next(1));
            }
            // Outside both scopes, the recorded case is ignored.
            Assert.Equal(2, s.next(1));
        }

        [Fact]
        public void hooksRefParamsStructsAndGenerics()
        {
            Controller.clearExpectation();
            Controller.addCallCase(new SimpleVoidAction(), null, null);
            Controller.addCallCase(new SimpleRetAction(9), null, null);
            Controller.addCallCase(new SimpleRetAction("mocked"), null, null);
            int a = 1;
            string b = null;
            Point p = new Point { x = 3 };
            using (Controller.Record)
            {
                // The void action returns before the body runs, so b is never assigned.
                Sample.swap(ref a, out b);
                Assert.Null(b);
                // The struct target is boxed into a copy, and the queued 9 replaces the real x of
                // 3.
                Assert.Equal(9, p.getX());
                Assert.Equal("mocked", Sample.echo("real"));
            }
            using (Controller.Replay)
            {
                // The recorded b was null and the out argument is compared by its current value,
                // so b must be null again to match.
                b = null;
                Sample.swap(ref a, out b);
                Assert.Null(b);
                Assert.Equal("mocked", Sample.echo("real"));
                // A different argument matches no recorded case, so the real method echoes it.
                Assert.Equal("other", Sample.echo("other"));
                a = 2;
                // With a at 2, the recorded swap no longer matches and the real body assigns b.
                Sample.swap(ref a, out b);
                Assert.Equal("swapped", b);
            }
            Assert.Equal(3, Sample.length("abc"));
            Assert.Equal(5, Sample.first(new int[] { 5 }));
        }
    }
}
