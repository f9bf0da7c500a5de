/*
 * Event argument carrying one draft row to handlers through a field-backed property.
 */
using Evvavex.Core.Domain;
using System;

namespace Evvavex.Core.Events
{
    public class DraftEvent : EventArgs
    {
        private draft _draft;
        public draft Draft
        {
            get
            {
                return _draft;
            }
            set
            {
                _draft = value;
            }
        }
    }
}
