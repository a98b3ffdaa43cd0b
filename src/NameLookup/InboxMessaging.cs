/*
 * Holds the lookup keys for inbox message texts and their buttons. Most keys are the field name
 * with an InboxMessaging_ prefix. Because the fields are const, their values are compiled into any
 * code that uses them.
 */
using UnityEngine;

namespace NameLookup
{
    internal class InboxMessaging
    {
        public const string FallBackName = "InboxMessaging_FallBackName";

        public const string Gift="InboxMessaging_Gift";

        public const string DEV_Gift="InboxMessaging_DEV_Message_Gift";

        public const string DEV="InboxMessaging_DEV_Message";

        public const string Button_Gift="InboxMessaging_Button_Gift";

        public const string GateAssist="InboxMessaging_GateAssist";

        public const string Button_GateAssist="InboxMessaging_Button_GateAssist";

        public const string RequestEnergy="InboxMessaging_RequestEnergy";
        
        public const string FBA_Request="InboxMessaging_FBA_Request";

        public const string Button_FBA_Request="InboxMessaging_Button_FBA_Request";
        
        public const string FBA_Success="InboxMessaging_FBA_Success";

        public const string Button_FBA_Success="InboxMessaging_Button_FBA_Success";
        
        /// <summary>
        /// Unlike the other keys, this key and the next add an extra FBA_ segment, so their text
        /// cannot be rebuilt from the field name and must be matched as written.
        /// </summary>
        public const string FBA_Failure="InboxMessaging_FBA_FBA_Failure";

        public const string Button_FBA_Failure="InboxMessaging_FBA_Button_FBA_Failure";
    }
}
