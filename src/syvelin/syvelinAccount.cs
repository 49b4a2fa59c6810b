namespace syvelin
{
    /// <summary>
    /// One saved server login. COLOR and COLORNAME are the frame and name colours (RRGGBBAA hex)
    /// used for accounts that have none of their own.
    /// </summary>
    public class syvelinAccount : syvelinIAccount
    {
        public static string COLOR { get; set; } = "FFFFFFFF";
        public static string COLORNAME { get; set; } = "FFFFFFFF";

        public string name { get; set; }
        public string host { get; set; }
        public string user { get; set; }
        public string password { get; set; }
        public bool isFavorite { get; set; }
        public string color { get; set; }
        public string colorName { get; set; }
        public byte[] image { get; set; }
        public string serial { get; set; }
        public string license { get; set; }
        public string notification { get; set; }
        public string isEditable { get; set; }
        public bool? autoResolveIP { get; set; }
    }
}
