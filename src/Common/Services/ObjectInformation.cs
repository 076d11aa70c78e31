using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Security.Principal;
using System.Xml.Serialization;

namespace ActiveRoles.Common.Services
{
    /// <summary>
    /// Represents information identifying a directory object
    /// </summary>
    public class ObjectInformation
    {
        /// <remarks/>
        public ObjectInformation()
        {
        }

        /// <remarks/>
        public ObjectInformation(ObjectInformation source)
        {
            // A null source yields an instance with every identifier unset instead of throwing.
            if (source != null)
            {
                this.DN = source.DN;
                this.ObjectClass = source.ObjectClass;
                // The SID and NTAccount references are shared with the source, not copied.
                this.ObjectSid = source.ObjectSid;
                this.ObjectGuid = source.ObjectGuid;
                this.NTAccount = source.NTAccount;
                this.NamingContextDN = source.NamingContextDN;
                this.DisplayName = source.DisplayName;
            }
        }

        /// <summary>
        /// Gets/sets the DN, which is the original directory name of the object
        /// </summary>
        [XmlAttribute("dn")]
        public virtual string DN
        {
            get { return _dn; }
            set { _dn = value; }
        }


        /// <summary>
        /// Gets/sets the display name stored in the directory
        /// </summary>
        [XmlAttribute("displayName")]
        public string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        /// <summary>
        /// Gets/sets DN of the directory partition containing the object, or null if this ObjectInformation instance represents a directory partition
        /// </summary>
        [XmlAttribute("namingContextDN")]
        public string NamingContextDN
        {
            get { return _namingContextDN; }
            set { _namingContextDN = value; }
        }

        /// <summary>
        /// Gets the DNS domain name constructed from the object's original directory name
        /// </summary>
        [XmlIgnore]
        public string DnsDomainName
        {
            get
            {
                if (_dn == null)
                    return null;
                else
                    return DNUtils.GetCanonicalName(DNUtils.GetADNamingContext(_dn));
            }
        }

        /// <summary>
        /// Gets/sets LDAP class name of the object
        /// </summary>
        [XmlAttribute("objectClass")]
        public string ObjectClass
        {
            get { return _objectClass; }
            set { _objectClass = value; }
        }

        /// <summary>
        /// Gets/sets object GUID
        /// </summary>
        [XmlIgnore]
        public System.Nullable<System.Guid> ObjectGuid
        {
            get { return _objectGuid; }
            set { _objectGuid = value; }
        }

        /// <summary>
        /// Gets/sets the object GUID as a string.
        /// This property is intended for XML serialization purposes.
        /// </summary>
        [XmlAttribute("guid")]
        public string ObjectGuidString
        {
            get
            {
                // A null Guid leaves out the "guid" attribute; a non-null string that is not a
                // valid Guid makes the Guid constructor throw.
                if (_objectGuid.HasValue == false)
                    return null;

                return _objectGuid.Value.ToString();
            }
            set
            {
                if (value == null)
                    _objectGuid = null;
                else
                    _objectGuid = new System.Guid(value);
            }
        }

        /// <summary>
        /// Gets/sets object security identifier
        /// </summary>
        [XmlIgnore]
        public SecurityIdentifier ObjectSid
        {
            get { return _objectSid; }
            set { _objectSid = value; }
        }

        /// <summary>
        /// Gets/sets the objects SID in string format. This property
        /// is provided for XML serialization purpose only.
        /// </summary>
        [XmlAttribute("sid")]
        public string ObjectSidString
        {
            get
            {
                if (_objectSid == null)
                    return null;
                return _objectSid.ToString();
            }
            set
            {
                if (value == null)
                {
                    _objectSid = null;
                }
                else
                {
                    _objectSid = new SecurityIdentifier(value);
                }
            }
        }

        /// <summary>
        /// Gets the NetBIOS domain name of the object, or null if NTAccount is unknown
        /// </summary>
        [XmlIgnore]
        public string NetBiosDomainName
        {
            get
            {
                if (_ntAccount == null)
                    return null;

                string domainName = _ntAccount.Value;

                int i = domainName.IndexOf('\\');
                if (i < 0)
                    return null;

                domainName = domainName.Substring(0, i);
                return domainName;
            }
        }

        /// <summary>
        /// Gets the Pre-Windows 2000 logon name of the object
        /// </summary>
        [XmlIgnore]
        public string SamAccountName
        {
            get
            {
                if (_ntAccount == null)
                    return null;

                string logonName = _ntAccount.Value;

                int i = logonName.IndexOf('\\');
                if (i >= 0)
                    logonName = logonName.Substring(i + 1);

                return logonName;
            }
        }

