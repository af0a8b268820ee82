/*
 * Keeps running totals of all, correct and incorrect items, added from raw numbers or merged from
 * another instance, and reports the correct and incorrect shares of the total through
 * LoadDataUtilities.CalculatePercent.
 */
namespace ReportsGenerator.DataLoading
{
    public class AccuracyStatistics
    {
        public int Total = 0;
        public int Correct = 0;
        public int Incorrect = 0;

        public void Add(int total, int correct, int incorrect)
        {
            Total += total;
            Correct += correct;
            Incorrect += incorrect;
        }

        public void Add(AccuracyStatistics other)
        {
            Total += other.Total;
            Correct += other.Correct;
            Incorrect += other.Incorrect;
        }

        public float PercentCorrectWord
        {
            get { return LoadDataUtilities.CalculatePercent(Correct, Total); }
        }

        public float PercentIncorrectWord
        {
            get { return LoadDataUtilities.CalculatePercent(Incorrect, Total); }
        }

        /// <summary>
        /// The Excel variants are the Word values divided by 100, a fraction form: a Word value of
        /// 75 becomes 0.75 here.
        /// </summary>
        public float PercentCorrectExcel
        {
            get { return LoadDataUtilities.CalculatePercent(Correct, Total) / 100; }
        }

        public float PercentIncorrectExcel
        {
            get { return LoadDataUtilities.CalculatePercent(Incorrect, Total) / 100; }
        }
    }
}
