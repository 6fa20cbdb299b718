namespace MelveTro
{
    /// <summary>
    /// An item of a combo box: the id behind the text ids that it shows.
    /// </summary>
    public class IdIdsPair
    {
        public int id;
        public string ids;

        public IdIdsPair(int id, string ids)
        {
            this.id = id;
            this.ids = ids;
        }

        public override string ToString()
        {
            return ids;
        }
    }
}