        /// <summary>
        /// Gets/sets NT account identifying the object
        /// </summary>
        [XmlIgnore]
        public NTAccount NTAccount
        {
            get { return _ntAccount; }
            set { _ntAccount = value; }
        }

        /// <summary>
        /// Gets/sets NT account identifying the object as a string.
        /// This method is intended for XML serialization purposes.
        /// </summary>
        [XmlAttribute("ntAccount")]
        public string NTAccountString
        {
            get
            {
                if (_ntAccount != null)
                    return _ntAccount.Value;
                return null;
            }
            set
            {
                // An empty string maps to null, the same as a missing attribute, so an empty
                // account never round-trips.
                _ntAccount = string.IsNullOrEmpty(value) ? null : new NTAccount(value);
            }
        }

        /// <remarks/>
        public override string ToString()
        {
            return this.FriendlyName;
        }

        /// <summary>
        /// Gets/sets the object's friendly directory name
        /// </summary>
        [XmlAttribute("friendlyName")]
        public virtual string FriendlyName
        {
            get
            {
                // Priority is display name, then a DN not carrying a SID, then NT account, then
                // SID, and finally an empty string.
                if (!string.IsNullOrEmpty(this.DisplayName))
                    return this.DisplayName;

                SecurityIdentifier securityIdentifier;
                // A DN that carries a SID is not formatted as a name; that case falls through to
                // the account or the SID instead.
                if (!string.IsNullOrEmpty(_dn) && DNUtils.ExtractSidFromFspDN(_dn, out securityIdentifier) == false
                    && DNUtils.ExtractSidFromSidDN(_dn, ref securityIdentifier) == false)
                    return GetFriendlyNamebyDN(_dn);
                if (_ntAccount != null)
                    return _ntAccount.ToString();
                if (_objectSid != null)
                    return _objectSid.ToString();
                return string.Empty;
            }
            // The setter ignores input so the attribute can be written to XML while the value is
            // always computed on read.
            set
            {
            }
        }

        /// <summary>
        /// Returns the object's display name without any class information: CN (for AD), userPrincipalName (for Azure AD)
        /// </summary>
        public string GetCommonDisplayName()
        {
            if (!String.IsNullOrEmpty(_displayName))
                return _displayName;

            SecurityIdentifier securityIdentifier;
            if (!string.IsNullOrEmpty(_dn) && DNUtils.ExtractSidFromFspDN(_dn, out securityIdentifier) == false
                && DNUtils.ExtractSidFromSidDN(_dn, ref securityIdentifier) == false)
            {
                // For a normal DN only the child name is returned, without the parent container
                // that FriendlyName appends.
                return DNUtils.GetChildName(_dn);
            }

            return this.FriendlyName;
        }

        /// <summary>
        /// Gets the object's friendly directory name excluding the parent container DN.
        /// </summary>
        [XmlIgnore]
        public string FriendlyNameShort
        {
            get
            {
                return !string.IsNullOrEmpty(_dn) ? DNUtils.GetChildName(_dn) : this.FriendlyName;
            }
        }

        /// <summary>
        /// Returns the friendly directory name for the object identified by the given DN
        /// </summary>
        /// <param name="dn">The distinguished name identifying the object</param>
        /// <returns>The friendly directory name</returns>
        public static string GetFriendlyNamebyDN(string dn)
        {
            string friendlyName = string.Empty;
            if (!string.IsNullOrEmpty(dn))
            {
                string childName = DNUtils.GetChildName(dn);
                string parentDn = DNUtils.GetParentDN(dn);
                // A DN with no parent, such as a partition root, returns just its child name
                // without the parenthesized container.
                if (string.IsNullOrEmpty(parentDn))
                    friendlyName = childName;
                else
                    friendlyName = string.Format("{0} ({1})", childName, DNUtils.GetCanonicalName(parentDn));
            }
            return friendlyName;
        }

        /// <remarks/>
        public override bool Equals(object obj)
        {
            if (obj == this)
                return true;

            var objInfo = obj as ObjectInformation;
            if (objInfo == null)
                return false;

            if ((_dn == null && objInfo._dn != null) || (_dn != null && objInfo._dn == null))
                return false;
            // DN and class comparisons are case-insensitive and treat null as different from any
            // string value.
            if (_dn != null && !String.Equals(_dn, objInfo._dn, StringComparison.OrdinalIgnoreCase))
                return false;

            if ((_objectClass == null && objInfo._objectClass != null) || (_objectClass != null && objInfo._objectClass == null))
                return false;
            if (_objectClass != null && !String.Equals(_objectClass, objInfo._objectClass, StringComparison.OrdinalIgnoreCase))
                return false;

            // SIDs and accounts are compared through the == operators of their own types, so
            // values that match compare equal even as separate instances.
            if (_objectSid != objInfo._objectSid)
                return false;

            if ((_objectGuid.HasValue && !objInfo._objectGuid.HasValue) || (!_objectGuid.HasValue && objInfo._objectGuid.HasValue))
                return false;
            if (_objectGuid.HasValue)
            {
                if (!_objectGuid.Value.Equals(objInfo._objectGuid.Value))
                    return false;
            }

            if (_ntAccount != objInfo._ntAccount)
                return false;

            return true;
        }
        
