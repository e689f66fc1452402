/*
 * Matches arguments against recorded calls. A checker holds one expected value, and
 * SimpleParamConstraints applies one checker per position, with the target first.
 */
namespace Dictaphone.Core
{
    public interface IParamChecker
    {
        void setVal(object val);
        bool check(object val);
    }

    public class ObjChecker : IParamChecker
    {
        object val;

        public void setVal(object val)
        {
            this.val = val;
        }

        public bool check(object val)
        {
            // The static object.Equals is used: null matches only null, and boxed values compare
            // by value, so a recorded 1 matches a later boxed 1.
            return Equals(this.val, val);
        }
    }

    public class ObjRefChecker : IParamChecker
    {
        object val;

        public void setVal(object val)
        {
            this.val = val;
        }

        public bool check(object val)
        {
            // This is an identity match; for a static method both sides are null and match.
            return ReferenceEquals(this.val, val);
        }
    }

    // Accepts a call by its target (null for a static method) and its arguments.
    public interface IParamConstraints
    {
        bool check(object target, object[] args);
    }

    // Its checkers line up with the target followed by the arguments.
    public class SimpleParamConstraints : IParamConstraints
    {
        IParamChecker[] checkers;

        public SimpleParamConstraints(IParamChecker[] checkers)
        {
            this.checkers = checkers;
        }

        public bool check(object target, object[] args)
        {
            // A different argument count never matches, which also keeps args[i - 1] in range.
            if (checkers.Length != args.Length + 1)
                return false;
            for (int i = 0; i < checkers.Length; i++)
            {
                if (!checkers[i].check(i == 0 ? target : args[i - 1]))
                    return false;
            }
            return true;
        }
    }
}
