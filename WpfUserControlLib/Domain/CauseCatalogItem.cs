namespace WpfUserControlLib.Domain
{
    /// <summary>
    /// One entry of the cause/effect catalog. Entries with the same Id are equal, so an entry read
    /// back from the database selects its catalog entry.
    /// </summary>
    public class CauseCatalogItem
    {
        public int Id { get; set; }

        public string Description { get; set; }

        public override bool Equals(object obj)
        {
            CauseCatalogItem other = obj as CauseCatalogItem;
            return other != null && other.Id == Id;
        }

        public override int GetHashCode()
        {
            return Id;
        }
    }
}