        /// <remarks/>
        public override int GetHashCode()
        {
            // Equal instances have DNs that differ at most in case, so they hash alike.
            return _dn == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(_dn);
        }

        /// <summary>
        /// Indicates whether this ObjectInformation instance has no
        /// information to identify an associated account.
        /// </summary>
        public bool IsEmpty()
        {
            return (string.IsNullOrEmpty(_dn) && (_ntAccount == null) && (_objectSid == null));
        }

        /// <remarks/>
        public static bool Equal(ObjectInformation item1, ObjectInformation item2)
        {
            if (item1 == null && item2 == null)
                return true;

            SecurityIdentifier securityIdentifier1 = item1 == null ? null :  item1.ObjectSid;
            SecurityIdentifier securityIdentifier2 = item2 == null ? null : item2.ObjectSid;
            // Only a non-null SID or Guid on the first item is checked; when it is null, any value
            // on the second item is accepted, so the relation is not symmetric.
            if (securityIdentifier1 != null && securityIdentifier1 != securityIdentifier2)
                return false;

            System.Nullable<System.Guid> objectGuid1 = item1 == null ? null : item1.ObjectGuid;
            System.Nullable<System.Guid> objectGuid2 = item2 == null ? null : item2.ObjectGuid;
            if (objectGuid1 != null && objectGuid1 != objectGuid2)
                return false;

            string dn1 = item1 == null ? null : item1.DN;
            string dn2 = item2 == null ? null : item2.DN;
            // DN is compared last, case-insensitively, and always takes part; two null DNs count
            // as equal.
            return String.Equals(dn1, dn2, StringComparison.OrdinalIgnoreCase);
        }

        /// <remarks/>
        public static bool Equal(IEnumerable<ObjectInformation> array1, IEnumerable<ObjectInformation> array2)
        {
            if (array1 == null && array2 == null)
                return true;

            // Null is treated as an empty sequence, so null and an empty array compare equal.
            List<ObjectInformation> list1 = (array1 == null) ? (new List<ObjectInformation>()) : (new List<ObjectInformation>(array1));
            List<ObjectInformation> list2 = (array2 == null) ? (new List<ObjectInformation>()) : (new List<ObjectInformation>(array2));
            if (list1.Count != list2.Count)
                return false;

            // Equal counts plus a match for each item from the first list; a matched item of the
            // second list is not matched again, so [A,A] equals [A,B] only when B matches A.
            foreach (ObjectInformation item1 in list1)
            {
                bool containsItem1 = false;
                foreach (ObjectInformation item2 in list2)
                {
                    if (Equal(item1, item2))
                    {
                        containsItem1 = true;
                        list2.Remove(item2);
                        break;
                    }
                }
                if (!containsItem1)
                    return false;
            }

            return true;
        }

        #region Private data members

        private string _dn;
        private string _objectClass;
        private SecurityIdentifier _objectSid;
        private System.Nullable<System.Guid> _objectGuid;
        private NTAccount _ntAccount;
        private string _namingContextDN;
        private string _displayName;

        #endregion
    }

    /// <summary>
    /// A derived class that holds attribute link information in addition to
    /// the object information.
    /// </summary>
    public class LinkInformation : ObjectInformation
    {
        /// <remarks/>
        public LinkInformation()
        {
        }

        /// <summary>
        /// Gets/sets the name of the back-link attribute
        /// </summary>
        [XmlAttribute("backLinkName")]
        public string BackLinkName
        {
            get { return _backLinkName; }
            set { _backLinkName = value; }
        }

        /// <summary>
        /// Gets/sets the name of the link attribute
        /// </summary>
        [XmlAttribute("forwardLinkName")]
        public string ForwardLinkName
        {
            get { return _forwardLinkName; }
            set { _forwardLinkName = value; }
        }

        /// <summary>
        /// Gets/sets the operation to be applied
        /// </summary>
        [XmlAttribute("linkOperation")]
        public ArsAttributeOperation LinkOperation
        {
            get { return _linkOperation; }
            set { _linkOperation = value; }
        }

        #region Private members

        private string _backLinkName;
        private string _forwardLinkName;
        private ArsAttributeOperation _linkOperation;

        #endregion
    }
}
