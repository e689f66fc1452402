/*
 * Checks a record-and-replay mocking controller against a sample class. TestClass2 has static and
 * instance methods whose real results are easy to predict: arithmetic shifts, a string suffix,
 * array fills and thrown exceptions. Each test case in Program first checks some real results,
 * then adds call cases to the static Controller. It makes calls inside a Record block, repeats or
 * varies them inside a Replay block and reads verifyExpectation. Three of the four cases call
 * clearExpectation before adding call cases, and each case returns true on failure, which Main
 * turns into pass or fail lines and a summary.
 */
using System;

using Dictaphone.Core;

namespace UT.Dictaphone.HelloWorld
{
    /// <summary>
    /// Does not override Equals, so the Equals checks on it in testCase2 compare references and
    /// pass only for the very instance given to SimpleRetAction.
    /// </summary>
    class Helper
    {
        public string name;
    }

    /// <summary>
    /// Lets testCase2 check that a mocked return value keeps its runtime type, through the `h2 is
    /// ExtendedHelper` test.
    /// </summary>
    class ExtendedHelper : Helper
    {
        public int val;
    }

    /// <summary>
    /// A separate exception type lets catch clauses tell the method's own or mocked throw apart
    /// from other exceptions, such as division by zero.
    /// </summary>
    class TestException : Exception
    {
        public TestException(string txt) : base(txt)
        {
        }
    }

    class TestClass2
    {
        public string message;

        /// <summary>
        /// Two TestClass2 objects with the same message are equal, as testCase4 relies on with two
        /// "Helper" objects; any other argument, including null, falls back to reference equality
        /// and so gives false for null.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is TestClass2)
                return message.Equals(((TestClass2)obj).message);
            return base.Equals(obj);
        }

