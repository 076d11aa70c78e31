/*
 * Holds one action that can be taken: its name, the names of its participants, and two flags, one
 * for general availability and one for the current user. The values are only stored and returned;
 * nothing here computes the flags.
 */
using System.Collections;
using System.Collections.Generic;

namespace ActiveRoles.Common.Services
{
    public class AvailableAction
    {
        private string _name;
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Created once and changed only in place, because the property has no setter.
        /// </summary>
        private readonly IList<string> _participants = new List<string>();
        public IList<string> Participants
        {
            get { return _participants; }
        }

        private bool _isAvailable;
        public bool IsAvailable
        {
            get { return _isAvailable; }
            set { _isAvailable = value; }
        }

        //This value is true if this action is available to the current user.
        private bool _isAvailableToCurrentUser;

        public bool IsAvailableToCurrentUser
        {
            get { return _isAvailableToCurrentUser; }
            set { _isAvailableToCurrentUser = value; }
        }

        public AvailableAction()
        {
        }
    }
}
