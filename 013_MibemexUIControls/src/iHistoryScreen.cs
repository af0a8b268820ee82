/*
 * History screens raise one event that reports a level as both text and number.
 */
namespace Mibemex.UIControls
{
    public struct HistoryEventArg
    {
        public string strLevel;
        public int intLevel;
    }

    public delegate void HistoryLevelChange(HistoryEventArg e);

    public interface iHistoryScreen
    {
        event HistoryLevelChange onHistoryLevelChange;
    }
}