        /// <summary>
        /// Hashes only the message, matching Equals; a null message throws NullReferenceException
        /// here and in Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return message.GetHashCode();
        }

        public static char testMethodChar(char c)
        {
            return (char)(c + 1);
        }

        public static bool testMethodBoolean(bool b)
        {
            return !b;
        }

        /// <summary>
        /// The real result is i - 101, so 100 gives -1 and 5 gives -96, the values the checks in
        /// testCase1 expect when no mock applies.
        /// </summary>
        public static int testMethodInt(int i)
        {
            return (i - 101);
        }

        /// <summary>
        /// The int constant 101 converts to uint, so 100 gives 201 and 101 gives 202.
        /// </summary>
        public static uint testMethodUInt(uint i)
        {
            return (101 + i);
        }

        /// <summary>
        /// For example, -1 gives -9000000000001 and -8 gives -9000000000008.
        /// </summary>
        public static long testMethodLong(long l)
        {
            return (l - 9000000000000);
        }

        public static ulong testMethodUlong(ulong l)
        {
            return (9000000000000 + l);
        }

        /// <summary>
        /// 0.1 is a double literal, so the sum is done in double and rounded back to float; 0.5f
        /// gives 0.6 and then 0.6f, which compares equal to the literal 0.6f.
        /// </summary>
        public static float testMethodFloat(float f)
        {
            return (float)(f + 0.1);
        }

        /// <summary>
        /// 0.3 gives 0.4, while 10.7 gives 10.799999999999999 because of binary rounding, which is
        /// why testCase1 compares against that literal.
        /// </summary>
        public static double testMethodDouble(double d)
        {
            return (d + 0.1);
        }


        /// <summary>
        /// Increments only the local copy of i and returns it, so testMethod(1) really gives 2;
        /// testCase4 expects 1000 instead when the mocked case applies.
        /// </summary>
        public int testMethod(int i)
        {
            i++;
            return i;
        }

        public TestClass2(string m)
        {
            message = m;
        }

        public static char testMethod7()
        {
            return 'a';
        }

        public static string testMethod6()
        {
            return "testMethod6";
        }

        public static TestClass2 testMethod5()
        {
            return new TestClass2("testMethod5");
        }

        /// <summary>
        /// i == 1 throws TestException("testException"); any other value divides 1 by i, so 0
        /// raises DivideByZeroException, which `throw;` passes on with its stack trace, and 2
        /// returns normally.
        /// </summary>
        public void testException(int i)
        {
            if (i == 1)
            {
                throw new TestException("testException");
            }
            else
            {
                try
                {
                    int tmp = 1 / i;
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Appends "::testString", so "testCase2" gives "testCase2::testString"; a call whose
        /// result differs from this shows that a mocked value was used.
        /// </summary>
        public string testString(string s)
        {
            return (s + "::testString"); 
        }

        /// <summary>
        /// Has no effect of its own, so the void call cases set up for it in testCase2 are only
        /// seen through verifyExpectation.
        /// </summary>
        public void testVoid(int i)
        {
        }

        /// <summary>
        /// Ignores i and returns a new instance on every call, so a result reference-equal to a
        /// prepared Helper can only come from a mocked return.
        /// </summary>
        public Helper testHelper(int i)
        {
            Helper h = new Helper();
            h.name = "testHelper";
            return h;
        }

        /// <summary>
        /// Cloning keeps the caller's array unchanged and gives a copy with the same bounds; each
        /// cell is then overwritten with 10 * row + column, so cell [3,4] becomes 34 and a 10x10
        /// input is filled with 0 to 99.
        /// </summary>
        public int[,] testArray(int[,] tab)
        {
            int[,] tmp = (int[,])tab.Clone();
            for (int i = 0; i < tab.GetLength(0); i++)
                for (int j = 0; j < tab.GetLength(1); j++)
                {
                    tmp[i, j] = 10 * i + j;
                }
            return tmp;
        }

        /// <summary>
        /// Returns a copy where each element equals its index; an empty array gives an empty copy
        /// and null throws NullReferenceException.
        /// </summary>
        public int [] testSZArray(int [] tab)
        {
            int[] tmp = (int[])tab.Clone();
            for (int i = 0; i < tab.Length; i++)
            {
                tmp[i] = i;
            }
            return tmp;
        }
    }

    class Program
    {
        /// <summary>
        /// Returns true if any check failed. Real results come first, then a full mock of all eight
        /// static methods, each with one call case and no count constraint.
        /// </summary>
        static bool testCase1()
        {
            Console.WriteLine(" >>>> testCase1 <<<< ");
            bool err = false;

            //bez mockingu
            if (TestClass2.testMethodBoolean(true))
            { 
                Console.WriteLine(" Error in testMethodBoolean");
                err = true; 
            }
            if (TestClass2.testMethodChar('a') != 'b')
            {
                Console.WriteLine(" Error in testMethodChar");
                err = true;
            }
            if (TestClass2.testMethodInt(100) != -1)
            {
                Console.WriteLine(" Error in testMethodInt");
                err = true;
            }
            if (TestClass2.testMethodUInt(100) != 201)
            {
                Console.WriteLine(" Error in testMethodUInt");
                err = true;
            }
            if (TestClass2.testMethodFloat(0.5f) != 0.6f)
            {
                Console.WriteLine(" Error in testMethodFloat");
                err = true;
            }
            if (TestClass2.testMethodLong(-1) != -9000000000001)
            {
                Console.WriteLine(" Error in testMethodLong");
                err = true;
            }
            if (TestClass2.testMethodUlong(1) != 9000000000001)
            {
                Console.WriteLine(" Error in testMethodULong");
                err = true;
            }
            if (TestClass2.testMethodDouble(0.3) != 0.4)
            {
                Console.WriteLine(" Error in testMethodDouble");
                err = true;
            }

            //mockowanie w pelni
            Controller.clearExpectation();
            // The call cases are added in the same order as the eight calls in the Record block,
            // and the checks expect the k-th call to return the k-th value. (uint) and (ulong)
            // give the stored values the methods' return types, where plain literals would be int
            // and long.
            Controller.addCallCase(new SimpleRetAction(true), null, null);
            Controller.addCallCase(new SimpleRetAction('c'), null, null);
            Controller.addCallCase(new SimpleRetAction(-2), null, null);
            Controller.addCallCase(new SimpleRetAction((uint)2), null, null);
            Controller.addCallCase(new SimpleRetAction(1.6f), null, null);
            Controller.addCallCase(new SimpleRetAction(-7000000000000), null, null);
            Controller.addCallCase(new SimpleRetAction((ulong)7000000000000), null, null);
            Controller.addCallCase(new SimpleRetAction(1.1), null, null);

            // The checks inside expect the mocked values while recording, not the real results,
            // e.g. testMethodInt(100) must give -2 rather than -1.
            using (Controller.Record)
            {
                if (!TestClass2.testMethodBoolean(true))
                {
                    Console.WriteLine(" Error in testMethodBoolean");
                    err = true;
                }
                if (TestClass2.testMethodChar('a') != 'c')
                {
                    Console.WriteLine(" Error in testMethodChar");
                    err = true;
                }
                if (TestClass2.testMethodInt(100) != -2)
                {
                    Console.WriteLine(" Error in testMethodInt");
                    err = true;
                }
                if (TestClass2.testMethodUInt(100) != 2)
                {
                    Console.WriteLine(" Error in testMethodUInt");
                    err = true;
                }
                float retf = TestClass2.testMethodFloat(0.5f);
                if (retf != 1.6f)
                {
                    Console.WriteLine(" Error in testMethodFloat" + retf);
                    err = true;
                }
                if (TestClass2.testMethodLong(-1) != -7000000000000)
                {
                    Console.WriteLine(" Error in testMethodLong");
                    err = true;
                }
                if (TestClass2.testMethodUlong(1) != 7000000000000)
                {
                    Console.WriteLine(" Error in testMethodULong");
                    err = true;
                }
                double ret = TestClass2.testMethodDouble(0.3);
                if (ret != 1.1)
                {
                    Console.WriteLine(" Error in testMethodDouble" + ret);
                    err = true;
                }
            }

            // Right after recording, before any replay, the test expects verifyExpectation to
            // report false.
            if (Controller.verifyExpectation())
            {
                Console.WriteLine(" Error in verifyExpectation ");
                err = true;
            }
            // Repeating the recorded calls with the same arguments must return the recorded values
            // again.
            using (Controller.Replay)
            {
                if (!TestClass2.testMethodBoolean(true))
                {
                    Console.WriteLine(" Error in testMethodBoolean");
                    err = true;
                }
                if (TestClass2.testMethodChar('a') != 'c')
                {
                    Console.WriteLine(" Error in testMethodChar");
                    err = true;
                }
                if (TestClass2.testMethodInt(100) != -2)
                {
                    Console.WriteLine(" Error in testMethodInt");
                    err = true;
                }
                if (TestClass2.testMethodUInt(100) != 2)
                {
                    Console.WriteLine(" Error in testMethodUInt");
                    err = true;
                }
                float retf = TestClass2.testMethodFloat(0.5f);
                if (retf != 1.6f)
                {
                    Console.WriteLine(" Error in testMethodFloat" + retf);
                    err = true;
                }
                if (TestClass2.testMethodLong(-1) != -7000000000000)
                {
                    Console.WriteLine(" Error in testMethodLong");
                    err = true;
                }
                if (TestClass2.testMethodUlong(1) != 7000000000000)
                {
                    Console.WriteLine(" Error in testMethodULong");
                    err = true;
                }
                double ret = TestClass2.testMethodDouble(0.3);
                if (ret != 1.1)
                {
                    Console.WriteLine(" Error in testMethodDouble" + ret);
                    err = true;
                }

                // These calls use arguments that were never recorded, so the checks expect the
                // real results, e.g. testMethodBoolean(false) gives true and testMethodUInt(101)
                // gives 202.
                if (!TestClass2.testMethodBoolean(false))
                {
                    Console.WriteLine(" Error in not recorded testMethodBoolean");
                    err = true;
                }
                if (TestClass2.testMethodChar('d') != 'e')
                {
                    Console.WriteLine(" Error in not recorded testMethodChar");
                    err = true;
                }
                if (TestClass2.testMethodInt(5) != -96)
                {
                    Console.WriteLine(" Error in not recorded testMethodInt");
                    err = true;
                }
                if (TestClass2.testMethodUInt(101) != 202)
                {
                    Console.WriteLine(" Error in not recorded testMethodUInt");
                    err = true;
                }
                retf = TestClass2.testMethodFloat(9.8f);
                // 9.8f widens to about 9.8000002 and adding 0.1 gives about 9.9000002, which
                // rounds to the float printed as 9.900001 rather than to 9.9f.
                if (retf != 9.900001f)
                {
                    Console.WriteLine(" Error in not recorded testMethodFloat" + retf);
                    err = true;
                }
                if (TestClass2.testMethodLong(-8) != -9000000000008)
                {
                    Console.WriteLine(" Error in not recorded testMethodLong");
                    err = true;
                }
                if (TestClass2.testMethodUlong(8) != 9000000000008)
                {
                    Console.WriteLine(" Error in not recorded testMethodULong");
                    err = true;
                }
                ret = TestClass2.testMethodDouble(10.7);
                if (ret != 10.799999999999999)
                {
                    Console.WriteLine(" Error in not recorded testMethodDouble" + ret);
                    err = true;
                }
            }

            // After a replay that repeated every recorded call, the test expects verification to
            // pass.
            if (! Controller.verifyExpectation())
            {
                Console.WriteLine(" Error in verifyExpectation ");
                err = true;
            }

            return err;
        }

        /// <summary>
        /// Returns true on failure. Covers instance methods with reference-type results: void calls
        /// with parameter constraints, object, string and array returns, and the Once count limit.
        /// </summary>
        static bool testCase2()
        {
            bool err = false;
            Console.WriteLine(" >>>> testCase2 <<<< ");

            Helper h = new Helper();
            ExtendedHelper e = new ExtendedHelper();
            h.name = "helper";
            e.name = "extendedHelper";
            e.val = 1;
            TestClass2 t = new TestClass2("ala");
            int[] s1 = new int[10];
            int[,] s2 = new int[10,10];

            if (!t.testString("testCase2").Equals("testCase2::testString"))
            {
                Console.WriteLine(" Error in testString");
                err = true;
            }

            if (!t.testHelper(1).name.Equals("testHelper"))
            {
                Console.WriteLine(" Error in testHelper");
                err = true;
            }

            int[] ret1 = t.testSZArray(s1);
            for (int i = 0; i < 10; i++)
            {
                if ((ret1[i] != i))
                {
                    Console.WriteLine(" Error in testHelper");
                    err = true;
                    break;
                }
            }

            int[,] ret2 = t.testArray(s2);
            for (int i = 0; i < 10; i++)
            {
                for (int j = 0; j < 10; j++)
                {
                    if (ret2[i, j] != 10 * i + j)
                    {
                        Console.WriteLine(" Error in testHelper");
                        err = true;
                        break;
                    }
                }
            }


            // The two checkers receive the instance t and the value 5 in that order, matching the
            // call t.testVoid(5) that the second call case covers.
            ObjRefChecker parCheck1 = new ObjRefChecker();
            parCheck1.setVal(t);
            ObjChecker parCheck2 = new ObjChecker();
            parCheck2.setVal(5);
            IParamChecker[] pch = new IParamChecker[2] { parCheck1, parCheck2 };

            Controller.clearExpectation();
            // The first call case has no action and no parameter constraints and covers the
            // recorded testVoid(10).
            Controller.addCallCase(null, null, new Once());
            Controller.addCallCase(new SimpleVoidAction(), new SimpleParamConstraints(pch), new Once());

            using (Controller.Record)
            {
                t.testVoid(10);
                t.testVoid(5);
            }

            using (Controller.Replay)
            {
                t.testVoid(10);
                t.testVoid(5);
                // testVoid(1) was not recorded, yet the check below still expects verification to
                // pass.
                t.testVoid(1);   
            }

            if (! Controller.verifyExpectation())
            {
                Console.WriteLine(" Error in verifyExpectation void");
                err = true;
            }

            Controller.clearExpectation();
            // Both returns are limited by Once; h and e are checked by reference, so the mock has
            // to hand back the same objects.
            Controller.addCallCase(new SimpleRetAction(h), null, new Once());
            Controller.addCallCase(new SimpleRetAction(e), null, new Once());
            Helper h1, h2;
            using (Controller.Record)
            {
                h1 = t.testHelper(1);
                if ((h1 == null) || !h1.Equals(h))
                {
                    Console.WriteLine(" Error in testHelper 1");
                    err = true;
                }
                h2 = t.testHelper(2);
                if ((h2 == null) || !h2.Equals(e) || !(h2 is ExtendedHelper))
                {
                    Console.WriteLine(" Error in testHelper 2");
                    err = true;
                }
            }

            using (Controller.Replay)
            {
                h1 = t.testHelper(1);
                if ((h1 == null) || !h1.Equals(h))
                {
                    Console.WriteLine(" Error in testHelper 1");
                    err = true;
                }
                h2 = t.testHelper(2);
                if ((h2 == null) || !h2.Equals(e) || !(h2 is ExtendedHelper))
                {
                    Console.WriteLine(" Error in testHelper 2");
                    err = true;
                }
                // An argument that was not recorded must reach the real method, which names its
                // result "testHelper".
                if (!t.testHelper(3).name.Equals("testHelper"))
                {
                    Console.WriteLine(" Error in testHelper 3");
                    err = true;
                }
            }
            if (!Controller.verifyExpectation())
            {
                Console.WriteLine(" Error in verifyExpectation object");
                err = true;
            }

            Controller.clearExpectation();
            // While recording, testString("test") must already return the mocked "testCase2"
            // instead of "test::testString".
            Controller.addCallCase(new SimpleRetAction("testCase2"), null, new Once());
            using (Controller.Record)
            {
                if (!t.testString("test").Equals("testCase2"))
                {
                    Console.WriteLine(" Error in testString");
                    err = true;
                }
            }

            using (Controller.Replay)
            {
                if (!t.testString("test").Equals("testCase2"))
                {
                    Console.WriteLine(" Error in testString 1");
                    err = true;
                }
                // A different argument is not matched and gets the real suffixed result.
                if (!t.testString("test diff").Equals("test diff::testString"))
                {
                    Console.WriteLine(" Error in testString 2");
                    err = true;
                }
            }
            if (!Controller.verifyExpectation())
            {
                Console.WriteLine(" Error in verifyExpectation string");
                err = true;
            }

            // The Once case for testString("test") was used in the previous replay, so a further
            // matching call is expected to throw. Reaching the line after the call counts as a
            // failure, and the empty catch accepts any exception.
            using (Controller.Replay)
            {
                try
                {
                    if (!t.testString("test").Equals("testCase2"))
                    {
                        Console.WriteLine(" Error in testString 1");
                        err = true;
                    }
                    Console.WriteLine(" Error in Once expectation");
                    err = true;
                }
                catch (Exception)
                {
                }
            }

            int[] i1 = new int[3] { 1, 1, 1 };
            int[,] i2 = new int[2, 3] { { 1, 1, 1 }, { 1, 1, 1 } };

            Controller.clearExpectation();
            // The arrays are compared with != below, so the checks require the exact instances i1
            // and i2 to be returned, not equal copies.
            Controller.addCallCase(new SimpleRetAction(i1), null, new Once());
            Controller.addCallCase(new SimpleRetAction(i2), null, new Once());

            using (Controller.Record)
            {
                t.testSZArray(s1);
                t.testArray(s2);
            }

            using (Controller.Replay)
            {
                // Replay calls testArray before testSZArray, the reverse of the recording order,
                // and both are still expected to return their own mocked arrays.
                if (t.testArray(s2) != i2)
                {
                    Console.WriteLine(" Error in testArray");
                    err = true;
                }
                if (t.testSZArray(s1) != i1)
                {
                    Console.WriteLine(" Error in testSZArray");
                    err = true;
                }
            }
            if (!Controller.verifyExpectation())
            {
                Console.WriteLine(" Error in verifyExpectation string");
                err = true;
            }

            return err;
        }

        /// <summary>
        /// Returns true on failure. Mixes a mocked throw with the real exceptions testException
        /// raises by itself.
        /// </summary>
        public static bool testCase3()
        {
            Console.WriteLine(" >>>> testCase3 <<<< ");
            bool err = false;
            TestClass2 t = new TestClass2("tc");
            Controller.addCallCase(new SimpleThrowAction(new TestException("mock exception")), null, null);
            TestException e;
            using (Controller.Record)
            {
                try
                {
                    // The real method returns normally for 2 because 1 / 2 is 0, so a
                    // TestException here can only come from the SimpleThrowAction.
                    t.testException(2);
                    err = true;
                    Console.WriteLine("Error in exception recording");
                }
                catch (TestException te)
                {
                    e = te;
                }
            }
            using (Controller.Replay)
            {
                try
                {
                    // 0 is not recorded, so the real division 1 / 0 must throw; the general catch
                    // accepts the DivideByZeroException.
                    t.testException(0);
                    err = true;
                    Console.WriteLine("Error in exception divide by 0");
                }
                catch (Exception)
                { 
                }
                try
                {
                    // 1 is not recorded either, so the real method's own TestException is
                    // expected.
                    t.testException(1);
                    err = true;
                    Console.WriteLine("Error in exception throwed");
                }
                catch (TestException te)
                {
                    e = te;
                }
                try
                {
                    // The recorded argument 2 must throw the mocked exception, told apart from the
                    // real one by its message.
                    t.testException(2);
                    err = true;
                    Console.WriteLine("Error in exception mocked");
                }
                catch (TestException te)
                {
                    e = te;
                    if (!e.Message.Equals("mock exception"))
                    {
                        err = true;
                        Console.WriteLine("Error in exception mocked - wrong message");
                    }
                }
            }
            
            return err;
        }

        /// <summary>
        /// Returns true on failure. Checks that call cases are matched by the object and the
        /// argument: o1 and o2 are equal by Equals, yet a call on o2 must not count as the one
        /// recorded on o1.
        /// </summary>
        public static bool testCase4()
        {
            bool err = false;
            Console.WriteLine(" >>>> testCase4 <<<< ");
            TestClass2 o1 = new TestClass2("Helper");
            TestClass2 o2 = new TestClass2("Helper");

            if (!o1.Equals(o2))
            {
                err = true;
                Console.WriteLine("Error - Objects not equal");
            }

            Controller.clearExpectation();
            Controller.addCallCase(new SimpleRetAction(1000), null, null);

            using (Controller.Record)
            {
                o1.testMethod(1);
            }

            using (Controller.Replay)
            {
                // Same method and argument as recorded, but on a different object, so the check
                // below expects verification to fail.
                o2.testMethod(1);
            }
            if (Controller.verifyExpectation())
            {
                err = true;
                Console.WriteLine("Error in verifyExpectation. Different objects recognized as the same");
            }

            using (Controller.Replay)
            {
                // Same object but argument 2 instead of 1, which is also expected not to satisfy
                // the expectation.
                o1.testMethod(2);
            }
            if (Controller.verifyExpectation())
            {
                err = true;
                Console.WriteLine("Error in verifyExpectation. Different call case recognized as the same");
            }

            int ret;
            using (Controller.Replay)
            {
                // With no count constraint on the call case, three matching calls are expected to
                // pass verification, and the last must return the mocked 1000 rather than the real
                // 2.
                o1.testMethod(1);
                o1.testMethod(1);
                ret = o1.testMethod(1);
            }
            if (!Controller.verifyExpectation())
            {
                err = true;
                Console.WriteLine("Error in mocking testMethod");
            }
            if (ret != 1000)
            {
                err = true;
                Console.WriteLine("Error for return value for mocking method");
            }

            return err;
        }            

        /// <summary>
        /// Each test case runs even if an earlier one failed; a true result means failure, and ok
        /// stays true only if all four return false.
        /// </summary>
        static void Main(string[] args)
        {
            bool ok = true;

            if (testCase1())
            {
                Console.WriteLine(" >>>> testCase1 Fail <<<< ");
                ok = false;
            }
            else
            {
                Console.WriteLine(" >>>> testCase1 Pass <<<< ");
            }

            if (testCase2())
            {
                Console.WriteLine(" >>>> testCase2 Fail <<<< ");
                ok = false;
            }
            else
            {
                Console.WriteLine(" >>>> testCase2 Pass <<<< ");
            }

            if (testCase3())
            {
                Console.WriteLine(" >>>> testCase3 Fail <<<< ");
                ok = false;
            }
            else
            {
                Console.WriteLine(" >>>> testCase3 Pass <<<< ");
            }

            if (testCase4())
            {
                Console.WriteLine(" >>>> testCase4 Fail <<<< ");
                ok = false;
            }
            else
            {
                Console.WriteLine(" >>>> testCase4 Pass <<<< ");
            }
            
            Console.WriteLine("");
            if (ok)
            {
                Console.WriteLine(" >>>> Everything ok <<<< ");
            }
            else
            {
                Console.WriteLine(" >>>> Something gone wrong <<<< ");
            }

            // Waits for a line of input so the console output stays visible before the process
            // exits.
            Console.ReadLine();
        }
    }
}
