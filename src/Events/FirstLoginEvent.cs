/*
 * Event argument passing two independent flags to handlers: first login and valid sheet.
 */
using System;

namespace Evvavex.Core.Events
{
    public class FirstLoginEvent : EventArgs
    {
        public System.Boolean IsFirstLogin
        {
            get;
            set;
        }
        public System.Boolean IsValidSheet
        {
            get;
            set;
        }
    }
}
