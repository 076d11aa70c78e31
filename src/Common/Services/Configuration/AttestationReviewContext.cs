/*
 * Wraps an AttestationReview for mail templates. The constructor copies the review's values into
 * this instance, and Name, Description and Agreement are encoded with MailMessageTemplate.Encode
 * when they are read. The stored values stay unencoded. Because these properties hide the base
 * ones with new, encoding applies only when the object is accessed through this type, not through
 * an AttestationReview reference.
 */
using System;

namespace ActiveRoles.Common.Services.Configuration
{
    /// <summary>
    /// The entity encoding happens during the access to the relevant property.
    /// </summary>
    [Obsolete]
    public class AttestationReviewContext : AttestationReview
    {
        public AttestationReviewContext(AttestationReview review)
        {
            // A null review leaves the base's default values in place.
            if (review == null) return;

            //clone parameters
            this.Name = review.Name;
            this.ConfigurationGuid = review.ConfigurationGuid;
            this.Description = review.Description;
            this.Conditions = review.Conditions;
            this.MailConfiguration = review.MailConfiguration;
            this.Supervisors = review.Supervisors;
            this.WebInterfaceUrl = review.WebInterfaceUrl;
            this.Agreement = review.Agreement;
            this.OriginatorGuid = review.OriginatorGuid;
            this.IsAutomaticDeprovisioningEnabled = review.IsAutomaticDeprovisioningEnabled;
            this.StartDate = review.StartDate;
            this.EndDate = review.EndDate;
            // Notifications are added one by one to this instance's own collection.
            foreach (var notification in review.Notifications)
            {
                this.Notifications.Add(notification);
            }
            this.UseCase = review.UseCase;
            this.Version = review.Version;
            this.Target = review.Target;
            // Attestors are rebuilt as a new AttestationReviewers from the source's list.
            this.Attestors = new AttestationReviewers(review.Attestors);
            this.GroupScope = review.GroupScope;
            
            // Copy remediation reference and customized UI
            this.Remediation = review.Remediation;
            this.UICustomization = review.UICustomization;
        }

        #region Properties encoding
        public new string Name
        {
            // Encodes on every read, so repeated reads never double-encode the stored text.
            get { return MailMessageTemplate.Encode(base.Name); }
            set { base.Name = value; }
        }

        public new string Description
        {
            get { return MailMessageTemplate.Encode(base.Description); }
            set { base.Description = value; }
        }

        public new string Agreement
        {
            get { return MailMessageTemplate.Encode(base.Agreement); }
            set { base.Agreement = value; }
        }
        #endregion //Properties encoding
    }
}
