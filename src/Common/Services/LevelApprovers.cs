using System.Collections.Generic;

namespace ActiveRoles.Common.Services
{
    /// <summary>
    /// Pairs an escalation level number with the approvers assigned at that level.
    /// </summary>
    public class LevelApprovers
    {
        public int LevelNumber;
        public ObjectInformationList Approvers
        {
            get { return _approvers; }
            set { _approvers = value; }
        }
        /// <summary>
        /// Starts as an empty list so Approvers is not null after the parameterless constructor.
        /// The setter can still replace it with null.
        /// </summary>
        private ObjectInformationList _approvers = new ObjectInformationList();
        public LevelApprovers()
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="LevelApprovers"/> class.
        /// </summary>
        /// <param name="levelNumber">The level number.</param>
        /// <param name="approvers">The approvers.</param>
        public LevelApprovers(int levelNumber, ObjectInformation[] approvers)
        {
            LevelNumber = levelNumber;
            _approvers.AddRange(approvers);
        }
    }
}
