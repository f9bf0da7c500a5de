/*
 * Fixed label strings for lead states: eleven inbox states from NEW through Rejected, an
 * initial-contact label followed by eleven numbered follow-up labels, and a bounce label.
 */
namespace Evvavex.Core.Helpers
{
    public class Constants
    {
        /// <summary>
        /// This value is all capitals while the other labels use title case, so a case-sensitive
        /// comparison against "New" will not match it.
        /// </summary>
        public const string INBOX_NEW = "NEW";
        public const string INBOX_OPEN_LEAD = "Open Lead";
        public const string INBOX_HOT = "Hot";
        public const string INBOX_COLD = "Cold";
        public const string INBOX_NEGATIVE = "Negative";
        public const string INBOX_SCHEDULED = "Scheduled";
        public const string INBOX_UPCOMING_MEETING = "Upcoming Meeting";
        public const string INBOX_MEETING_DONE = "Meeting Done";
        public const string INBOX_NO_SHOW = "No Show";
        public const string INBOX_ACCEPTED = "Accepted";
        public const string INBOX_REJECTED = "Rejected";
        /// <summary>
        /// The eleven follow-up labels below line up with the eleven first_followup through
        /// eleventh_followup properties on ContactData.
        /// </summary>
        public const string SENT_INITIAL_CONTACT = "Initial Contact";
        public const string FIRST_FOLLOW_UP = "1st Follow Up";
        public const string SECOND_FOLLOW_UP = "2nd Follow Up";
        public const string THIRD_FOLLOW_UP = "3rd Follow Up";
        public const string FOURTH_FOLLOW_UP = "4th Follow Up";
        public const string FIFTH_FOLLOW_UP = "5th Follow Up";
        public const string SIXTH_FOLLOW_UP = "6th Follow Up";
        public const string SEVENTH_FOLLOW_UP = "7th Follow Up";
        public const string EIGHTH_FOLLOW_UP = "8th Follow Up";
        public const string NINTH_FOLLOW_UP = "9th Follow Up";
        public const string TENTH_FOLLOW_UP = "10th Follow Up";
        public const string ELEVENTH_FOLLOW_UP = "11th Follow Up";
        /// <summary>
        /// Public const values are copied into every assembly that references them, so changing one
        /// means rebuilding those assemblies.
        /// </summary>
        public const string BOUNCED = "Bounced";

    }
}
