namespace ActiveRoles
{
    /// <summary>
    /// LDAP names of the attributes the services read by name.
    /// </summary>
    public static class AttributeNames
    {
        public const string Name = "name";
        public const string DisplayName = "displayName";
        public const string Member = "member";
        public const string ObjectSID = "objectSid";
        public const string ObjectGUID = "objectGUID";
    }

    /// <summary>
    /// One shared empty array per element type.
    /// </summary>
    public static class EmptyArray<T>
    {
        public static readonly T[] Instance = new T[0];
    }
}
