namespace Renmevik.Library.Publishing
{
    /// <summary>
    /// How far a job made of several parts is: Percent (0 to 1) and how many of its Total parts are
    /// Done.
    /// </summary>
    public class JobProgress
    {
        public JobProgress(double percent, int done, int total)
        {
            Percent = percent;
            Done = done;
            Total = total;
        }

        public double Percent { get; private set; }
        public int Done { get; private set; }
        public int Total { get; private set; }
    }
}
