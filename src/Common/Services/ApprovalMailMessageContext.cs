/*
 * Holds the reply intro texts for approval mail and returns them encoded with
 * MailMessageTemplate.Encode, but only when the constructor's flags make task tokens available;
 * otherwise each getter returns an empty string, whatever was set.
 */
using System;

namespace ActiveRoles.Common.Services
{
	public class ApprovalMailMessageContext
	{
		public ApprovalMailMessageContext(NotificationPreviewRequestFlags flags)
		{
			if (!NotificationPreviewRequestFlagsHelper.IsTaskTokensAvaiable(flags))
				return;

            _contextInitialized = true;
		}

        private string _replyApproveIntro;
        private string _replyRejectIntro;
        private string _replyEscalateIntro;
        /// <summary>
        /// Fixed at construction; when false the setters still store values, but the getters never
        /// expose them.
        /// </summary>
        private readonly bool _contextInitialized;

        public string ReplyRejectIntro
        {
            // Encoding happens on each read, so the field keeps the raw text as set.
            get { return _contextInitialized
                             ? MailMessageTemplate.Encode (_replyRejectIntro)
                             : String.Empty; }
            set { _replyRejectIntro = value; }
        }

        public string ReplyApproveIntro
        {
            get { return _contextInitialized
                               ? MailMessageTemplate.Encode (_replyApproveIntro)
                               : String.Empty; }
            set { _replyApproveIntro = value; }
        }

        public string ReplyEscalateIntro
        {
            get { return _contextInitialized
                               ? MailMessageTemplate.Encode(_replyEscalateIntro)
                               : String.Empty; }
            set { _replyEscalateIntro = value; }
        }
	}
}
