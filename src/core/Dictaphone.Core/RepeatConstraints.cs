namespace Dictaphone.Core
{
    // How often a recorded call case is expected in Replay.
    public interface IRepeatConstraint
    {
        bool allows(int calls);
        bool isMet(int calls);
    }

    public class Once : IRepeatConstraint
    {
        /// <summary>
        /// Asked with the count after the next call, so allows(2) refuses a second one.
        /// </summary>
        public bool allows(int calls)
        {
            return calls <= 1;
        }

        public bool isMet(int calls)
        {
            return calls == 1;
        }
    }
}
