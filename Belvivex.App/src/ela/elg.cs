namespace ela
{
    /// <summary>
    /// A selectable item of a picker list: id, display name and code (FrmCheckBook's bank
    /// account picker).
    /// </summary>
    public class elg<TId, TName, TCode>
    {
        public elg(TId id, TName name, TCode code)
        {
            Id = id;
            Name = name;
            Code = code;
        }

        public TId Id { get; }
        public TName Name { get; }
        public TCode Code { get; }
    }

    /// <summary>
    /// A selectable enum member of a picker list: value, code and display name (FrmCheckBook's
    /// cheque format picker).
    /// </summary>
    public class emc<TId, TCode, TName>
    {
        public emc(TId id, TCode code, TName name)
        {
            Id = id;
            Code = code;
            Name = name;
        }

        public TId Id { get; }
        public TCode Code { get; }
        public TName Name { get; }
    }
}
