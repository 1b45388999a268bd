/*
 * Plain data row for one records entry: string ID and name, with integer score, rank and
 * efficiency.
 */
namespace WingsSavior
{
    public class TableRecords
    {
        public string ID { get; set; }
        public string Name { get; set; }
        public int Score { get; set; }
        public int Rank { get; set; }
        public int Efficiency { get; set; }
    }
}
