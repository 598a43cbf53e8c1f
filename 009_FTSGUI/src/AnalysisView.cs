namespace FTSGUI
{
    /// <summary>
    /// Base interface of every analysis view
    /// </summary>
    public interface AnalysisView
    {
        //Update result
        void UpdateResult();

        //Update available option
        void UpdateOptions();
    }
}
