namespace MoneyRunner
{
    /// <summary>
    /// A named flag set by an event, kept for the level or, as a game flag, in the save.
    /// </summary>
    public class Flag
    {
        public string ID { get; set; }

        public Flag()
        {
        }

        public Flag(string ID)
        {
            this.ID = ID;
        }
    }
}
